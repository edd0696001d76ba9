// The engine's part, which Unity and its scene file do in the game: builds the scene (the objects,
// their scripts, the fields and buttons the scene wires), runs the frames, takes the typed commands
// and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole tree under 画布 and runs the first frame. After that, each 执行 call applies one
/// command and runs at least one more frame, and 显示 renders what is active as text. A control
/// counts as covered when an active panel comes after it in the depth-first order that 可见顺序
/// returns.
/// </summary>
public class 场景
{
    /// <summary>
    /// Every path in 找 and every frame starts here, so objects made with a null parent, such as the
    /// templates, are never updated, shown or clickable.
    /// </summary>
    public readonly GameObject 画布 = new GameObject("画布");
    //整屏的面板挡住画在它前面的按钮
    readonly List<GameObject> 面板 = new List<GameObject>();

    public 场景()
    {
        Transform 根 = 画布.transform;
        首页 首页 = 物体("首页", 根, true, true).AddComponent<首页>();
        // Sibling order is draw order. Under 游戏, 弹框 comes after 王城 and the other pages, so an open
        // 弹框 covers all their buttons. 大结局, under 画布 after 游戏, covers everything in 游戏.
        Transform 游戏 = 物体("游戏", 根, false).transform;
        游戏场景 王城 = 物体("王城", 游戏, true, true).AddComponent<游戏场景>();
        出征脚本 出征 = 物体("出征页面", 游戏, false, true).AddComponent<出征脚本>();
        招募兵种 招募 = 物体("招募页面", 游戏, false, true).AddComponent<招募兵种>();
        市场交易 市场 = 物体("市场页面", 游戏, false, true).AddComponent<市场交易>();
        战场脚本 战场 = 物体("战场", 游戏, false, true).AddComponent<战场脚本>();
        GameObject 国王奖赏 = 物体("国王奖赏", 游戏, false, true);
        GameObject 失败弹层 = 物体("失败弹层", 游戏, false, true);
        提示弹框 弹框 = 物体("弹框", 游戏, false, true).AddComponent<提示弹框>();
        Transform 提示条 = 物体("提示条", 游戏).transform;
        GameObject 大结局 = 物体("大结局", 根, false, true);
        广告 广告 = 物体("广告", 根).AddComponent<广告>();

        //预制体,不在场景里
        GameObject 黑条 = 物体("黑条", null);
        // These are templates for Instantiate: the copies get (Clone) appended to their names, and
        // they get no frames until they are placed under 画布.
        文字("Text", 黑条.transform);
        GameObject 待招募兵种 = 物体("待招募兵种", null);
        文字("兵种名称", 待招募兵种.transform);
        文字("兵种价格", 待招募兵种.transform);
        按钮("按钮", 物体("招募按钮", 待招募兵种.transform).transform, null, "招募");
        // The same bare Text serves as the row template of 招募 and as the unit template of 战场.
        GameObject 队伍兵种 = 文字("队伍兵种", null).gameObject;
        GameObject 受死字体 = 文字("受死字体", null, "×").gameObject;
        GameObject 伤害文字 = 文字("伤害文字", null).gameObject;

        首页.游戏场景脚本 = 王城;
        按钮("开始游戏", 首页.transform, 首页.开始游戏);

        王城.提示框 = 弹框;
        王城.金币文本 = 文字("金币", 王城.transform);
        王城.食物文本 = 文字("食物", 王城.transform);
        王城.箭矢文本 = 文字("箭矢", 王城.transform);
        王城.恶魔之心文本 = 文字("恶魔之心", 王城.transform);
        王城.天数文本 = 文字("天数", 王城.transform);
        王城.队伍人数文本 = 文字("队伍人数", 王城.transform);
        王城.负重文本 = 文字("负重", 王城.transform);
        按钮("招募", 王城.transform, 招募.进入招募页面);
        按钮("市场", 王城.transform, 王城.点击市场);
        按钮("出征", 王城.transform, 王城.点击出征);
        按钮("看广告领金币", 王城.transform, 广告.点击给金币);

        出征.提示框 = 弹框;
        出征.队伍容器 = 物体("队伍列表", 出征.transform).transform;
        // The empty label still creates the Text child that 回到野外 looks up with Find to write the
        // team name.
        出征.队伍按钮 = 按钮("队伍按钮", null, null, "").gameObject;
        按钮("回城", 出征.transform, 出征.点击回城);
        按钮("看广告开商店", 出征.transform, 广告.点击野外点开商店);
        按钮("看广告招募", 出征.transform, 广告.点击野外招募高级兵);

        招募.游戏场景脚本 = 王城;
        招募.提示框 = 弹框;
        招募.玩家队伍容器 = 物体("玩家队伍容器", 招募.transform).transform;
        招募.招募队伍容器 = 物体("招募队伍容器", 招募.transform).transform;
        招募.招募队伍容器2 = 物体("招募队伍容器2", 招募.transform).transform;
        招募.队伍位置 = 物体("队伍位置", null);
        招募.队伍兵种 = 队伍兵种;
        招募.待招募兵种 = 待招募兵种;
        按钮("普通招募", 招募.transform, () => 招募.点击招募按钮刷新招募队伍池(0));
        按钮("中级招募", 招募.transform, () => 招募.点击招募按钮刷新招募队伍池(1));
        按钮("高级招募", 招募.transform, () => 招募.点击招募按钮刷新招募队伍池(2));
        按钮("看广告招募", 招募.transform, 广告.点击招募高级兵);
        按钮("返回", 招募.transform, 招募.回首都页面);

        市场.游戏场景脚本 = 王城;
        市场.买粮食按钮 = 按钮("买粮食", 市场.transform);
        市场.买箭矢按钮 = 按钮("买箭矢", 市场.transform);
        市场.卖粮食按钮 = 按钮("卖粮食", 市场.transform);
        市场.卖箭矢按钮 = 按钮("卖箭矢", 市场.transform);
        按钮("离开", 市场.transform, () => 市场.gameObject.SetActive(false));
        // 交易详情 is a panel made after 买粮食, 买箭矢, 卖粮食, 卖箭矢 and 离开, so it covers them while open. Its
        // own 确定 and 取消 come after it in the order and stay usable.
        GameObject 交易详情 = 物体("交易详情", 市场.transform, false, true);
        市场.交易详情页面 = 交易详情;
        市场.当前值文本 = 文字("当前值", 交易详情.transform);
        市场.最小值文本 = 文字("最小值", 交易详情.transform);
        市场.最大值文本 = 文字("最大值", 交易详情.transform);
        市场.当前消耗金币文本 = 文字("消耗金币", 交易详情.transform);
        市场.滑动条 = 物体("滑动条", 交易详情.transform).AddComponent<Slider>();
        市场.确定购买按钮 = 按钮("确定", 交易详情.transform, null, "");
        按钮("取消", 交易详情.transform, () => 交易详情.SetActive(false));

        战场.游戏场景脚本 = 王城;
        战场.提示框 = 弹框;
        战场.牧师开关 = 物体("牧师开关", 战场.transform).AddComponent<Toggle>();
        战场.远程开关 = 物体("远程开关", 战场.transform).AddComponent<Toggle>();
        战场.法师开关 = 物体("法师开关", 战场.transform).AddComponent<Toggle>();
        战场.牧师蓝量文本 = 文字("牧师蓝量", 战场.transform);
        战场.箭矢文本 = 文字("箭矢", 战场.transform);
        战场.魔法师蓝量文本 = 文字("魔法师蓝量", 战场.transform);
        战场.战斗队伍容器 = 物体("战斗队伍容器", 战场.transform).transform;
        战场.小兵位置 = 物体("小兵位置", null);
        战场.小兵单位 = 队伍兵种;
        战场.受死字体 = 受死字体;
        战场.伤害文字 = 伤害文字;

        // This 内容 sits on 国王奖赏 and is separate from 内容文本, which sits on 弹框 itself.
        弹框.内容 = 文字("内容", 国王奖赏.transform);
        按钮("确定", 国王奖赏.transform, () => 国王奖赏.SetActive(false));

        弹框.呼救按钮 = 按钮("呼救", 失败弹层.transform, 弹框.花一万救治队员);
        按钮("看广告救助", 失败弹层.transform, 广告.点击救助大部分队员);
        按钮("删档", 失败弹层.transform, 弹框.删档);

        弹框.游戏场景脚本 = 王城;
        弹框.市场脚本 = 市场;
        弹框.出征脚本 = 出征;
        弹框.战场脚本 = 战场;
        弹框.广告脚本 = 广告;
        弹框.首页脚本 = 首页;
        弹框.标题文本 = 文字("标题", 弹框.transform);
        弹框.内容文本 = 文字("内容", 弹框.transform);
        弹框.消耗金币文本 = 文字("消耗金币", 弹框.transform);
        // The empty label is needed because the Find below looks for the Text child; without that
        // child, Find returns null and GetComponent throws.
        弹框.取消按钮 = 按钮("取消", 弹框.transform, null, "");
        弹框.取消按钮文本 = 弹框.取消按钮.transform.Find("Text").GetComponent<Text>();
        弹框.确定按钮 = 按钮("确定", 弹框.transform, null, "");
        弹框.确定按钮文本 = 弹框.确定按钮.transform.Find("Text").GetComponent<Text>();
        弹框.关闭面板按钮 = 按钮("关闭", 弹框.transform, () => 弹框.gameObject.SetActive(false)).gameObject;
        弹框.失败弹层 = 失败弹层;
        弹框.黑条 = 黑条;
        弹框.提示条 = 提示条;
        弹框.国王奖赏面板 = 国王奖赏;
        弹框.大结局页面 = 大结局;

        文字("标题", 大结局.transform, "魔王被打败了,王国迎来了和平!");
        按钮("重新开始", 大结局.transform, 弹框.大结局按钮);

        广告.游戏场景脚本 = 王城;
        广告.招募脚本 = 招募;
        广告.提示脚本 = 弹框;
        广告.市场脚本 = 市场;

        // Only 首页 and 广告 are active in the hierarchy now, so only their Start and Update run. The
        // scripts under the hidden 游戏 start on the first frame after it is shown.
        帧();
    }

