/*
 * Runs the battle screen. 进入战场 resets the unit counts, shows the panel, refreshes the mana and
 * arrow readouts, rebuilds a 50-slot enemy grid and a 50-slot player grid, places units into them,
 * then checks the outcome at once. Each placed unit gets a 小兵战斗 component holding a reference back
 * to this script. 敌人小兵数量 and 玩家小兵数量 are only raised during placement. 判断战争胜负 pays rewards, clears
 * dead player slots and hands the victory or defeat dialog to 提示弹框, while the toggles write
 * straight into the 玩家.单例 flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class 战场脚本 : MonoBehaviour
{
    public 游戏场景 游戏场景脚本;
    public 提示弹框 提示框;
    public Toggle 牧师开关;
    public Toggle 远程开关;
    public Toggle 法师开关;
    public Transform 战斗队伍容器;
    public GameObject 小兵位置;
    public GameObject 小兵单位;
    public GameObject 受死字体;
    public GameObject 伤害文字;

    public List<Transform> 敌人小兵容器;

    public List<Transform> 玩家小兵容器;

    /// <summary>
    /// Number of non-null enemies placed this battle; zero at the outcome check means victory.
    /// </summary>
    public int 敌人小兵数量;

    public int 玩家小兵数量;

    public 地图队伍 地图敌人;

    public Text 牧师蓝量文本;

    public Text 箭矢文本;

    public Text 魔法师蓝量文本;

    public void 进入战场(地图队伍 dd)
    {
        地图敌人 = dd;
        // Both counts must be zeroed before 刷新战场状态, because placement only increments them;
        // otherwise a previous battle's totals would carry over.
        敌人小兵数量 = 0;
        玩家小兵数量 = 0;
        gameObject.SetActive(true);
        更新牧师蓝量();
        更新箭矢数量();
        更新魔法师蓝量();
        刷新战场状态();
        // Checked right after placement, so an enemy team with no non-null members ends the battle
        // immediately as a win.
        判断战争胜负();
    }

    public void 判断战争胜负()
    {
        if (敌人小兵数量 == 0)
        {
            //敌人全死证明获胜，发放对应奖励，如果玩家名存在死亡人数则显示战损
            //玩家死亡则变为null
            string typeName = "";
            int 奖励数量 = 0;
            int 战损人数 = 0;
            // Rewards come from every non-null enemy template: 阵营 1 pays 奖励恶魔之心 plus 5, any other
            // value pays 奖励粮食 plus 5. For two 阵营 1 enemies with 3 and 4, 奖励数量 is 8 + 9 = 17.
            // typeName ends as the last enemy's kind, while 奖励数量 sums both kinds.
            foreach (小兵 tmp in 地图敌人.队伍)
            {
                if (tmp != null)
                {
                    if (tmp.阵营 == 1)
                    {
                        typeName = "恶魔之心";
                        奖励数量 += tmp.奖励恶魔之心 + 5;
                        玩家.单例.恶魔之心 += tmp.奖励恶魔之心 + 5;
                    }
                    else
                    {
                        typeName = "食物";
                        奖励数量 += tmp.奖励粮食 + 5;
                        玩家.单例.食物 += tmp.奖励粮食 + 5;
                    }
                }
            }

            //清空死亡队伍后战损后显示提示
            for (int i = 0; i < 50; i++)
            {
                // Only slots holding a unit with 血量 at or below zero are emptied and counted as
                // 战损; surviving units keep their current 血量 into later battles.
                if (玩家.单例.队伍[i] != null && 玩家.单例.队伍[i].血量 <= 0)
                {
                    玩家.单例.队伍[i] = null;
                    战损人数++;
                }
            }
            
            //刷新玩家信息界面
            游戏场景脚本.更新玩家财产(玩家.单例);
            
            // 地图敌人.势力 becomes the 敌人类型 switch in 胜利弹框, which decides what happens to the map once
            // the dialog is confirmed.
            提示框.胜利弹框(string.Format("获得{0}：{1}\n战损：{2}", typeName,奖励数量, 战损人数),地图敌人.势力);

        }
        else if (玩家小兵数量 == 0)
        {
            提示框.失败弹框();
        }
    }

    private void 刷新战场状态()
    {
        int childCount = 战斗队伍容器.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(战斗队伍容器.GetChild(i).gameObject);
        }

        // Assigning isOn while the previous battle's listeners are still attached may fire them,
        // but they only write back the value just read.
        牧师开关.isOn = 玩家.单例.牧师治疗;
        // The last entry's listeners are removed first, so repeated battles keep one each.
        牧师开关.onValueChanged.RemoveAllListeners();
        牧师开关.onValueChanged.AddListener(改变牧师攻击);

        远程开关.isOn = 玩家.单例.远程射击;
        远程开关.onValueChanged.RemoveAllListeners();
        远程开关.onValueChanged.AddListener(改变弓箭手攻击);

        法师开关.isOn = 玩家.单例.法师施法;
        法师开关.onValueChanged.RemoveAllListeners();
        法师开关.onValueChanged.AddListener(改变法师攻击);

        // Slots fill left to right in steps of 185 from -370: -370, -185, 0, 185, 370. The next
        // step gives 555, which exceeds 370, so x wraps and the row drops by 50. Fifty slots make
        // 10 rows of 5, with enemies spanning y 500 down to 50.
        int 敌人x = -370;
        int 敌人y = 500;
        敌人小兵容器 = new List<Transform>();
        for (int i = 0; i < 50; i++)
        {
            GameObject tmp = Instantiate(小兵位置, 战斗队伍容器);
            tmp.name = i.ToString();
            敌人小兵容器.Add(tmp.transform);
            tmp.GetComponent<RectTransform>().anchoredPosition = new Vector2(敌人x, 敌人y);
            敌人x += 185;
            if (敌人x > 370)
            {
                敌人x = -370;
                敌人y -= 50;
            }
        }

        int 玩家x = -370;
        // Player rows start at -50 and descend to -500, mirroring the enemy grid below it.
        int 玩家y = -50;
        玩家小兵容器 = new List<Transform>();
        for (int i = 0; i < 50; i++)
        {
            GameObject tmp = Instantiate(小兵位置, 战斗队伍容器);
            tmp.name = i.ToString();
            玩家小兵容器.Add(tmp.transform);
            tmp.GetComponent<RectTransform>().anchoredPosition = new Vector2(玩家x, 玩家y);
            玩家x += 185;
            if (玩家x > 370)
            {
                玩家x = -370;
                玩家y -= 50;
            }
        }

        摆放敌人阵容();
        摆放玩家阵容();
    }

    private void 改变法师攻击(bool arg0)
    {
        玩家.单例.法师施法 = arg0;
    }

    private void 改变弓箭手攻击(bool arg0)
    {
        玩家.单例.远程射击 = arg0;
    }

    private void 改变牧师攻击(bool arg0)
    {
        玩家.单例.牧师治疗 = arg0;
    }

    private void 摆放敌人阵容()
    {
        //生成敌人队伍
        List<int> 敌人位置 = new List<int>();
        // Free slot indices. Each pick removes its index, so no two enemies share a slot.
        for (int i = 0; i < 50; i++)
        {
            敌人位置.Add(i);
        }

        foreach (小兵 tmp in 地图敌人.队伍)
        {
            if (tmp != null)
            {
                敌人小兵数量++;
                // The int overload of Range excludes its maximum, so the pick is always a valid
                // index into the remaining free slots.
                int 随机数 = UnityEngine.Random.Range(0, 敌人位置.Count);
                GameObject 实例 = Instantiate(小兵单位, 敌人小兵容器[敌人位置[随机数]]);
                实例.AddComponent<小兵战斗>();
                // The first argument 1 marks the enemy side (the player side passes 0); the slot
                // index and the template follow.
                实例.GetComponent<小兵战斗>().更新属性(1, 敌人位置[随机数], tmp, this);
                实例.GetComponent<Text>().text = tmp.名称;
                敌人位置.RemoveAt(随机数);
            }
        }
    }

    private void 摆放玩家阵容()
    {
        //生成玩家队伍
        for (int i = 0; i < 50; i++)
        {
            小兵 tmp = 玩家.单例.队伍[i];
            if (tmp != null)
            {
                玩家小兵数量++;
                // Player units keep fixed positions: party index i maps to grid slot i.
                GameObject 实例 = Instantiate(小兵单位, 玩家小兵容器[i]);
                实例.AddComponent<小兵战斗>();
                实例.GetComponent<小兵战斗>().更新属性(0, i, tmp, this);
                实例.GetComponent<Text>().text = tmp.名称;
                // One 受死字体 marker is scattered per missing hit point. For example, 血量上限 10 and 血量
                // 7 give 3 markers, placed at x in -50..50 and y in -16..16 because the int Range
                // maximum is exclusive.
                int 减血数量 = tmp.血量上限 - tmp.血量;
                for (int j = 0; j < 减血数量; j++)
                {
                    int 随机x = UnityEngine.Random.Range(-50, 51);
                    int 随机y = UnityEngine.Random.Range(-16, 17);
                    GameObject 受死 = Instantiate(受死字体, 实例.transform);
                    受死.GetComponent<RectTransform>().anchoredPosition = new Vector2(随机x, 随机y);
                }
            }
        }
    }

    public void 更新牧师蓝量()
    {
        int 总蓝量 = 0;
        int 总蓝量上限 = 0;
        foreach (小兵 tmp in 玩家.单例.队伍)
        {
            if (tmp != null && tmp.兵种类型 == 3)
            {
                总蓝量 += tmp.蓝量;
                总蓝量上限 += tmp.蓝量上限;
            }
        }

        // Sums 蓝量 and 蓝量上限 over party members with 兵种类型 3. The "0%" format multiplies by 100, so
        // 30 of 40 shows 75%.
        牧师蓝量文本.text = string.Format("全队蓝量({0})", ((double)总蓝量 / 总蓝量上限).ToString("0%"));
    }

    public void 更新魔法师蓝量()
    {
        int 总蓝量 = 0;
        int 总蓝量上限 = 0;
        foreach (小兵 tmp in 玩家.单例.队伍)
        {
            if (tmp != null && tmp.兵种类型 == 2)
            {
                总蓝量 += tmp.蓝量;
                总蓝量上限 += tmp.蓝量上限;
            }
        }

        // Same aggregate as 更新牧师蓝量, taken over members with 兵种类型 2.
        魔法师蓝量文本.text = string.Format("全队蓝量({0})", ((double)总蓝量 / 总蓝量上限).ToString("0%"));
    }

    public void 更新箭矢数量()
    {
        箭矢文本.text = string.Format("剩余箭矢({0})", 玩家.单例.箭矢);
    }
}
