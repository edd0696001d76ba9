/*
 * One test per player task, each starting from the title screen of a fresh game. Each test checks
 * gold, food, days, map and squad through the player singleton and the shown screen. Most tests
 * first click 开始游戏 or go straight out through 出征, which puts the player on map 1. Several tests
 * fill the squad with 强队 or 弱队 beforehand so battles end one way, then read the win or loss
 * popups.
 */
using System.Linq;
using Xunit;

//每项工作一个测试
public class 工作测试 : 场景测试
{
    /// <summary>
    /// Ten pool buttons must show, and every unit in both pending lists must come from the 王国单位4 to
    /// 王国单位8 lists.
    /// </summary>
    void 断言高级招募池()
    {
        var 高级 = new[] { 数据.单例.王国单位4, 数据.单例.王国单位5, 数据.单例.王国单位6, 数据.单例.王国单位7, 数据.单例.王国单位8 }.SelectMany(l => l);
        Assert.Equal(10, 按钮数("游戏/招募页面/招募队伍容器"));
        Assert.All(p.待招募队伍.Concat(p.待招募队伍2), b => Assert.Contains(b, 高级));
        Assert.Contains("Text: 一队高级职业出现在您的面前!", 屏幕);
    }

    [Fact]
    public void 开始游戏进入王城()
    {
        Assert.Equal("<首页/开始游戏>", 屏幕);
        点("首页/开始游戏");
        Assert.Contains("游戏/王城/金币: 500", 屏幕);
        Assert.Contains("游戏/王城/负重: 200/1000", 屏幕);
        Assert.False(看得见("首页"));
    }

    [Fact]
    public void 招募队员()
    {
        点("首页/开始游戏");
        点("游戏/王城/招募");
        点("游戏/招募页面/普通招募");
        // Ordinary recruiting costs 10 of the starting 500 gold before any unit is hired.
        Assert.Equal(490, p.金币);
        小兵 兵 = p.待招募队伍[0];
        点("游戏/招募页面/招募队伍容器/待招募兵种(Clone)#1/招募按钮/按钮");
        Assert.Equal(490 - 兵.价格, p.金币);
        Assert.Equal(兵.名称, p.队伍[0].名称);
        // The hired unit must be a new object carrying the pool entry's name, and the pool shrinks
        // from ten to nine.
        Assert.NotSame(兵, p.队伍[0]);
        Assert.Equal(9, 按钮数("游戏/招募页面/招募队伍容器"));
        Assert.Contains("游戏/招募页面/玩家队伍容器/队伍位置(Clone)#1/队伍兵种(Clone): " + 兵.名称, 屏幕);
        点("游戏/招募页面/返回");
        Assert.Contains("游戏/王城/队伍人数: 1", 屏幕);
        Assert.False(看得见("游戏/招募页面"));
    }

    [Fact]
    public void 市场买卖()
    {
        点("首页/开始游戏");
        点("游戏/王城/市场");
        Assert.Contains("<游戏/弹框/确定> 交易", 屏幕);
        点("游戏/弹框/确定");
        点("游戏/市场页面/买粮食");
        // The slider tops out at 250 here; buying 30 food costs 60 gold, taking food from 100 to
        // 130 and gold from 500 to 440.
        Assert.Contains("<游戏/市场页面/交易详情/滑动条> 0 [0~250]", 屏幕);
        s.执行("slide 游戏/市场页面/交易详情/滑动条 30");
        Assert.Contains("游戏/市场页面/交易详情/消耗金币: 60", 屏幕);
        点("游戏/市场页面/交易详情/确定");
        Assert.Equal(130, p.食物);
        Assert.Equal(440, p.金币);
        //卖的不能超过手里有的
        点("游戏/市场页面/卖箭矢");
        // Sliding to 500 still sells only the arrows held, and they fetch 100 gold, lifting gold
        // from 440 to 540.
        s.执行("slide 游戏/市场页面/交易详情/滑动条 500");
        Assert.Contains("<游戏/市场页面/交易详情/确定> 出售", 屏幕);
        点("游戏/市场页面/交易详情/确定");
        Assert.Equal(0, p.箭矢);
        Assert.Equal(540, p.金币);
    }

