/*
 * Runs a market panel where the player buys or sells food and arrows through a slider. Opening the
 * market rebinds every button. Each buy or sell button records the direction and goods, then
 * resets the detail panel with a quantity limit. The slider tracks quantity and gold, and
 * confirming applies both to the player singleton and refreshes the property display. Buying costs
 * 2 gold per unit; selling earns 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class 市场交易 : MonoBehaviour
{
    public GameObject 交易详情页面;
    public 游戏场景 游戏场景脚本;
    public Button 买粮食按钮;
    public Button 买箭矢按钮;
    public Button 卖粮食按钮;
    public Button 卖箭矢按钮;

    public Button 确定购买按钮;
    public Text 当前值文本;
    public Text 最小值文本;
    public Text 最大值文本;
    public Text 当前消耗金币文本;
    public Slider 滑动条;

    private int 购买还是出售;//0为购买，1为出售
    private int 要交易的商品;//0为粮食，1为箭矢
    /// <summary>
    /// Gold for the current slider quantity: the cost when buying, the income when selling.
    /// </summary>
    private int 消耗或者赚取的金币;
    private int 商品数量;

    /// <summary>
    /// Listeners are cleared before being added, so reopening the market does not stack duplicate
    /// handlers that would trade more than once per click.
    /// </summary>
    public void 点开市场()
    {
        gameObject.SetActive(true);
        买粮食按钮.onClick.RemoveAllListeners();
        买箭矢按钮.onClick.RemoveAllListeners();
        卖粮食按钮.onClick.RemoveAllListeners();
        卖箭矢按钮.onClick.RemoveAllListeners();
        确定购买按钮.onClick.RemoveAllListeners();

        买粮食按钮.onClick.AddListener(() =>
        {
            确定购买按钮.transform.Find("Text").GetComponent<Text>().text = "购买";
            购买还是出售 = 0;
            要交易的商品 = 0;
            购买和出售商品();
        });
        买箭矢按钮.onClick.AddListener(() =>
        {
            确定购买按钮.transform.Find("Text").GetComponent<Text>().text = "购买";
            购买还是出售 = 0;
            要交易的商品 = 1;
            购买和出售商品();
        });
        卖粮食按钮.onClick.AddListener(() =>
        {
            确定购买按钮.transform.Find("Text").GetComponent<Text>().text = "出售";
            购买还是出售 = 1;
            要交易的商品 = 0;
            购买和出售商品();
        });
        卖箭矢按钮.onClick.AddListener(() =>
        {
            确定购买按钮.transform.Find("Text").GetComponent<Text>().text = "出售";
            购买还是出售 = 1;
            要交易的商品 = 1;
            购买和出售商品();
        });

        确定购买按钮.onClick.AddListener(() =>
        {
            确认购买或出售商品();
        });

        滑动条.onValueChanged.RemoveAllListeners();
        滑动条.onValueChanged.AddListener(滑动条值变化);
    }

    private void 滑动条值变化(float v)
    {
        当前值文本.text = v.ToString();
        if (购买还是出售==0)
        {
            商品数量 = (int)v;
            // Buying costs 2 gold each, so 37 units cost 74 gold; the quantity is truncated to an
            // int.
            消耗或者赚取的金币 = (int)(v*2);
            当前消耗金币文本.text = 消耗或者赚取的金币.ToString();
        }
        else
        {
            商品数量 = (int)v;
            消耗或者赚取的金币 = (int)v;
            当前消耗金币文本.text = 消耗或者赚取的金币.ToString();
        }
    }

    public void 购买和出售商品()
    {
        交易详情页面.SetActive(true);
        最小值文本.text = "0";
        当前值文本.text = "0";
        当前消耗金币文本.text = "0";
        滑动条.minValue = 0;
        滑动条.value = 0;
        消耗或者赚取的金币 = 0;
        商品数量 = 0;
        if (购买还是出售==0)
        {
            // The buy limit is the smallest of free carry weight, units affordable at 2 gold each,
            // and 1000. For example, a load of 300 out of 500 with 150 gold gives min(200, 75) =
            // 75.
            int wz = 单例模式<玩家>.单例.负重上限 - 单例模式<玩家>.单例.负重;
            int jb = 单例模式<玩家>.单例.金币 / 2;
            int xz = Mathf.Min(wz, jb);
            滑动条.maxValue = Mathf.Min(1000, xz);
            最大值文本.text = 滑动条.maxValue.ToString();
        }
        else
        {
            // Selling is limited only by the current stock of the chosen goods.
            if (要交易的商品==0)
            {
                滑动条.maxValue = 单例模式<玩家>.单例.食物;
            }
            else
            {
                滑动条.maxValue = 单例模式<玩家>.单例.箭矢;
            }
            最大值文本.text = 滑动条.maxValue.ToString();
        }
    }

    /// <summary>
    /// Applies the last slider values. Confirming with the slider at 0 changes no amounts but still
    /// closes the panel and refreshes the display.
    /// </summary>
    public void 确认购买或出售商品()
    {
        if(购买还是出售==0)
        {
            if(要交易的商品==0)
            {
                单例模式<玩家>.单例.食物 += 商品数量;
                单例模式<玩家>.单例.金币 -= 消耗或者赚取的金币;
            }
            else
            {
                单例模式<玩家>.单例.箭矢 += 商品数量;
                单例模式<玩家>.单例.金币 -= 消耗或者赚取的金币;
            }
        }
        else
        {
            if (要交易的商品 == 0)
            {
                单例模式<玩家>.单例.食物 -= 商品数量;
                单例模式<玩家>.单例.金币 += 消耗或者赚取的金币;
            }
            else
            {
                单例模式<玩家>.单例.箭矢 -= 商品数量;
                单例模式<玩家>.单例.金币 += 消耗或者赚取的金币;
            }
        }
        交易详情页面.SetActive(false);
        游戏场景脚本.更新玩家财产(单例模式<玩家>.单例);
    }
}
