/*
 * Keeps the whole game state as the shared 玩家.单例: stock, counters, three on/off flags, the
 * player's team of 50 slots and the enemy teams. The constructor reads templates from 数据.单例, so
 * that must be usable before the first 玩家 is made. 队伍人数 and 负重 are worked out anew on each read.
 */
using System.Collections.Generic;
using System.Linq;

public class 玩家 : 单例模式<玩家>
{
    public int 金币 = 500;
    public int 食物 = 100;
    public int 箭矢 = 100;
    public int 恶魔之心;
    public int 负重上限 = 1000;
    public int 所在地图;//0为王城,1为野外,2为恶魔城
    public int 天数 = 1;
    public int 外出天数;
    public int 行军层数;
    public bool 远程射击 = true;
    public bool 法师施法 = true;
    public bool 牧师治疗 = true;
    public 小兵[] 队伍 = new 小兵[50];
    public List<小兵> 待招募队伍 = new List<小兵>();
    public List<小兵> 待招募队伍2 = new List<小兵>();
    public 地图队伍[] 野外地图队伍;
    public 地图队伍[] 恶魔城队伍;
    public 地图队伍 玩家点击野外队伍;
    public 地图队伍 玩家点击野外恶魔城;

    public int 队伍人数 => 队伍.Count(x => x != null);

    public int 负重 => 食物 + 箭矢;

    //新游戏的野外:野外队伍,恶魔据点,三座恶魔城(城主的队伍)和魔王
    public 玩家()
    {
        List<小兵> 野 = 数据.单例.野外单位;
        List<小兵> 魔 = 数据.单例.恶魔单位;
        小兵 领主 = 数据.单例.恶魔领主;
        野外地图队伍 = new[]
        {
            new 地图队伍("强盗", 1, 野[0], 野[0], 野[0]),
            new 地图队伍("强盗团", 1, 野[0], 野[0], 野[1], 野[1]),
            new 地图队伍("叛军", 1, 野[0], 野[0], 野[1], 野[2], 野[3]),
            new 地图队伍("恶魔据点", 2, 魔[0], 魔[0], 魔[1]),
            new 地图队伍("黑石恶魔城", 10, 领主, 魔[0], 魔[0]),
            new 地图队伍("血月恶魔城", 30, 领主, 领主, 魔[2], 魔[3]),
            new 地图队伍("深渊恶魔城", 50, 领主, 领主, 领主, 魔[2], 魔[3], 魔[3]),
            new 地图队伍("魔王", 100, 数据.单例.魔王, 领主, 领主, 魔[2], 魔[3]),
        };
        // Starts as empty castle teams, one slot per field team, which is 8 here.
        恶魔城队伍 = new 地图队伍[野外地图队伍.Length];
    }
}
