/*
 * Runs one soldier's combat each frame, for either side of a grid battle. Slots are container
 * transforms indexed by number. Player slots 0–4 and enemy slots 45–49 are the front rows, and
 * units step toward them five slots at a time whenever the slot ahead has no soldier child. A
 * per-unit state (idle, moving, attacking) handles advancing and melee, while archer, mage and
 * priest abilities run on their own timers beside it. Each strike spawns a floating attack-text
 * object parented under the chosen target slot. A separate hit-resolution entry point rolls the
 * hit, changes health, removes dead units and asks the battlefield to check for victory.
 */
using UnityEngine;
using UnityEngine.UI;

public class 小兵战斗 : MonoBehaviour
{
    public 战场脚本 战场脚本;
    /// <summary>
    /// Any nonzero value takes the enemy branches everywhere below.
    /// </summary>
    public int 属于阵营;//0为主角方
    /// <summary>
    /// Slot index on the battlefield grid; set at spawn and re-read from the parent container's
    /// name when a move finishes.
    /// </summary>
    public int 所在位置;
    public 小兵 xb;
    /// <summary>
    /// Only the idle state checks for advancing; once a unit reaches state 2 nothing here sets it
    /// back.
    /// </summary>
    public int 状态;//0为待机,1为移动，2为攻击
    public RectTransform rt;

    public int 敌人坐标;
    /// <summary>
    /// Holds the target slot container rather than the soldier itself, and is null when nothing
    /// qualifies. Melee, arrows and spells all share it, so each one picks a target again right
    /// before use.
    /// </summary>
    public Transform 敌人;
    public bool 可攻击;//攻击间隔先写死为1秒
    /// <summary>
    /// Seconds since the last melee strike; it only counts up while 可攻击 is false.
    /// </summary>
    public float 攻击间隔;
    public bool 远程射击;
    /// <summary>
    /// Seconds since the last arrow, compared against xb.射击间隔.
    /// </summary>
    public float 射击时间计算;
    public bool 释放技能;
    /// <summary>
    /// Mana charged toward the current skill's cost at xb.蓄魔速度 per second; the mage and priest
    /// paths share it, since a unit has only one type.
    /// </summary>
    public float 施法魔力累计;

