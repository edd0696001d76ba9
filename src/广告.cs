/*
 * Shows AnyThink rewarded-video ads and grants in-game rewards when one is earned. Start
 * initializes the SDK and preloads each placement. Every click method records the wanted reward in
 * 看广告类型, shows the matching placement and immediately requests the next load. One shared listener,
 * created on the first load and pointing back here, receives the SDK callbacks. Only the reward
 * callback acts, choosing the reward from 看广告类型 as it stands when the reward arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using AnyThinkAds.Api;

public class 广告 : MonoBehaviour
{
    public string appid = "YOUR_APP_ID";
    public string appkey = "YOUR_APP_KEY";
    public string 给金币= "YOUR_PLACEMENT_ID_GOLD";
    public string 招募高级兵种= "YOUR_PLACEMENT_ID_RECRUIT";
    public string 野外打开商店= "YOUR_PLACEMENT_ID_FIELD_SHOP";
    public string 野外回城= "YOUR_PLACEMENT_ID_FIELD_RETURN";
    public string 野外招募高级兵种 = "YOUR_PLACEMENT_ID_FIELD_RECRUIT";
    public ATCallbackListener listen;
    /// <summary>
    /// Set by the click methods and read only in onReward, so the most recent click decides what is
    /// granted.
    /// </summary>
    public int 看广告类型;
    //0为给金币,1为高级兵种,2为野外回城,3为野外打开商店,4为野外高级兵,5为救助大部分队友

    public 游戏场景 游戏场景脚本;
    public 招募兵种 招募脚本;
    public 提示弹框 提示脚本;
    public 市场交易 市场脚本;

    void Start()
    {
        ATSDKAPI.initSDK(appid, appkey);
        LoadVideo(给金币);
        LoadVideo(招募高级兵种);
        LoadVideo(野外打开商店);
        LoadVideo(野外回城);
        LoadVideo(野外招募高级兵种);
    }

    //加载广告
    public void LoadVideo(string id)
    {
        //监听广告事件
        if (listen == null)
        {
            // The listener is created and registered once, on the first load; later loads reuse
            // it.
            listen = new ATCallbackListener();
            ATRewardedVideo.Instance.setListener(listen);
            listen.gg = this;
        }
        // Every load passes an empty local-settings map.
        Dictionary<string, string> localSetting = new Dictionary<string, string>();
        ATRewardedVideo.Instance.loadVideoAd(id, localSetting);
    }

    public void 点击给金币()
    {
        看广告类型 = 0;
        ATRewardedVideo.Instance.showAd(给金币);
        LoadVideo(给金币);
    }

    public void 点击招募高级兵()
    {
        看广告类型 = 1;
        ATRewardedVideo.Instance.showAd(招募高级兵种);
        LoadVideo(招募高级兵种);
    }

    public void 点击野外回城()
    {
        看广告类型 = 2;
        ATRewardedVideo.Instance.showAd(野外回城);
        LoadVideo(野外回城);
    }

    public void 点击野外点开商店()
    {
        看广告类型 = 3;
        ATRewardedVideo.Instance.showAd(野外打开商店);
        LoadVideo(野外打开商店);
    }
    public void 点击野外招募高级兵()
    {
        看广告类型 = 4;
        ATRewardedVideo.Instance.showAd(野外招募高级兵种);
        LoadVideo(野外招募高级兵种);
    }
    /// <summary>
    /// Reuses the gold placement; the reward still differs because 看广告类型 is 5.
    /// </summary>
    public void 点击救助大部分队员()
    {
        看广告类型 = 5;
        ATRewardedVideo.Instance.showAd(给金币);
        LoadVideo(给金币);
    }

    /// <summary>
    /// Forwards SDK events to the owning 广告 through gg; every event other than the reward is left
    /// empty.
    /// </summary>
    public class ATCallbackListener : ATRewardedVideoListener
    {
        public 广告 gg;

        //视频加载成功
        public void onRewardedVideoAdLoaded(string placementId)
        {
        }

        //视频加载失败。
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
        }

        //视频开始播放
        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        //视频播放结束
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        //视频播放失败
        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
        }

        //视频关闭
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
        }

        //视频点击事件
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        //奖励处理
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            if (gg.看广告类型==0)
            {
                单例模式<玩家>.单例.金币 += 10000;
                gg.游戏场景脚本.更新玩家财产(单例模式<玩家>.单例);
                gg.提示脚本.提示("金币+10000");
            }
            else if (gg.看广告类型 == 1)
            {
                gg.招募脚本.点击招募按钮刷新招募队伍池(3);
                gg.提示脚本.提示("一队高级职业出现在您的面前!");
            }
            else if (gg.看广告类型 == 2)
            {
                // Returning to the capital closes the prompt and expedition panels, exchanges
                // demon hearts if any are held, and sets the current map to 0 before refreshing.
                gg.提示脚本.gameObject.SetActive(false);
                gg.提示脚本.出征脚本.gameObject.SetActive(false);
                if(单例模式<玩家>.单例.恶魔之心>0)
                {
                    gg.提示脚本.回王都恶魔之心兑换金币();
                }
                单例模式<玩家>.单例.所在地图 = 0;
                gg.游戏场景脚本.更新玩家财产(单例模式<玩家>.单例);
                gg.提示脚本.提示("您通过不可思议的力量回到了王城!");
            }
            else if (gg.看广告类型 == 3)
            {
                gg.市场脚本.点开市场();
            }
            else if (gg.看广告类型 == 4)
            {
                gg.招募脚本.进入招募页面();
                gg.招募脚本.点击招募按钮刷新招募队伍池(3);
                gg.提示脚本.提示("一队高级职业出现在您的面前!");
            }
            else if (gg.看广告类型 == 5)
            {
                // The count is 30% of team size rounded down, so 17 members gives 5.
                int sl= Mathf.FloorToInt(单例模式<玩家>.单例.队伍人数 * 0.3f);//给30%的队员
                gg.提示脚本.失败弹层.SetActive(false);
                gg.提示脚本.战场脚本.gameObject.SetActive(false);
                for (int i = 0; i < sl; i++)
                {
                    // Each pass nulls a random entry of 队伍 among indices 0–49; picks may repeat or
                    // land on empty entries.
                    单例模式<玩家>.单例.队伍[UnityEngine.Random.Range(0, 50)]=null;
                }
                gg.提示脚本.提示("您的大部分队员被救了回来!");
                gg.游戏场景脚本.更新玩家财产(单例模式<玩家>.单例);
            }
        }
    }
}
