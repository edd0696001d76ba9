/*
 * 开始游戏 hides the home page, shows the parent of 王城 and fills 王城's texts; 删除存档 swaps in a fresh 玩家
 * and shows the page again.
 */
using UnityEngine;

public class 首页 : MonoBehaviour
{
    public 游戏场景 游戏场景脚本;

    public void 开始游戏()
    {
        gameObject.SetActive(false);
        游戏场景脚本.transform.parent.gameObject.SetActive(true);
        游戏场景脚本.更新玩家财产(玩家.单例);
    }

    //新游戏,回到首页
    public void 删除存档()
    {
        玩家.单例 = new 玩家();
        gameObject.SetActive(true);
    }
}