    /// <summary>
    /// Must run before the first Update, which dereferences xb, rt and 战场脚本. Arrows start ready, so
    /// the first shot fires as soon as a target exists. Spells start unready and must charge first.
    /// </summary>
    public void 更新属性(int 阵营,int 位置,小兵 b,战场脚本 战场)
    {
        属于阵营 = 阵营;
        所在位置 = 位置;
        xb = b;
        战场脚本 = 战场;
        rt = GetComponent<RectTransform>();
        可攻击 = true;
        远程射击 = true;
        释放技能 = false;
        射击时间计算 = 0;
    }
    private void Update()
    {
        // Both sides run the same state machine. The player branch also gates abilities on
        // player-wide toggles, spends arrows from the player's stock and refreshes the battlefield
        // and property displays.
        if (属于阵营 == 0)
        {
            if (状态 == 0)
            {
                判断是否要移动();
            }
            else if (状态 == 1)
            {
                if (rt.anchoredPosition != Vector2.zero)
                {
                    // Position is relative to the new parent slot, so sliding to zero centres the
                    // unit there at 200 UI units per second.
                    rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, Vector2.zero, 200 * Time.deltaTime);
                }
                else
                {
                    // Slot containers must be named by their integer index, because int.Parse
                    // throws on any other name.
                    所在位置 = int.Parse(transform.parent.name);
                    状态 = 0;
                }
            }
            else if (状态 == 2)
            {
                // Fixed one-second melee cooldown: once the timer reaches 1, the next frame
                // re-arms. If no target is found, the flag stays true and the search repeats every
                // frame without timing.
                if (攻击间隔 >= 1)
                {
                    可攻击 = true;
                }
                if (可攻击)
                {
                    选择敌人(0);
                    if (敌人!=null)
                    {
                        可攻击 = false;
                        攻击间隔 = 0;
                        创建攻击文字(0);
                    }
                }
                else
                {
                    攻击间隔 += Time.deltaTime;
                }
            }

            // Arrows fire from any state, even while moving, if the player's volley toggle is on
            // and arrows remain. Each shot costs one arrow and refreshes both the arrow count and
            // the player's property display.
            if (xb.兵种类型==1 && 单例模式<玩家>.单例.远程射击 && 单例模式<玩家>.单例.箭矢 > 0)
            {
                if (射击时间计算 >= xb.射击间隔)
                {
                    远程射击 = true;
                }
                if (远程射击)
                {
                    选择敌人(0);
                    if (敌人 != null)
                    {
                        远程射击 = false;
                        射击时间计算 = 0;
                        单例模式<玩家>.单例.箭矢 -= 1;
                        战场脚本.更新箭矢数量();
                        战场脚本.游戏场景脚本.更新玩家财产(单例模式<玩家>.单例);
                        创建攻击文字(1);
                    }
                }
                else
                {
                    射击时间计算 += Time.deltaTime;
                }
            }

            // The mage must hold enough mana for its skill, and index -1 means no skill. For
            // example, a cost of 20 at 蓄魔速度 5 takes 4 seconds to charge. Casting resets the charge
            // and takes the cost from xb.蓝量.
            if (xb.兵种类型 == 2 && 单例模式<玩家>.单例.法师施法 && xb.技能!=-1 && xb.蓝量 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
            {
                if (施法魔力累计 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
                {
                    释放技能 = true;
                }
                if (释放技能)
                {
                    选择敌人(0);
                    if (敌人 != null)
                    {
                        释放技能 = false;
                        施法魔力累计 = 0;
                        xb.蓝量 -= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量;
                        战场脚本.更新魔法师蓝量();
                        创建攻击文字(2);
                    }
                }
                else
                {
                    施法魔力累计 += xb.蓄魔速度 * Time.deltaTime;
                }
            }

            // The priest works like the mage but searches friendly slots for a wounded ally (mode
            // 1), so 敌人 here holds an ally's slot.
            if (xb.兵种类型 == 3 && 单例模式<玩家>.单例.牧师治疗 && xb.技能 != -1 && xb.蓝量 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
            {
                if (施法魔力累计 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
                {
                    释放技能 = true;
                }
                if (释放技能)
                {
                    选择敌人(1);
                    if (敌人 != null)
                    {
                        释放技能 = false;
                        施法魔力累计 = 0;
                        xb.蓝量 -= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量;
                        战场脚本.更新牧师蓝量();
                        创建攻击文字(3);
                    }
                }
                else
                {
                    施法魔力累计 += xb.蓄魔速度 * Time.deltaTime;
                }
            }
        }
        else
        {
            if (状态 == 0)
            {
                判断是否要移动();
            }
            else if (状态 == 1)
            {
                if (rt.anchoredPosition != Vector2.zero)
                {
                    rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, Vector2.zero, 200 * Time.deltaTime);
                }
                else
                {
                    所在位置 = int.Parse(transform.parent.name);
                    状态 = 0;
                }
            }
            else if (状态 == 2)
            {
                if (攻击间隔 >= 1)
                {
                    可攻击 = true;
                }
                if (可攻击)
                {
                    选择敌人(0);
                    if (敌人 != null)
                    {
                        可攻击 = false;
                        攻击间隔 = 0;
                        创建攻击文字(0);
                    }
                }
                else
                {
                    攻击间隔 += Time.deltaTime;
                }
            }

            // Enemy archers have no toggle or arrow stock; they fire whenever the interval has
            // passed and a target exists.
            if (xb.兵种类型 == 1)
            {
                if (射击时间计算 >= xb.射击间隔)
                {
                    远程射击 = true;
                }
                if (远程射击)
                {
                    选择敌人(0);
                    if (敌人 != null)
                    {
                        远程射击 = false;
                        射击时间计算 = 0;
                        创建攻击文字(1);
                    }
                }
                else
                {
                    射击时间计算 += Time.deltaTime;
                }
            }

            // Enemy casters skip the player toggles and index 技能列表 directly with xb.技能.
            if (xb.兵种类型 == 2 && xb.蓝量 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
            {
                if (施法魔力累计 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
                {
                    释放技能 = true;
                }
                if (释放技能)
                {
                    选择敌人(0);
                    if (敌人 != null)
                    {
                        释放技能 = false;
                        施法魔力累计 = 0;
                        xb.蓝量 -= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量;
                        创建攻击文字(2);
                    }
                }
                else
                {
                    施法魔力累计 += xb.蓄魔速度 * Time.deltaTime;
                }
            }

            if (xb.兵种类型 == 3 && xb.蓝量 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
            {
                if (施法魔力累计 >= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量)
                {
                    释放技能 = true;
                }
                if (释放技能)
                {
                    选择敌人(1);
                    if (敌人 != null)
                    {
                        释放技能 = false;
                        施法魔力累计 = 0;
                        xb.蓝量 -= 单例模式<数据>.单例.技能列表[xb.技能].所需蓝量;
                        创建攻击文字(3);
                    }
                }
                else
                {
                    施法魔力累计 += xb.蓄魔速度 * Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// Label and power come from the unit for types 0 and 1 and from its skill for types 2 and 3.
    /// Callers only invoke this after 敌人 is non-null.
    /// </summary>
    public void 创建攻击文字(int 攻击类型)//0为近战物理，1为远程物理，2为施法，3为治疗
    {
        string st = "";
        int zdl = 0;
        if (攻击类型 == 0)
        {
            st = xb.攻击文字;
            zdl = xb.战斗力;
        }
        else if(攻击类型 == 1)
        {
            st = "箭";
            zdl = xb.战斗力;
        }
        else
        {
            st = 单例模式<数据>.单例.技能列表[xb.技能].名称;
            zdl = 单例模式<数据>.单例.技能列表[xb.技能].战斗力;
        }
        // Instantiating under this unit's parent and then calling SetParent, which keeps world
        // position, makes the text start at the attacker's slot while belonging to the target
        // slot.
        GameObject tm = Instantiate(战场脚本.伤害文字,transform.parent);
        tm.transform.SetParent(敌人);
        tm.AddComponent<攻击文字>();
        tm.GetComponent<攻击文字>().更新属性(this,null, 攻击类型,zdl,st, true);
    }

    /// <summary>
    /// Player units advance to the slot five lower (7 to 2) and enemy units to the slot five higher
    /// (40 to 45), but only when that slot has no child named 队伍兵种(Clone). If it is occupied, the
    /// state stays 0 and the check repeats next frame. Reaching the front row switches to
    /// attacking.
    /// </summary>
    public void 判断是否要移动()
    {
        if (属于阵营 == 0)
        {
            if (所在位置 > 4)
            {
                if (战场脚本.玩家小兵容器[所在位置-5].Find("队伍兵种(Clone)")==null)
                {
                    状态 = 1;
                    // Reparenting happens before the slide, so the unit already belongs to the new
                    // slot while it moves.
                    transform.SetParent(战场脚本.玩家小兵容器[所在位置-5]);
                }
            }
            else
            {
                状态 = 2;
            }
        }
        else
        {
            if (所在位置 < 45)
            {
                if (战场脚本.敌人小兵容器[所在位置 + 5].Find("队伍兵种(Clone)") == null)
                {
                    状态 = 1;
                    transform.SetParent(战场脚本.敌人小兵容器[所在位置 + 5]);
                }
            }
            else
            {
                状态 = 2;
            }
        }
    }

    /// <summary>
    /// Mode 0 scans the opposing front row from this unit's column outward, trying right before
    /// left at each distance. For example, a player at slot 7 checks column 47, then 48, 46, 49 and
    /// 45. Mode 1 scans this side's front row the same way but accepts only a soldier below its
    /// maximum health. The result is a slot container or null.
    /// </summary>
    public void 选择敌人(int n)//0为选择理应攻击的敌人，1为选择理应支援的队友
    {
        敌人 = null;
        if (n == 0)
        {
            if (属于阵营 == 0)
            {
                int zm = 所在位置 % 5 + 45;
                if (战场脚本.敌人小兵容器[zm].Find("队伍兵种(Clone)") != null)
                {
                    敌人 = 战场脚本.敌人小兵容器[zm];
                    return;
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (zm + i < 50)
                        {
                            if (战场脚本.敌人小兵容器[zm + i].Find("队伍兵种(Clone)") != null)
                            {
                                敌人 = 战场脚本.敌人小兵容器[zm + i];
                                return;
                            }
                        }
                        if (zm - i > 44)
                        {
                            if (战场脚本.敌人小兵容器[zm - i].Find("队伍兵种(Clone)") != null)
                            {
                                敌人 = 战场脚本.敌人小兵容器[zm - i];
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                int zm = 所在位置 % 5;
                if (战场脚本.玩家小兵容器[zm].Find("队伍兵种(Clone)") != null)
                {
                    敌人 = 战场脚本.玩家小兵容器[zm];
                    return;
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (zm + i < 5)
                        {
                            if (战场脚本.玩家小兵容器[zm + i].Find("队伍兵种(Clone)") != null )
                            {
                                敌人 = 战场脚本.玩家小兵容器[zm + i];
                                return;
                            }
                        }
                        if (zm - i>=0)
                        {
                            if (战场脚本.玩家小兵容器[zm - i].Find("队伍兵种(Clone)") != null)
                            {
                                敌人 = 战场脚本.玩家小兵容器[zm - i];
                                return;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if(属于阵营==0)
            {
                int zm = 所在位置 % 5;
                Transform tra = 战场脚本.玩家小兵容器[zm].Find("队伍兵种(Clone)");
                // Ally support reads health from the occupant's own 小兵战斗, so an occupant at full
                // health is passed over.
                if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                {
                    敌人 = 战场脚本.玩家小兵容器[zm];
                    return;
                }
                else
                {
                    // Distances 0 to 3 only, so starting from column 0 the search reaches column 3
                    // but not column 4.
                    for (int i = 0; i < 4; i++)
                    {
                        if (zm + i < 5)
                        {
                            tra= 战场脚本.玩家小兵容器[zm + i].Find("队伍兵种(Clone)");
                            if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                            {
                                敌人 = 战场脚本.玩家小兵容器[zm + i];
                                return;
                            }
                        }
                        if (zm - i >= 0)
                        {
                            tra = 战场脚本.玩家小兵容器[zm - i].Find("队伍兵种(Clone)");
                            if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                            {
                                敌人 = 战场脚本.玩家小兵容器[zm - i];
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                int zm = 所在位置 % 5 + 45;
                Transform tra = 战场脚本.敌人小兵容器[zm].Find("队伍兵种(Clone)");
                if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                {
                    敌人 = 战场脚本.敌人小兵容器[zm];
                    return;
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (zm + i < 50)
                        {
                            tra = 战场脚本.敌人小兵容器[zm + i].Find("队伍兵种(Clone)");
                            if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                            {
                                敌人 = 战场脚本.敌人小兵容器[zm + i];
                                return;
                            }
                        }
                        if (zm - i >= 45)
                        {
                            tra = 战场脚本.敌人小兵容器[zm - i].Find("队伍兵种(Clone)");
                            if (tra != null && tra.GetComponent<小兵战斗>().xb.血量 < tra.GetComponent<小兵战斗>().xb.血量上限)
                            {
                                敌人 = 战场脚本.敌人小兵容器[zm - i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Types 0–2 deal damage and type 3 heals. A null script means the target is already gone, and
    /// the call does nothing.
    /// </summary>
    public void 攻击文字到达目标地点开始进行命中计算和伤害判断(小兵战斗 敌人脚本,int 攻击类型,int 攻击文字战斗力)
    {
        if(敌人脚本==null)
        {
            return;
        }
        if(攻击类型 < 3)
        {
            // Hit chance comes from the power gap. It is 0.15 at equal power, rising 0.005 per
            // point above (a gap of 20 gives 0.25) and falling 0.002 per point below (a gap of −50
            // gives 0.05). A gap of −75 brings it to 0.
            float jx = 攻击文字战斗力 - 敌人脚本.xb.战斗力;
            float mz = 0;
            if (jx>=0)
            {
                mz = (float)(jx * 0.005 + 0.15);
            }
            else
            {
                mz = (float)(jx * 0.002 + 0.15);
            }
            if (命中(mz))
            {
                // Each hit removes exactly one health point and leaves one marker child under the
                // target at a random offset; healing later deletes these markers by child index.
                敌人脚本.xb.血量-=1;
                GameObject tm = Instantiate(战场脚本.受死字体, 敌人脚本.transform);
                tm.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-50, 51), Random.Range(-16, 17));
                if (敌人脚本.xb.血量 <= 0)
                {
                    // Destroy takes effect only at the end of the frame. Unit counts drop on the
                    // side opposite the attacker before the victory check.
                    Destroy(敌人脚本.gameObject);
                    敌人脚本.transform.SetParent(null);//马上离开格子,同一帧到达的攻击不会再算它一次
                    if (属于阵营 == 0)
                    {
                        战场脚本.敌人小兵数量--;
                    }
                    else
                    {
                        战场脚本.玩家小兵数量--;
                    }
                    战场脚本.判断战争胜负();
                }
            }
        }
        else
        {
            if (敌人脚本 != null)
            {
                // Healing is capped at the missing health. For example, a heal of 5 on a unit at 7
                // of 10 restores 3 and then deletes the target's first 3 children, one per
                // restored point.
                int hq= 单例模式<数据>.单例.技能列表[xb.技能].回血 > 敌人脚本.xb.血量上限 - 敌人脚本.xb.血量 ? 敌人脚本.xb.血量上限 - 敌人脚本.xb.血量 : 单例模式<数据>.单例.技能列表[xb.技能].回血;
                敌人脚本.xb.血量 += hq;
                for (int i = 0; i < hq; i++)
                {
                    Destroy(敌人脚本.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Random.Range with float bounds includes both ends, so an f of 1 always hits and a negative f
    /// never does.
    /// </summary>
    public bool 命中(float f)
    {
        float sj = Random.Range(0f, 1f);
        if (sj <= f)
        {
            return true;
        }
        return false;
    }
}
