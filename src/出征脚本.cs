/*
 * Shows the enemy teams of the current map as buttons and leads the march through a demon castle
 * one floor at a time. 回到野外 rebuilds the buttons from 玩家.单例; each button records its team and
 * opens 提示框 with kind 1 or 2. 刷新场景 fills 恶魔城队伍 for the current 行军层数, and 判断是否可以进军 moves on a floor
 * once every team in it is null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class 出征脚本 : MonoBehaviour
{
    public 提示弹框 提示框;
    public Transform 队伍容器;
    public GameObject 队伍按钮;
    public int 恶魔城层数 = 3;//最后一层是城主

    //野外显示野外地图队伍,恶魔城里显示恶魔城队伍
    public void 回到野外()
    {
        gameObject.SetActive(true);
        int childCount = 队伍容器.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(队伍容器.GetChild(i).gameObject);
        }

        foreach (地图队伍 dd in 玩家.单例.所在地图 == 2 ? 玩家.单例.恶魔城队伍 : 玩家.单例.野外地图队伍)
        {
            if (dd == null)
            {
                continue;
            }
            GameObject 实例 = Instantiate(队伍按钮, 队伍容器);
            实例.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}({1}人)", dd.名称, dd.队伍.Count(x => x != null));
            实例.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The button marches in only on the field map and only for 势力 10 to 99, which are
                // the castle lords; 魔王 at 100 and all other teams are attacked directly.
                if (玩家.单例.所在地图 == 1 && dd.势力 >= 10 && dd.势力 < 100)
                {
                    玩家.单例.玩家点击野外恶魔城 = dd;
                    提示框.打开弹框(dd, 2, "进军" + dd.名称 + "?", "进军");
                }
                else
                {
                    玩家.单例.玩家点击野外队伍 = dd;
                    提示框.打开弹框(dd, 1, "攻击" + dd.名称 + "?", "战斗");
                }
            });
        }
    }

    //每层两队恶魔守卫,城越强层越深守卫越多;最后一层站着城主的队伍
    public void 刷新场景()
    {
        地图队伍 城 = 玩家.单例.玩家点击野外恶魔城;
        玩家.单例.恶魔城队伍 = new 地图队伍[玩家.单例.野外地图队伍.Length];
        if (玩家.单例.行军层数 < 恶魔城层数)
        {
            for (int i = 0; i < 2; i++)
            {
                // Each team gets 势力/10 guards plus the floor number: 血月恶魔城 at 30 on floor 1 gets
                // 3+1 = 4, each a copy of a random demon.
                小兵[] 守卫 = new 小兵[城.势力 / 10 + 玩家.单例.行军层数];
                for (int j = 0; j < 守卫.Length; j++)
                {
                    守卫[j] = 数据.单例.恶魔单位[Random.Range(0, 数据.单例.恶魔单位.Count)];
                }
                玩家.单例.恶魔城队伍[i] = new 地图队伍(城.名称 + "第" + 玩家.单例.行军层数 + "层守卫", 2, 守卫);
            }
        }
        else
        {
            玩家.单例.恶魔城队伍[0] = 城;
        }
        回到野外();
    }

    //恶魔城这一层打完了就进军下一层
    public void 判断是否可以进军()
    {
        if (玩家.单例.所在地图 == 2 && 玩家.单例.恶魔城队伍.All(x => x == null))
        {
            玩家.单例.行军层数++;
            刷新场景();
        }
    }

    //野外回王城,恶魔城里回到野外
    public void 点击回城()
    {
        if (玩家.单例.所在地图 == 1)
        {
            提示框.打开弹框(null, 3, "回城需要粮食" + 玩家.单例.队伍人数 * 2 * 玩家.单例.外出天数, "回城");
        }
        else
        {
            提示框.打开弹框(null, 4, "");
        }
    }
}
