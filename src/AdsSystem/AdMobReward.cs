/*
 * Drives the AdMob plug-in's shared rewarded video object through AdSlot. Its reward event marks
 * the slot as rewarded, so the next closing goes to the watched callback rather than the closed
 * one.
 */
using GoogleMobileAds.Api;

namespace AdsSystem
{
    /// <summary>
    /// The plug-in has one rewarded video object, so its events are subscribed once here.
    /// </summary>
    public class AdMobReward : AdSlot, IAdReward
    {
        /// <summary>
        /// Every instance holds the same shared object, and each constructor adds its own handlers
        /// to it.
        /// </summary>
        readonly RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        public AdMobReward() : base(AD_SOURCE.ADMOB, AD_TYPE.REWARD)
        {
            rewardBasedVideo.OnAdLoaded += (sender, args) => HandleLoaded();
            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => HandleFailed(args.Message);
            rewardBasedVideo.OnAdOpening += (sender, args) => HandleOpened();
            rewardBasedVideo.OnAdRewarded += (sender, args) => HandleRewarded();
            rewardBasedVideo.OnAdClosed += (sender, args) => HandleClosed();
        }

        protected override void Load(string id)
        {
            // The unit id goes with the load call here, not with the object.
            rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), id);
        }

        protected override void Present()
        {
            IsLoaded = false;
            rewardBasedVideo.Show();
        }
    }
}