    GameObject 物体(string 名字, Transform 父, bool 显示 = true, bool 是面板 = false)
    {
        GameObject g = new GameObject(名字);
        g.transform.SetParent(父);
        g.SetActive(显示);
        if (是面板)
        {
            面板.Add(g);
        }
        return g;
    }

    Text 文字(string 名字, Transform 父, string 内容 = "")
    {
        Text t = 物体(名字, 父).AddComponent<Text>();
        t.text = 内容;
        return t;
    }

    //有标签的按钮带一个叫Text的子物体
    Button 按钮(string 名字, Transform 父, UnityAction 点击 = null, string 标签 = null)
    {
        Button b = 物体(名字, 父).AddComponent<Button>();
        if (点击 != null)
        {
            b.onClick.AddListener(点击);
        }
        // A null label gives no Text child; an empty label gives one, and 显示 prints nothing after
        // the path for it.
        if (标签 != null)
        {
            文字("Text", b.transform, 标签);
        }
        return b;
    }

    public void 帧()
    {
        PlayerLoop.RunFrame(画布);
    }

    //一行一个命令,之后跑一帧
    public string 执行(string 命令)
    {
        string[] 词 = 命令.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string 结果 = "";
        switch (词.Length == 0 ? "" : 词[0])
        {
            // A blank line returns at once and, unlike every other input, runs no frame.
            case "":
                return "";
            case "show":
                结果 = 显示();
                break;
            // A known command with the wrong number of words, or with a number that does not
            // parse, fails its when guard and falls to the default message.
            case "click" when 词.Length == 2:
                结果 = 操作<Button>(词[1], b => b.onClick.Invoke());
                break;
            case "slide" when 词.Length == 3 && float.TryParse(词[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float 值):
                结果 = 操作<Slider>(词[1], s => s.value = 值);
                break;
            case "toggle" when 词.Length == 2:
                结果 = 操作<Toggle>(词[1], t => t.isOn = !t.isOn);
                break;
            case "wait" when 词.Length == 2 && float.TryParse(词[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float 秒):
                // Together with the frame after the switch, this makes Math.Round(秒 / deltaTime)
                // frames. For example, wait 1 at 0.02 runs 49 frames here and 50 in all, and wait
                // 0 runs only the one frame.
                for (int i = 1; i < Math.Round(秒 / Time.deltaTime); i++)
                {
                    帧();
                }
                break;
            default:
                结果 = "不认识的命令: " + 命令 + " (可用: show, click 路径, slide 路径 数值, toggle 路径, wait 秒数)";
                break;
        }
        // This also runs after a refused or unknown command, so queued destroys and Update effects
        // land before the next command is read.
        帧();
        return 结果;
    }

    string 操作<T>(string 路径, Action<T> 动作) where T : Selectable
    {
        GameObject g = 找(路径);
        T c = g == null ? null : g.GetComponent<T>();
        // A path to an inactive object, or to one without a T, is reported as not visible instead
        // of failing.
        if (c == null || !g.activeInHierarchy)
        {
            return "看不到这个控件: " + 路径;
        }
        // The order is rebuilt on each call because the previous frame may have shown or hidden
        // panels.
        string 状态 = 状态说明(c, 可见顺序());
        if (状态 != "")
        {
            return 路径 + 状态 + ",不能操作";
        }
        动作(c);
        return "";
    }

    string 状态说明(Selectable c, List<GameObject> 顺序)
    {
        int i = 顺序.IndexOf(c.gameObject);
        // Inactive panels are not in 顺序 and give -1, so they never count. An ancestor panel comes
        // earlier than its controls, so a panel's own controls stay usable. Being covered is
        // reported ahead of being disabled.
        if (面板.Any(p => 顺序.IndexOf(p) > i))
        {
            return " (被遮住)";
        }
        return c.interactable ? "" : " (不可用)";
    }

    //画的先后:后画的在上面
    List<GameObject> 可见顺序()
    {
        List<GameObject> 顺序 = new List<GameObject>();
        void 加(Transform t)
        {
            // Returning here drops the whole subtree, which matches activeInHierarchy. Parents
            // come before their children, and a sibling's subtree comes before the next sibling.
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            顺序.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                加(t.GetChild(i));
            }
        }
        加(画布.transform);
        return 顺序;
    }

    //路径是画布下的名字用/连起来,同名的兄弟用 名字#N 区分
    GameObject 找(string 路径)
    {
        Transform t = 画布.transform;
        foreach (string 段 in 路径.Split('/'))
        {
            string[] 分 = 段.Split('#');
            // N in #N counts from 1. Without #, or when the number does not parse, the first match
            // is taken.
            int 第几 = 分.Length == 2 && int.TryParse(分[1], out int n) ? n : 1;
            Transform 下一个 = null;
            // The count drops on each match and the loop stops at the Nth. With #0 or a negative N
            // the loop never runs, and the path gives null. Inactive siblings count too, as they
            // do in 名字.
            for (int i = 0; i < t.childCount && 第几 > 0; i++)
            {
                if (t.GetChild(i).name == 分[0] && --第几 == 0)
                {
                    下一个 = t.GetChild(i);
                }
            }
            if (下一个 == null)
            {
                return null;
            }
            t = 下一个;
        }
        return t.gameObject;
    }

    string 名字(Transform 父, int 下标)
    {
        // Gives the names that 找 accepts: two siblings named 队伍按钮(Clone) become 队伍按钮(Clone)#1 and
        // 队伍按钮(Clone)#2, while a unique name stays bare.
        string n = 父.GetChild(下标).name;
        int 同名 = 0;
        int 第几 = 0;
        for (int i = 0; i < 父.childCount; i++)
        {
            if (父.GetChild(i).name == n)
            {
                同名++;
                第几 += i <= 下标 ? 1 : 0;
            }
        }
        return 同名 > 1 ? n + "#" + 第几 : n;
    }

    //每个看得见的文字、按钮、开关和滑动条一行
    public string 显示()
    {
        StringBuilder sb = new StringBuilder();
        List<GameObject> 顺序 = 可见顺序();
        void 写(Transform t, string 前缀)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                //提示条叠在一处,只看得见最新的一条
                if (!c.gameObject.activeSelf || (t.name == "提示条" && i < t.childCount - 1))
                {
                    continue;
                }
                string 路径 = 前缀 + 名字(t, i);
                Text 文本 = c.GetComponent<Text>();
                Button 按 = c.GetComponent<Button>();
                Toggle 开关 = c.GetComponent<Toggle>();
                Slider 滑动条 = c.GetComponent<Slider>();
                // Each object gives at most one line, from the first kind that fits: button,
                // toggle, slider, then non-empty text. Its children are walked either way.
                if (按 != null)
                {
                    Transform 标签 = c.Find("Text");
                    sb.AppendLine("<" + 路径 + ">" + (标签 == null ? "" : " " + 标签.GetComponent<Text>().text) + 状态说明(按, 顺序));
                }
                else if (开关 != null)
                {
                    sb.AppendLine("<" + 路径 + "> " + (开关.isOn ? "开" : "关") + 状态说明(开关, 顺序));
                }
                else if (滑动条 != null)
                {
                    // A slider reads like <市场页面/交易详情/滑动条> 0 [0~1], showing its value and then its
                    // bounds.
                    sb.AppendLine("<" + 路径 + "> " + 滑动条.value + " [" + 滑动条.minValue + "~" + 滑动条.maxValue + "]" + 状态说明(滑动条, 顺序));
                }
                else if (文本 != null && 文本.text != "" && !(c.name == "Text" && t.GetComponent<Button>() != null))
                {
                    sb.AppendLine(路径 + ": " + 文本.text.Replace("\n", " / "));
                }
                写(c, 路径 + "/");
            }
        }
        写(画布.transform, "");
        return sb.ToString().TrimEnd();
    }
}