    [Fact]
    public void 看广告领金币()
    {
        点("首页/开始游戏");
        点("游戏/王城/看广告领金币");
        Assert.Contains("游戏/王城/金币: 10500", 屏幕);
        Assert.Contains("Text: 金币+10000", 屏幕);
    }

    [Fact]
    public void 看广告招募高级兵()
    {
        点("首页/开始游戏");
        点("游戏/王城/招募");
        点("游戏/招募页面/看广告招募");
        // Ad recruiting leaves gold untouched at 500.
        Assert.Equal(500, p.金币);
        断言高级招募池();
    }

    [Fact]
    public void 出征到野外()
    {
        出征();
        // Marching out sets map 1 and one day out, and shows eight enemy buttons, the first a
        // three-man bandit group.
        Assert.Equal(1, p.所在地图);
        Assert.Equal(1, p.外出天数);
        Assert.Equal(8, 按钮数("游戏/出征页面/队伍列表"));
        Assert.Contains("<游戏/出征页面/队伍列表/队伍按钮(Clone)#1> 强盗(3人)", 屏幕);
    }

    [Fact]
    public void 打败野外队伍()
    {
        强队(1);
        出征();
        攻打(1);
        打到结束();
        // One unbeatable member clears the bandits with no losses; confirming adds 30 food and
        // removes that button.
        Assert.Contains("游戏/弹框/内容: 获得食物：30 / 战损：0", 屏幕);
        点("游戏/弹框/确定");
        Assert.Equal(130, p.食物);
        Assert.Equal(7, 按钮数("游戏/出征页面/队伍列表"));
        Assert.DoesNotContain("强盗(3人)", 屏幕);
    }

    [Fact]
    public void 打穿恶魔城()
    {
        强队(5);
        出征();
        攻打(5);
        // Attacking button 5 enters the demon castle on map 2 and counts a second day out.
        Assert.Equal(2, p.外出天数);
        Assert.Contains("黑石恶魔城第1层守卫(2人)", 屏幕);
        int 战斗次数 = 0;
        while (p.所在地图 == 2 && 战斗次数 < 10)
        {
            攻打(1);
            打到结束();
            点("游戏/弹框/确定");
            战斗次数++;
        }
        //两层各两队守卫,第三层是城主
        Assert.Equal(5, 战斗次数);
        // Clearing it resets the layer count, drops the castle from the list and leaves hearts
        // behind.
        Assert.Equal(0, p.行军层数);
        Assert.Equal(7, 按钮数("游戏/出征页面/队伍列表"));
        Assert.DoesNotContain("黑石恶魔城", 屏幕);
        Assert.True(p.恶魔之心 > 0);
    }

    [Fact]
    public void 从恶魔城退回野外()
    {
        出征();
        攻打(5);
        Assert.Equal(2, p.所在地图);
        点("游戏/出征页面/回城");
        // Leaving the castle returns to map 1, where the castle is still listed as button 5.
        Assert.Equal(1, p.所在地图);
        Assert.Contains("<游戏/出征页面/队伍列表/队伍按钮(Clone)#5> 黑石恶魔城(3人)", 屏幕);
    }

    [Fact]
    public void 回城吃粮过天上交恶魔之心()
    {
        强队(2);
        出征();
        p.恶魔之心 = 10;
        点("游戏/出征页面/回城");
        // Two members after one day out need 4 food; confirming spends it, moves the day to 2 and
        // turns 10 hearts into 20 gold.
        Assert.Contains("游戏/弹框/内容: 回城需要粮食4", 屏幕);
        点("游戏/弹框/确定");
        Assert.Equal(0, p.所在地图);
        Assert.Equal(2, p.天数);
        Assert.Equal(96, p.食物);
        Assert.Equal(520, p.金币);
        Assert.Contains("游戏/国王奖赏/内容: 上交恶魔之心：10 / 奖励金币：20", 屏幕);
        Assert.False(看得见("游戏/出征页面"));
    }

