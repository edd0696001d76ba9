/*
 * Drives the recruitment screen. It mirrors 玩家.单例.队伍 as a row of slot objects, lists the two
 * pending pools 待招募队伍 and 待招募队伍2 as buttons, and lets the player buy a unit into the first empty
 * slot. 点击招募按钮刷新招募队伍池 charges gold by tier and redraws both pools through 普通招募. That method picks
 * a level by cumulative probability, then a random template from the matching 数据.单例 list. Each
 * purchase edits the player data, rebuilds the pool buttons and refreshes the shared resource
 * display through 游戏场景脚本.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class 招募兵种 : MonoBehaviour
{
    public 游戏场景 游戏场景脚本;
    public 提示弹框 提示框;

    public Transform 玩家队伍容器;

    public Transform 招募队伍容器;

    public Transform 招募队伍容器2;

    public GameObject 队伍位置;

    public GameObject 队伍兵种;

    public GameObject 待招募兵种;

    public int 状态;

    public void 回首都页面()
    {
        gameObject.SetActive(false);
        // Leaving refreshes the resource display, since purchases here changed 金币.
        游戏场景脚本.更新玩家财产(玩家.单例);
    }

    public void 进入招募页面()
    {
        gameObject.SetActive(true);
        // The player slots are built first because the recruit buttons find free places by
        // inspecting those slot objects.
        初始化玩家队伍();
        初始化可招募队伍();
    }

    private void 初始化可招募队伍()
    {
        // Counts are read before the loops. Unity's Destroy takes effect at the end of the frame,
        // so GetChild(i) still sees every old child while the loop runs.
        int childCount = 招募队伍容器.childCount;
        int childCount2 = 招募队伍容器2.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(招募队伍容器.GetChild(i).gameObject);
        }

        for (int i = 0; i < childCount2; i++)
        {
            Destroy(招募队伍容器2.GetChild(i).gameObject);
        }

        int len = 玩家.单例.待招募队伍.Count;
        int len2 = 玩家.单例.待招募队伍2.Count;
        //先判断目前开放了多少种兵种 然后在生成对应的 按钮和功能
        for (int i = 0; i < len; i++)
        {
            小兵 唤醒兵 = 玩家.单例.待招募队伍[i];//解决闭包问题
            GameObject 实例 = Instantiate(待招募兵种, 招募队伍容器);
            实例.transform.Find("兵种名称").GetComponent<Text>().text = 玩家.单例.待招募队伍[i].名称;
            实例.transform.Find("兵种价格").GetComponent<Text>().text = 玩家.单例.待招募队伍[i].价格.ToString();
            实例.transform.Find("招募按钮/按钮").GetComponent<Button>().onClick.AddListener(() =>
            {
                // Gold is checked before the search, and nothing is charged if all 50 slots are
                // occupied.
                if (玩家.单例.金币 >= 唤醒兵.价格)
                {
                    bool flag = true;//是否找到队伍位置数量
                    for (int j = 0; j < 50; j++)
                    {
                        // A slot is free when its slot object has no child unit object. flag
                        // limits the purchase to the first such slot, even though the loop
                        // continues through all 50.
                        if (玩家队伍容器.GetChild(j).childCount == 0 && flag)
                        {
                            flag = false;
                            // The party gets a new 小兵 constructed from the template, and the
                            // template is removed from the pool list.
                            玩家.单例.队伍[j] = new 小兵(唤醒兵);
                            GameObject 实例2 =
                                Instantiate(队伍兵种, 玩家队伍容器.GetChild(j));
                            实例2.GetComponent<Text>().text = 唤醒兵.名称;
                            玩家.单例.待招募队伍.Remove(唤醒兵);
                            玩家.单例.金币 -= 唤醒兵.价格;
                            // Rebuilding the pool list also destroys the button that was just
                            // clicked, so a bought entry is gone from the list after this frame.
                            初始化可招募队伍();
                            游戏场景脚本.更新玩家财产(玩家.单例);
                        }
                    }
                }
            });
        }

        for (int i = 0; i < len2; i++)
        {
            // Same flow as the first pool, operating on 待招募队伍2 and 招募队伍容器2.
            小兵 唤醒兵 = 玩家.单例.待招募队伍2[i];
            GameObject 实例 = Instantiate(待招募兵种, 招募队伍容器2);
            实例.transform.Find("兵种名称").GetComponent<Text>().text = 玩家.单例.待招募队伍2[i].名称;
            实例.transform.Find("兵种价格").GetComponent<Text>().text = 玩家.单例.待招募队伍2[i].价格.ToString();
            实例.transform.Find("招募按钮/按钮").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (玩家.单例.金币 >= 唤醒兵.价格)
                {
                    bool flag = true;//是否找到队伍位置数量
                    for (int j = 0; j < 50; j++)
                    {
                        if (玩家队伍容器.GetChild(j).childCount == 0 && flag)
                        {
                            flag = false;
                            玩家.单例.队伍[j] = new 小兵(唤醒兵);
                            GameObject 实例2 =
                                Instantiate(队伍兵种, 玩家队伍容器.GetChild(j));
                            实例2.GetComponent<Text>().text = 唤醒兵.名称;
                            玩家.单例.待招募队伍2.Remove(唤醒兵);
                            玩家.单例.金币 -= 唤醒兵.价格;
                            
                            初始化可招募队伍();
                            游戏场景脚本.更新玩家财产(玩家.单例);
                        }
                    }
                }
            });
        }
    }

    private void 初始化玩家队伍()
    {
        int childCount = 玩家队伍容器.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(玩家队伍容器.GetChild(i).gameObject);
        }

        foreach (小兵 tmp in 玩家.单例.队伍)
        {
            // Every 队伍 entry gets a slot object, null or not, so slot j lines up with 队伍[j]. Only
            // non-null entries get a child, and that child is what the recruit buttons test for.
            GameObject 队伍格子 = Instantiate(队伍位置, 玩家队伍容器);
            if (tmp != null)
            {
                GameObject 实例 = Instantiate(队伍兵种, 队伍格子.transform);
                实例.GetComponent<Text>().text = tmp.名称;
            }
        }
    }

    public void 点击招募按钮刷新招募队伍池(int t)
    {
        // Each tier pairs probabilities with unit levels in the same order. The first two tiers
        // cover levels 1-4 and 2-5, and the last two add a 1% chance at the top level.
        float[] 第一梯队概率数组 = new[] { 0.5f, 0.30f, 0.15f, 0.05f };
        int[] 第一梯队数组 = new[] { 1, 2, 3, 4 };

        float[] 第二梯队概率数组 = new[] { 0.5f, 0.30f, 0.15f, 0.05f };
        int[] 第二梯队数组 = new[] { 2, 3, 4, 5 };

        float[] 第三梯队概率数组 = new[] { 0.5f, 0.30f, 0.15f, 0.04f, 0.01f };
        int[] 第三梯队数组 = new[] { 3, 4, 5, 6, 7 };

        float[] 第四梯队概率数组 = new[] { 0.5f, 0.30f, 0.15f, 0.04f, 0.01f };
        int[] 第四梯队数组 = new[] { 4, 5, 6, 7, 8 };

        状态 = 0;

        // Both pools are replaced before the gold check, so a refresh that cannot be paid leaves
        // both pools empty.
        玩家.单例.待招募队伍 = new List<小兵>();

        玩家.单例.待招募队伍2 = new List<小兵>();

        // t selects the tier: 0 costs 10 gold, 1 costs 100 and 2 costs 1000, while any other value
        // draws from the fourth tier without a charge.
        if (t == 0)
        {
            if (玩家.单例.金币 >= 10)
            {
                玩家.单例.金币 -= 10;
                提示框.提示("金币-10!");
                // Ten draws alternate between the pools, even draws to 待招募队伍 and odd draws to
                // 待招募队伍2, giving five each.
                for (int i = 0; i < 10; i++)
                {
                    if (i % 2 == 0)
                    {
                        普通招募(第一梯队概率数组, 第一梯队数组, 玩家.单例.待招募队伍);
                    }
                    else
                    {
                        普通招募(第一梯队概率数组, 第一梯队数组, 玩家.单例.待招募队伍2);
                    }
                }
            }
        }
        else if (t == 1)
        {
            if (玩家.单例.金币 >= 100)
            {
                玩家.单例.金币 -= 100;
                提示框.提示("金币-100!");
                for (int i = 0; i < 10; i++)
                {
                    if (i % 2 == 0)
                    {
                        普通招募(第二梯队概率数组, 第二梯队数组, 玩家.单例.待招募队伍);
                    }
                    else
                    {
                        普通招募(第二梯队概率数组, 第二梯队数组, 玩家.单例.待招募队伍2);
                    }
                }
            }
            else
            {
                提示框.提示("您的金币不够!");
            }
        }
        else if (t == 2)
        {
            if (玩家.单例.金币 >= 1000)
            {
                玩家.单例.金币 -= 1000;
                提示框.提示("金币-1000!");
                for (int i = 0; i < 10; i++)
                {
                    if (i % 2 == 0)
                    {
                        普通招募(第三梯队概率数组, 第三梯队数组, 玩家.单例.待招募队伍);
                    }
                    else
                    {
                        普通招募(第三梯队概率数组, 第三梯队数组, 玩家.单例.待招募队伍2);
                    }
                }
            }
            else
            {
                提示框.提示("您的金币不够!");
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    普通招募(第四梯队概率数组, 第四梯队数组, 玩家.单例.待招募队伍);
                }
                else
                {
                    普通招募(第四梯队概率数组, 第四梯队数组, 玩家.单例.待招募队伍2);
                }
            }
        }

        // Both views and the resource display are rebuilt after every call, paid or not.
        初始化可招募队伍();
        初始化玩家队伍();
        游戏场景脚本.更新玩家财产(玩家.单例);
    }

    public void 普通招募(float[] 概率数组, int[] 等级数组, List<小兵> list)
    {
        //生成小兵队伍
        float p = UnityEngine.Random.Range(0f, 1f);
        // p is drawn once and compared against a running sum. With the first tier and p = 0.6, y
        // reaches 0.5 (no) and then 0.8 (yes), so index 1 chooses level 2.
        float y = 0f;
        int len = 概率数组.Length;
        for (int i = 0; i < len; i++)
        {
            y += 概率数组[i];
            if (p < y)
            {
                // Levels map to 数据.单例.王国单位1 through 王国单位8; a level outside 1-8 adds nothing.
                switch (等级数组[i])
                {
                    case 1:
                        // The int Range excludes its maximum, which gives a valid index into the
                        // chosen list.
                        list.Add(数据.单例.王国单位1[UnityEngine.Random.Range(0, 数据.单例.王国单位1.Count)]);
                        break;
                    case 2:
                        list.Add(数据.单例.王国单位2[UnityEngine.Random.Range(0, 数据.单例.王国单位2.Count)]);
                        break;
                    case 3:
                        list.Add(数据.单例.王国单位3[UnityEngine.Random.Range(0, 数据.单例.王国单位3.Count)]);
                        break;
                    case 4:
                        list.Add(数据.单例.王国单位4[UnityEngine.Random.Range(0, 数据.单例.王国单位4.Count)]);
                        break;
                    case 5:
                        list.Add(数据.单例.王国单位5[UnityEngine.Random.Range(0, 数据.单例.王国单位5.Count)]);
                        break;
                    case 6:
                        list.Add(数据.单例.王国单位6[UnityEngine.Random.Range(0, 数据.单例.王国单位6.Count)]);
                        break;
                    case 7:
                        list.Add(数据.单例.王国单位7[UnityEngine.Random.Range(0, 数据.单例.王国单位7.Count)]);
                        break;
                    case 8:
                        list.Add(数据.单例.王国单位8[UnityEngine.Random.Range(0, 数据.单例.王国单位8.Count)]);
                        break;
                }

                // Stops at the first bracket containing p, so at most one unit is added per call.
                break;
            }
        }
    }
}
