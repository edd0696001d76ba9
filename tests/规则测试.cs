/*
 * Checks the rules behind the tasks by reaching into the battlefield script and unit components
 * directly. Battle tests march out and attack group 1, then fetch units from the player and enemy
 * cell containers. They move units between cells and call hit resolution or target selection by
 * hand. Recruit, market and return tests set gold or food on the player before clicking.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//工作所依靠的规则:命中、治疗、找目标、招募、市场和回城的限制
public class 规则测试 : 场景测试
{
    /// <summary>
    /// Looked up from the scene canvas on each use, so it always reflects the current battlefield.
    /// </summary>
    战场脚本 战场 => s.画布.transform.Find("游戏/战场").GetComponent<战场脚本>();

    /// <summary>
    /// Null when the cell holds no unit.
    /// </summary>
    static 小兵战斗 单位(Transform 格子)
    {
        Transform t = 格子.Find("队伍兵种(Clone)");
        return t == null ? null : t.GetComponent<小兵战斗>();
    }

    /// <summary>
    /// Reparenting alone is not enough: the unit's recorded position must match the cell's name,
    /// parsed as an int.
    /// </summary>
    void 摆到(小兵战斗 兵, Transform 格子)
    {
        兵.transform.SetParent(格子);
        兵.所在位置 = int.Parse(格子.name);
    }

    [Fact]
    public void 战斗力高出很多必中每次扣一点血死了马上离开格子()
    {
        强队(1);
        p.队伍[1] = new 小兵(数据.单例.王国单位1[0]) { 战斗力 = -1000 };
        出征();
        攻打(1);
        小兵战斗 强 = 单位(战场.玩家小兵容器[0]);
        小兵战斗 弱 = 单位(战场.玩家小兵容器[1]);
        小兵战斗 敌 = 战场.敌人小兵容器.Select(单位).First(x => x != null);
        Transform 格子 = 敌.transform.parent;
        // Each resolved strike takes one hp, leaving 2 and then 1; after the third strike the unit
        // leaves its cell at once and the enemy count drops to 2.
        弱.攻击文字到达目标地点开始进行命中计算和伤害判断(敌, 0, 弱.xb.战斗力);
        Assert.Equal(2, 敌.xb.血量);
        强.攻击文字到达目标地点开始进行命中计算和伤害判断(敌, 0, 强.xb.战斗力);
        Assert.Equal(1, 敌.xb.血量);
        Assert.Equal(1, 敌.transform.childCount);
        强.攻击文字到达目标地点开始进行命中计算和伤害判断(敌, 0, 强.xb.战斗力);
        Assert.Null(格子.Find("队伍兵种(Clone)"));
        Assert.Equal(2, 战场.敌人小兵数量);
    }

    [Fact]
    public void 治疗不超过血量上限()
    {
        p.队伍[0] = new 小兵(数据.单例.王国单位8[1]);
        p.队伍[1] = new 小兵(数据.单例.王国单位8[0]) { 血量 = 10 };
        出征();
        攻打(1);
        小兵战斗 伤员 = 单位(战场.玩家小兵容器[1]);
        Assert.Equal(2, 伤员.transform.childCount);
        // Called with 3 and power 0: after one frame the wounded member goes from 10 hp to 12 and
        // no longer has its two child objects.
        单位(战场.玩家小兵容器[0]).攻击文字到达目标地点开始进行命中计算和伤害判断(伤员, 3, 0);
        s.帧();
        Assert.Equal(12, 伤员.xb.血量);
        Assert.Equal(0, 伤员.transform.childCount);
    }

    [Fact]
    public void 先找同一列再向外找右边先于左边治疗只找三格内()
    {
        p.队伍[0] = new 小兵(数据.单例.王国单位8[1]);
        p.队伍[2] = new 小兵(数据.单例.王国单位8[0]);
        p.队伍[4] = new 小兵(数据.单例.王国单位8[0]) { 血量 = 10 };
        出征();
        攻打(1);
        List<小兵战斗> 敌人 = 战场.敌人小兵容器.Select(单位).Where(x => x != null).ToList();
        // With enemies in cells 46, 48 and 0, the swordsman in player cell 2 picks 48 first; once
        // that enemy moves to cell 1, it picks 46.
        摆到(敌人[0], 战场.敌人小兵容器[46]);
        摆到(敌人[1], 战场.敌人小兵容器[48]);
        摆到(敌人[2], 战场.敌人小兵容器[0]);
        小兵战斗 剑 = 单位(战场.玩家小兵容器[2]);
        剑.选择敌人(0);
        Assert.Same(战场.敌人小兵容器[48], 剑.敌人);
        摆到(敌人[1], 战场.敌人小兵容器[1]);
        剑.选择敌人(0);
        Assert.Same(战场.敌人小兵容器[46], 剑.敌人);

        小兵战斗 牧师 = 单位(战场.玩家小兵容器[0]);
        小兵战斗 伤员 = 单位(战场.玩家小兵容器[4]);
        // The priest in cell 0 finds no one to heal while the wounded member sits in cell 4, but
        // finds it once it is in cell 3, three cells away.
        牧师.选择敌人(1);
        Assert.Null(牧师.敌人);
        摆到(伤员, 战场.玩家小兵容器[3]);
        牧师.选择敌人(1);
        Assert.Same(战场.玩家小兵容器[3], 牧师.敌人);
    }

    [Fact]
    public void 胜利时血量耗尽的队员离队()
    {
        强队(1);
        // A member at 0 hp counts as one loss on victory, and its slot is emptied.
        p.队伍[1] = new 小兵(数据.单例.王国单位1[0]) { 血量 = 0 };
        出征();
        攻打(1);
        打到结束();
        Assert.Contains("战损：1", 屏幕);
        Assert.Null(p.队伍[1]);
    }

    [Fact]
    public void 胜负已定后死去敌人飞行中的攻击不再结算()
    {
        强队(1);
        p.队伍[1] = new 小兵(数据.单例.王国单位1[0]) { 战斗力 = -1000, 血量 = 1 };
        出征();
        攻打(1);
        小兵战斗 强 = 单位(战场.玩家小兵容器[0]);
        List<小兵战斗> 敌人 = 战场.敌人小兵容器.Select(单位).Where(x => x != null).ToList();
        // Aim one enemy strike at the one-hp member, then kill every enemy by hand while it is in
        // flight; after 5 waits neither food nor that member's hp may change.
        敌人[0].敌人 = 战场.玩家小兵容器[1];
        敌人[0].创建攻击文字(0);
        foreach (小兵战斗 敌 in 敌人)
        {
            while (敌.xb.血量 > 0)
            {
                强.攻击文字到达目标地点开始进行命中计算和伤害判断(敌, 0, 强.xb.战斗力);
            }
        }
        int 食物 = p.食物;
        s.执行("wait 5");
        Assert.Equal(食物, p.食物);
        Assert.Equal(1, p.队伍[1].血量);
    }

    [Fact]
    public void 按累计概率选招募等级()
    {
        List<小兵> 池 = new List<小兵>();
        招募兵种 招募 = s.画布.transform.Find("游戏/招募页面").GetComponent<招募兵种>();
        // Thresholds 0 and 1 with levels 1 and 8 must yield exactly one unit, taken from 王国单位8.
        招募.普通招募(new[] { 0f, 1f }, new[] { 1, 8 }, 池);
        Assert.Contains(池.Single(), 数据.单例.王国单位8);
    }

    [Fact]
    public void 招募池按档次收费金币不够什么也买不到()
    {
        点("首页/开始游戏");
        点("游戏/王城/招募");
        // 1110 gold pays 100 for middle, 1000 for high and 10 for ordinary recruiting, leaving 0,
        // so the listed unit can't be hired.
        p.金币 = 1110;
        点("游戏/招募页面/中级招募");
        Assert.Equal(1010, p.金币);
        点("游戏/招募页面/高级招募");
        Assert.Equal(10, p.金币);
        点("游戏/招募页面/普通招募");
        Assert.Equal(0, p.金币);
        Assert.Equal(10, 按钮数("游戏/招募页面/招募队伍容器"));
        点("游戏/招募页面/招募队伍容器/待招募兵种(Clone)#1/招募按钮/按钮");
        Assert.Equal(0, p.队伍人数);
        //普通招募没钱时不提示,但招募池照样清空
        点("游戏/招募页面/普通招募");
        Assert.Contains("Text: 金币-10!", 屏幕);
        Assert.Equal(0, 按钮数("游戏/招募页面/招募队伍容器"));
        点("游戏/招募页面/高级招募");
        Assert.Contains("Text: 您的金币不够!", 屏幕);
    }

    [Fact]
    public void 买的数量不超过剩余负重()
    {
        点("首页/开始游戏");
        // With 700 food carried, the arrow slider caps at 200 instead of 250.
        p.食物 = 700;
        点("游戏/王城/市场");
        点("游戏/弹框/确定");
        点("游戏/市场页面/买箭矢");
        Assert.Contains("<游戏/市场页面/交易详情/滑动条> 0 [0~200]", 屏幕);
    }

    [Fact]
    public void 粮食不够回城确定不能按()
    {
        强队(2);
        出征();
        // Three days out with two members needs 12 food: at 11, confirm is disabled and the click
        // returns text; at 12, the return spends all the food and the day moves from 1 to 4.
        p.外出天数 = 3;
        p.食物 = 11;
        点("游戏/出征页面/回城");
        Assert.Contains("<游戏/弹框/确定> 确定 (不可用)", 屏幕);
        Assert.NotEqual("", s.执行("click 游戏/弹框/确定"));
        点("游戏/弹框/关闭");
        p.食物 = 12;
        点("游戏/出征页面/回城");
        点("游戏/弹框/确定");
        Assert.Equal(0, p.食物);
        Assert.Equal(4, p.天数);
    }
}
