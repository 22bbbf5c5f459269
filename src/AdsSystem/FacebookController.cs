/*
 * Supplies Facebook's banner, interstitial and reward slots to the ad system. Init must follow any
 * setting of Disabled. With Disabled set, it builds three placeholder slots and returns without
 * storing ids. Otherwise it builds three working slots and then assigns Ids, whose setter copies
 * each slot's disabled flag from the ids. DisableBannerAd and DisableInterstitialAd cancel the
 * live slot's request and swap in a placeholder; only the banner is also disposed.
 */
using UnityEngine;

namespace AdsSystem
{
    /// <summary>
    /// Facebook Audience Network provider, like AdMobController: one banner, interstitial and reward
    /// slot, with placeholders in disabled slots.
    /// </summary>
    public class FacebookController : IAdController
    {
        public ProviderType ProviderType
        {
            get { return ProviderType.Facebook; }
        }

        public IAdBunner Banner { get; private set; }
        public IAdInterstitial Interstitial { get; private set; }
        public IAdReward Reward { get; private set; }

        private AdIds _ids;
        public AdIds Ids
        {
            get { return _ids; }
            // Writes into all three slots, so the slots must exist first; Init builds them before
            // assigning Ids.
            set
            {
                _ids = value;
                Banner.Disabled = _ids.BannerDisabled;
                Reward.Disabled = _ids.RewardDisabled;
                Interstitial.Disabled = _ids.InterstitialDisabled;
            }
        }

        public bool Disabled { get; set; }

        public void Init(AdIds ids)
        {
            if (Disabled)
            {
                Banner = new AdDisableBanner(AD_SOURCE.FACEBOOK);
                Interstitial = new AdDisableInterstitial(AD_SOURCE.FACEBOOK);
                Reward = new AdDisableReward(AD_SOURCE.FACEBOOK);
                return;
            }
            Debug.Log("Init Facebook Ads");

            Banner = new FacebookBanner();
            Interstitial = new FacebookInterstitial();
            Reward = new FacebookReward();
            Ids = ids;
        }

        public void DisableBannerAd()
        {
            Banner.CancelRequest();
            Banner.Dispose();
            Banner = new AdDisableBanner(AD_SOURCE.FACEBOOK);
        }

        public void DisableInterstitialAd()
        {
            Interstitial.CancelRequest();
            Interstitial = new AdDisableInterstitial(AD_SOURCE.FACEBOOK);
        }
    }
}
