/*
 * Each test gets a fresh player singleton and scene, then drives the game with text commands
 * (show, click, slide, wait) and reads the show output line by line. Clickable entries appear in
 * that output wrapped in angle brackets. Helpers fill squad slots and walk the march, attack and
 * battle-end flow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//每个测试一局新游戏,通过 host 搭的场景点击和跑帧
public abstract class 场景测试
{
    protected readonly 场景 s;

    protected 场景测试()
    {
        玩家.单例 = new 玩家();
        s = new 场景();
    }

    protected 玩家 p => 玩家.单例;

    protected string 屏幕 => s.执行("show");

    protected void 点(string 路径)
    {
        // Any reply text from the click fails the test.
        Assert.Equal("", s.执行("click " + 路径));
    }

    protected bool 看得见(string 路径)
    {
        return 屏幕.Split('\n').Any(l => l.StartsWith(路径) || l.StartsWith("<" + 路径));
    }

    //必中而且打不死的队员
    protected void 强队(int 人数)
    {
        for (int i = 0; i < 人数; i++)
        {
            p.队伍[i] = new 小兵(数据.单例.王国单位8[0]) { 战斗力 = 1000, 血量 = 100, 血量上限 = 100 };
        }
    }

    protected void 出征()
    {
        点("首页/开始游戏");
        点("游戏/王城/出征");
    }

    protected void 攻打(int 第几队)
    {
        点("游戏/出征页面/队伍列表/队伍按钮(Clone)#" + 第几队);
        点("游戏/弹框/确定");
    }

    //跑到胜负弹框出来
    protected void 打到结束()
    {
        // Stops once the victory title or the defeat layer shows, or after 300 one-unit waits.
        for (int i = 0; i < 300 && !看得见("游戏/弹框/标题: 胜利") && !看得见("游戏/失败弹层"); i++)
        {
            s.执行("wait 1");
        }
    }

    protected int 按钮数(string 容器)
    {
        return 屏幕.Split('\n').Count(l => l.StartsWith("<" + 容器));
    }
}
