// Stand-in for the rewarded-video ad SDK (AnyThinkAds.Api): no network; a loaded ad plays through at once.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public class ATCallbackInfo
    {
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public static class ATSDKAPI
    {
        internal static bool ready;

        public static void initSDK(string appId, string appKey) => ready = true;
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        readonly HashSet<string> loaded = new HashSet<string>();
        ATRewardedVideoListener listener;

        public void setListener(ATRewardedVideoListener listener) => this.listener = listener;

        public void loadVideoAd(string placementId, Dictionary<string, string> settings)
        {
            if (!ATSDKAPI.ready)
            {
                listener?.onRewardedVideoAdLoadFail(placementId, "-1", "SDK not initialised");
                return;
            }
            loaded.Add(placementId);
            listener?.onRewardedVideoAdLoaded(placementId);
        }

        // Plays a loaded placement through and uses it up.
        public void showAd(string placementId)
        {
            if (!loaded.Remove(placementId))
            {
                listener?.onRewardedVideoAdPlayFail(placementId, "-1", "ad not loaded");
                return;
            }
            ATCallbackInfo info = new ATCallbackInfo();
            listener?.onRewardedVideoAdPlayStart(placementId, info);
            listener?.onRewardedVideoAdPlayEnd(placementId, info);
            listener?.onReward(placementId, info);
            // Here every callback fires within showAd, with the reward always given. The real SDK
            // reports these later through the listener.
            listener?.onRewardedVideoAdPlayClosed(placementId, true, info);
        }
    }
}