    [Fact]
    public void 看广告传送回城()
    {
        强队(2);
        出征();
        p.恶魔之心 = 3;
        点("游戏/出征页面/回城");
        点("游戏/弹框/取消");
        // Cancel takes the ad route: home at once, with no day passing and no food spent, while 3
        // hearts still pay 6 gold.
        Assert.Equal(0, p.所在地图);
        Assert.Equal(1, p.天数);
        Assert.Equal(100, p.食物);
        Assert.Equal(506, p.金币);
        Assert.False(看得见("游戏/出征页面"));
        Assert.Contains("Text: 您通过不可思议的力量回到了王城!", 屏幕);
    }

    [Fact]
    public void 野外看广告开商店()
    {
        出征();
        点("游戏/出征页面/看广告开商店");
        点("游戏/市场页面/买箭矢");
        // The field shop opens straight onto the market page, with the same 250 slider range.
        Assert.Contains("<游戏/市场页面/交易详情/滑动条> 0 [0~250]", 屏幕);
    }

    [Fact]
    public void 野外看广告招募高级兵()
    {
        出征();
        点("游戏/出征页面/看广告招募");
        断言高级招募池();
        点("游戏/招募页面/返回");
        Assert.Contains("<游戏/出征页面/回城>", 屏幕);
    }

    [Fact]
    public void 空队伍一打就败只能删档()
    {
        玩家 旧 = p;
        出征();
        攻打(1);
        // With an empty squad the battle is lost at once with no waiting, the call for help is
        // disabled, and deleting the save gives a new player on the title screen.
        Assert.Contains("<游戏/失败弹层/呼救> (不可用)", 屏幕);
        点("游戏/失败弹层/删档");
        Assert.Equal("<首页/开始游戏>", 屏幕);
        Assert.NotSame(旧, p);
    }

    [Fact]
    public void 战败花一万救回队员()
    {
        弱队();
        p.金币 = 20000;
        出征();
        攻打(1);
        打到结束();
        点("游戏/失败弹层/呼救");
        // Paid rescue takes exactly 10000 gold; from 50 members, 35 random clears can hit the same
        // slot, so between 15 and 49 remain.
        Assert.Equal(10000, p.金币);
        //七成的人数次随机清掉一个位置,可能重复
        Assert.InRange(p.队伍人数, 15, 49);
        Assert.False(看得见("游戏/战场"));
        Assert.Contains("<游戏/出征页面/回城>", 屏幕);
    }

    [Fact]
    public void 战败看广告救回大部分队员()
    {
        弱队();
        出征();
        攻打(1);
        打到结束();
        点("游戏/失败弹层/看广告救助");
        // The asserted 35 to 49 survivors sit well above the paid rescue's lower bound of 15.
        Assert.InRange(p.队伍人数, 35, 49);
        Assert.Contains("Text: 您的大部分队员被救了回来!", 屏幕);
        Assert.False(看得见("游戏/失败弹层"));
    }

    [Fact]
    public void 打败魔王大结局后重新开始()
    {
        强队(10);
        出征();
        攻打(8);
        打到结束();
        点("游戏/弹框/确定");
        // Button 8 is the final battle; winning it replaces the whole game view with the ending
        // screen.
        Assert.Contains("<大结局/重新开始>", 屏幕);
        Assert.False(看得见("游戏/"));
        点("大结局/重新开始");
        Assert.Equal("<首页/开始游戏>", 屏幕);
        // Restart must hand back a fresh player with 500 gold and an empty squad.
        Assert.Equal(500, p.金币);
        Assert.Equal(0, p.队伍人数);
    }

    //五十个一碰就死、打不中人的队员
    void 弱队()
    {
        for (int i = 0; i < 50; i++)
        {
            // Fills slots from the first 王国单位1 unit, where 强队 uses 王国单位8.
            p.队伍[i] = new 小兵(数据.单例.王国单位1[0]) { 战斗力 = -1000, 血量 = 1, 血量上限 = 1 };
        }
    }
}
