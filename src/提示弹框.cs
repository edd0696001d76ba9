/*
 * Central dialog controller shared by the map, market, battle and capital screens. 打开弹框
 * reconfigures one two-button panel by mode t and clears old click listeners, so each opening
 * carries only the current mode's actions. 胜利弹框 and 失败弹框 end a battle started by 战场脚本. Victory
 * removes the defeated entry from the map arrays according to 敌人类型 and returns to the field;
 * defeat offers either a paid rescue or deleting the save. 提示 spawns short toast messages, and the
 * ending and save-delete paths hide the game screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class 提示弹框 : MonoBehaviour
{
    public 游戏场景 游戏场景脚本;
    public 市场交易 市场脚本;
    public 出征脚本 出征脚本;
    public 战场脚本 战场脚本;
    public 广告 广告脚本;
    public 首页 首页脚本;
    public Text 标题文本;
    public Text 内容文本;
    public Text 消耗金币文本;
    public Text 取消按钮文本;
    public Text 确定按钮文本;

    public Button 取消按钮;
    public Button 确定按钮;

    public GameObject 关闭面板按钮;

    public GameObject 失败弹层;

    public GameObject 黑条;

    public Transform 提示条;

    public Button 呼救按钮;

    public GameObject 国王奖赏面板;

    public Text 内容;

    public GameObject 大结局页面;

    /// <summary>
    /// Modes: 0 opens the market, 1 confirms a battle against dd, 2 marches deeper and 3 returns to
    /// the capital. Any other value skips the dialog and returns to the field at once.
    /// </summary>
    public void 打开弹框(地图队伍 dd, int t, string 内容, string 标题 = "")
    {
        gameObject.SetActive(true);
        标题文本.text = 标题;
        内容文本.text = 内容;
        消耗金币文本.text = "";
        关闭面板按钮.SetActive(false);
        取消按钮.gameObject.SetActive(true);
        // Listeners are cleared on every open because the same two buttons serve every mode.
        取消按钮.onClick.RemoveAllListeners();
        确定按钮.onClick.RemoveAllListeners();
        确定按钮.interactable = true;
        if (t == 0)
        {
            取消按钮文本.text = "离开";
            确定按钮文本.text = "交易";
            取消按钮.onClick.AddListener(() => { gameObject.SetActive(false); });
            确定按钮.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                市场脚本.点开市场();
            });
        }
        else if (t == 1)
        {
            关闭面板按钮.SetActive(true);
            取消按钮文本.text = "取消";
            确定按钮文本.text = "确定";
            取消按钮.onClick.AddListener(() => { gameObject.SetActive(false); });
            确定按钮.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                战场脚本.进入战场(dd);
            });
        }
        else if (t == 2)
        {
            关闭面板按钮.SetActive(true);
            取消按钮文本.text = "取消";
            确定按钮文本.text = "确定";
            取消按钮.onClick.AddListener(() => { gameObject.SetActive(false); });
            确定按钮.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                // Entering the next map adds a day away, starts at 行军层数 1 and sets 所在地图 to 2.
                玩家.单例.外出天数++;
                玩家.单例.行军层数 = 1;
                玩家.单例.所在地图 = 2;
                出征脚本.刷新场景();
            });
        }
        else if (t == 3)
        {
            关闭面板按钮.SetActive(true);
            取消按钮文本.text = "传送";
            确定按钮文本.text = "确定";
            消耗金币文本.text = "看广告传送走";
            // Returning needs 2 food per member per day away, so 10 members out for 3 days need
            // 60. The cancel button in this mode offers an ad-based return instead and leaves the
            // dialog open.
            确定按钮.interactable = 玩家.单例.食物 >= 玩家.单例.队伍人数 * 2 * 玩家.单例.外出天数;
            取消按钮.onClick.AddListener(() => { 广告脚本.点击野外回城(); });
            确定按钮.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                提示("日期+" + 玩家.单例.外出天数);
                for (int i = 0; i < 玩家.单例.外出天数; i++)
                {
                    // One 天数加一(2) call is made per day away.
                    游戏场景脚本.天数加一(2);
                }

                出征脚本.gameObject.SetActive(false);
                // Any 恶魔之心 carried home are traded for gold before the location is set back to 0.
                if (玩家.单例.恶魔之心 > 0)
                {
                    回王都恶魔之心兑换金币();
                }
                玩家.单例.所在地图 = 0;
                游戏场景脚本.更新玩家财产(玩家.单例);
            });
        }
        else
        {
            // The panel is activated above and hidden again here, so this mode only resets the
            // march and reopens the field.
            gameObject.SetActive(false);
            玩家.单例.行军层数 = 0;
            玩家.单例.所在地图 = 1;
            出征脚本.回到野外();
            游戏场景脚本.更新玩家财产(玩家.单例);
        }
    }

    public void 回王都恶魔之心兑换金币()
    {
        国王奖赏面板.SetActive(true);
        // The text is built before the exchange because the count is zeroed right after; 15 hearts
        // show and pay 30 gold.
        内容.text = string.Format("上交恶魔之心：{0}\n奖励金币：{1}",玩家.单例.恶魔之心,
            玩家.单例.恶魔之心 * 2);
        玩家.单例.金币 += 玩家.单例.恶魔之心 * 2;
        玩家.单例.恶魔之心 = 0;
        游戏场景脚本.更新玩家财产(玩家.单例);
    }

    public void 胜利弹框(string str, int 敌人类型)
    {
        gameObject.SetActive(true);
        标题文本.text = "胜利";
        内容文本.text = str;
        消耗金币文本.text = "";
        // Victory has a single confirm action. The cancel button is hidden here, and 打开弹框 shows it
        // again later.
        取消按钮.gameObject.SetActive(false);
        确定按钮.onClick.RemoveAllListeners();
        确定按钮文本.text = "确定";
        确定按钮.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            战场脚本.gameObject.SetActive(false);
            // 敌人类型 is the defeated team's 势力. Values 1 and 2 clear the clicked field team, and 10,
            // 30 and 50 all reset the march to the field and clear the clicked demon castle. 100
            // ends the game, and any other value only closes the battle.
            switch (敌人类型)
            {
                case 1://攻打野外
                    for (int i = 0; i < 玩家.单例.野外地图队伍.Length; i++)
                    {
                        if (玩家.单例.野外地图队伍[i] != null && 玩家.单例.野外地图队伍[i] == 玩家.单例.玩家点击野外队伍)
                        {
                            玩家.单例.野外地图队伍[i] = null;
                        }
                    }

                    出征脚本.回到野外();
                    break;
                case 2://打败野外城
                    // The loop bound comes from 野外地图队伍 for both arrays. 所在地图 1 selects the field
                    // array, and any other value selects 恶魔城队伍.
                    for (int i = 0; i < 玩家.单例.野外地图队伍.Length; i++)
                    {
                        if (玩家.单例.所在地图 == 1)
                        {
                            if (玩家.单例.野外地图队伍[i] != null && 玩家.单例.野外地图队伍[i] == 玩家.单例.玩家点击野外队伍)
                            {
                                //变为空
                                玩家.单例.野外地图队伍[i] = null;
                            }
                        }
                        else
                        {
                            if (玩家.单例.恶魔城队伍[i] != null && 玩家.单例.恶魔城队伍[i] == 玩家.单例.玩家点击野外队伍)
                            {
                                //变为空
                                玩家.单例.恶魔城队伍[i] = null;
                            }
                        }
                    }

                    出征脚本.回到野外();
                    // After a castle team falls, 出征脚本 rechecks whether marching on is possible.
                    出征脚本.判断是否可以进军();
                    break;
                case 10://打败恶魔城主
                    玩家.单例.行军层数 = 0;
                    玩家.单例.所在地图 = 1;
                    for (int i = 0; i < 玩家.单例.野外地图队伍.Length; i++)
                    {
                        if (玩家.单例.野外地图队伍[i] != null && 玩家.单例.野外地图队伍[i] == 玩家.单例.玩家点击野外恶魔城)
                        {
                            //变为空
                            玩家.单例.野外地图队伍[i] = null;
                        }
                    }

                    出征脚本.回到野外();
                    break;
                case 30://打败恶魔城主
                    玩家.单例.行军层数 = 0;
                    玩家.单例.所在地图 = 1;
                    for (int i = 0; i < 玩家.单例.野外地图队伍.Length; i++)
                    {
                        if (玩家.单例.野外地图队伍[i] != null && 玩家.单例.野外地图队伍[i] == 玩家.单例.玩家点击野外恶魔城)
                        {
                            //变为空
                            玩家.单例.野外地图队伍[i] = null;
                        }
                    }

                    出征脚本.回到野外();
                    break;
                case 50://打败恶魔城主
                    玩家.单例.行军层数 = 0;
                    玩家.单例.所在地图 = 1;
                    for (int i = 0; i < 玩家.单例.野外地图队伍.Length; i++)
                    {
                        if (玩家.单例.野外地图队伍[i] != null && 玩家.单例.野外地图队伍[i] == 玩家.单例.玩家点击野外恶魔城)
                        {
                            //变为空
                            玩家.单例.野外地图队伍[i] = null;
                        }
                    }

                    出征脚本.回到野外();
                    break;
                case 100://打败最终主
                    大结局了();
                    break;
            }
            游戏场景脚本.更新玩家财产(玩家.单例);
        });
    }

    public void 失败弹框()
    {
        失败弹层.SetActive(true);
        // Rescue is offered only with at least 10000 gold; 花一万救治队员 itself does not check the
        // balance again.
        呼救按钮.interactable = 玩家.单例.金币 >= 10000;
    }

    public void 删档()
    {
        失败弹层.SetActive(false);
        战场脚本.gameObject.SetActive(false);
        出征脚本.gameObject.SetActive(false);
        // Hiding the parent of 游戏场景脚本 takes down the whole game view before the start page deletes
        // the save.
        游戏场景脚本.transform.parent.gameObject.SetActive(false);
        首页脚本.删除存档();
    }

    public void 花一万救治队员()
    {
        // Removes floor(队伍人数 × 0.7) random slots, so 7 members give 4 picks. Picks may repeat or
        // land on empty slots, so fewer units can be lost.
        int 死亡数量 = Mathf.FloorToInt(玩家.单例.队伍人数 * 0.7f);
        玩家.单例.金币 -= 10000;
        提示("金币-10000!");
        失败弹层.SetActive(false);
        战场脚本.gameObject.SetActive(false);
        for (int i = 0; i < 死亡数量; i++)
        {
            // Range(0, 50) yields 0 through 49, matching the 50-slot party used elsewhere.
            玩家.单例.队伍[UnityEngine.Random.Range(0, 50)] = null;
        }
        游戏场景脚本.更新玩家财产(玩家.单例);
    }

    public void 提示(string 提示文字)
    {
        // The toast prefab needs a child named Text, and each call adds a new bar under 提示条.
        GameObject 实例 = Instantiate(黑条, 提示条);
        实例.transform.Find("Text").GetComponent<Text>().text = 提示文字;
    }

    public void 大结局了()
    {
        出征脚本.gameObject.SetActive(false);
        游戏场景脚本.transform.parent.gameObject.SetActive(false);
        大结局页面.SetActive(true);
    }

    public void 大结局按钮()
    {
        首页脚本.删除存档();
        大结局页面.SetActive(false);
    }
}
