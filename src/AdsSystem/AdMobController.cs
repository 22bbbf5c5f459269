/*
 * Builds the AdMob banner, interstitial and reward wrappers and pushes the per-format disabled
 * flags from AdIds into them. Init must assign the wrappers before Ids is set, because the Ids
 * setter writes to all three. When the controller itself is disabled, Init installs the do-nothing
 * variants instead and never initialises the SDK or sets Ids.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace AdsSystem
{
    public class AdMobController : IAdController
    {
        public ProviderType ProviderType
        {
            get
            {
                return ProviderType.AdMob;
            }
        }

        public IAdBunner Banner
        {
            get;
            private set;
        }

        public IAdInterstitial Interstitial
        {
            get;
            private set;
        }

        public IAdReward Reward
        {
            get;
            private set;
        }

        private AdIds _ids;
        public AdIds Ids
        {
            get
            {
                return _ids;
            }
            // Requires Banner, Reward and Interstitial to be assigned already; Init sets them just
            // before assigning Ids.
            set
            {
                _ids = value;
                Banner.Disabled = _ids.BannerDisabled;
                Reward.Disabled = _ids.RewardDisabled;
                Interstitial.Disabled = _ids.InterstitialDisabled;
            }
        }

        public bool Disabled
        {
            get; set;
        }


        public void Init(AdIds ids)
        {
            if (Disabled)
            {
                Banner = new AdDisableBanner();
                Interstitial = new AdDisableInterstitial();
                Reward = new AdDisableReward();
                return;
            }
            Debug.Log("Init AdMob Ads");

            // The SDK is initialised with the app id before any wrapper exists, so every later
            // request runs against an initialised SDK.
            MobileAds.Initialize(ids.App);

            Banner = new AdMobBanner();
            Interstitial = new AdMobInterstitial();
            Reward = new AdMobReward();
            Ids = ids;
        }

        public void DisableBannerAd()
        {
            // Callbacks are cleared and a loaded view is destroyed before the slot is replaced, so
            // a pending load does not notify anyone afterwards and no banner stays on screen.
            Banner.CancelRequest();
            Banner.Dispose();
            Banner = new AdDisableBanner();
        }

        /// <summary>
        /// Unlike the banner path, this clears only the callbacks before replacing the slot; the
        /// old wrapper is not disposed.
        /// </summary>
        public void DisableInterstitialAd()
        {
            Interstitial.CancelRequest();
            Interstitial = new AdDisableInterstitial();
        }
    }
}
