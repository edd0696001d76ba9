/*
 * Fills the city screen's texts from a 玩家 and opens 提示框 for the market and for setting out. 天数加一
 * changes the shared 玩家.单例 first, so the texts it refreshes show the new day and food.
 */
using UnityEngine;
using UnityEngine.UI;

public class 游戏场景 : MonoBehaviour
{
    public 提示弹框 提示框;
    public Text 金币文本;
    public Text 食物文本;
    public Text 箭矢文本;
    public Text 恶魔之心文本;
    public Text 天数文本;
    public Text 队伍人数文本;
    public Text 负重文本;

    public void 更新玩家财产(玩家 p)
    {
        金币文本.text = p.金币.ToString();
        食物文本.text = p.食物.ToString();
        箭矢文本.text = p.箭矢.ToString();
        恶魔之心文本.text = p.恶魔之心.ToString();
        天数文本.text = p.天数.ToString();
        队伍人数文本.text = p.队伍人数.ToString();
        负重文本.text = p.负重 + "/" + p.负重上限;
    }

    //过一天,每人吃掉每人口粮的粮食
    public void 天数加一(int 每人口粮)
    {
        玩家.单例.天数++;
        // For example, 8 units eating 2 each take 16 food.
        玩家.单例.食物 -= 玩家.单例.队伍人数 * 每人口粮;
        更新玩家财产(玩家.单例);
    }

    public void 点击市场()
    {
        提示框.打开弹框(null, 0, "要在市场买卖粮食和箭矢吗?", "市场");
    }

    //出城的第一天
    public void 点击出征()
    {
        玩家.单例.外出天数 = 1;
        提示框.打开弹框(null, 4, "");
    }
}
