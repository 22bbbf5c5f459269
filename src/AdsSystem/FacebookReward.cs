/*
 * Wraps one Audience Network rewarded video in the AdSlot flow, like FacebookInterstitial, with
 * the plug-in's completion event also routed to HandleRewarded.
 */
using AudienceNetwork;

namespace AdsSystem
{
    public class FacebookReward : AdSlot, IAdReward
    {
        RewardedVideoAd rewardedVideoAd;

        public FacebookReward() : base(AD_SOURCE.FACEBOOK, AD_TYPE.REWARD)
        {
        }

        protected override void Load(string id)
        {
            // Each Load disposes the previous video object before creating one for the given id,
            // so only one is held at a time.
            if (rewardedVideoAd != null)
                rewardedVideoAd.Dispose();
            rewardedVideoAd = new RewardedVideoAd(id);
            rewardedVideoAd.RewardedVideoAdDidLoad = HandleLoaded;
            rewardedVideoAd.RewardedVideoAdDidFailWithError = HandleFailed;
            rewardedVideoAd.RewardedVideoAdWillLogImpression = HandleOpened;
            rewardedVideoAd.RewardedVideoAdComplete = HandleRewarded;
            rewardedVideoAd.RewardedVideoAdDidClose = HandleClosed;
            rewardedVideoAd.LoadAd();
        }

        protected override void Present()
        {
            IsLoaded = false;
            rewardedVideoAd.Show();
        }
    }
}
