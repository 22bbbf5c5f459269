/*
 * Acts as the central entry point for ads, kept as a cross-scene singleton. It picks a provider
 * order from native configuration and routes requests and shows through three requesters, one each
 * for banner, interstitial and rewarded. Init runs once: it creates and initialises the AdMob and
 * Facebook controllers, resolves a RANDOM order into a fixed one using a choice stored in
 * PlayerPrefs, and hands the ordered controllers to the requesters. It then applies a stored
 * ads-off state and requests the first ads. The public Request and Show methods only forward to
 * the requesters, so Init must run first.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using AdsSystem;

namespace AdsSystem
{
    public class Ads : CrossSceneSingelton<Ads>
    {
        static bool reInited = true;
        /// <summary>
        /// Provider passed to the banner requester's UpdateBanner after an interstitial is shown;
        /// nothing in this class changes it.
        /// </summary>
        static ProviderType _updateBannerProvider = ProviderType.Facebook;

        /// <summary>
        /// Default order used until Init reads the native request type and overwrites it.
        /// </summary>
        public static AdsRequestType RequestType = AdsRequestType.FACEBOOK_ADMOB;

        /// <summary>
        /// Static, so the run-once guard in Init holds across instances.
        /// </summary>
        static bool inited = false;

        IAdController _adMob;
        IAdController _facebook;

        IBannerRequester _bannerRequester;
        IInterstitialRequester _interstitialRequester;
        IRewardRequester _rewardRequester;

        public static ProviderType RandomProvider
        {
            get
            {
                // The first read draws a 50/50 choice and stores it under "MainAd", so every later
                // read, even after a restart, returns the same provider; any stored value other
                // than the AdMob name reads as Facebook.
                if (!PlayerPrefs.HasKey("MainAd"))
                {
                    var rand = Random.Range(0f, 100f);
                    if (rand < 50)
                        PlayerPrefs.SetString("MainAd", ProviderType.AdMob.ToString());
                    else
                        PlayerPrefs.SetString("MainAd", ProviderType.Facebook.ToString());
                }
                var mainProviderName = PlayerPrefs.GetString("MainAd");
                if (mainProviderName.Equals(ProviderType.AdMob.ToString()))
                    return ProviderType.AdMob;
                else
                    return ProviderType.Facebook;
            }
        }

        public static ProviderType Cohort
        {
            get
            {
                return GalrotorNative.Cohort;
            }
        }

        public bool IsInterstitialLoaded
        {
            get
            {
                if (_interstitialRequester.CurrentInterstitial != null)
                    return _interstitialRequester.CurrentInterstitial.IsLoaded;
                return false;
            }
        }

        public bool IsRewardLoaded
        {
            get
            {
                if (_rewardRequester.CurrentReward != null)
                    return _rewardRequester.CurrentReward.IsLoaded;
                return false;
            }
        }

        public bool HasInternet
        {
            get
            {
                return GalrotorNative.HasInternet;
            }
        }

        public bool AdsDisabled
        {
            get
            {
                // Only the presence of the key counts, so the setter storing 0 and DisableAds
                // storing 1 both mean disabled.
                return PlayerPrefs.HasKey("AdsDisabled");
            }
            set
            {
                if (value)
                    PlayerPrefs.SetInt("AdsDisabled", 0);
                else
                    PlayerPrefs.DeleteKey("AdsDisabled");
            }
        }

        /// <summary>
        /// Requests ads again only after an earlier call found no internet. With reInited starting
        /// true, calls while the internet stays on request nothing.
        /// </summary>
        public void ReInit()
        {
            // Also requires inited, so a connectivity check made before Init requests nothing.
            if (HasInternet && !reInited && inited)
            {
                reInited = true;
                RequestInterstitial();
                RequestBanner(BannerSize.SMART_BANNER, BannerPosition.BOTTOM, (res) => { ShowBanner(); });
            }
            else if (!HasInternet)
                reInited = false;
        }

        public void Init()
        {

            if (inited)
                return;

            GalrotorNative.Init();

            RequestType = GalrotorNative.GetAdRequestType();
            Debug.Log("Ad Request type: " + RequestType.ToString());

            _adMob = new AdMobController();
            _facebook = new FacebookController();

            _bannerRequester = new DefauldBannerRequester();
            _interstitialRequester = new DefauldInterstitialRequester();
            _rewardRequester = new DefauldRewardRequester();

            // Controllers are initialised here, before any of the requests below reach them.
            _adMob.Init(AdsConfig.AdMobMain);
            _facebook.Init(AdsConfig.FacebookMain);

            // Example: RANDOM with a stored AdMob choice becomes ADMOB_FACEBOOK, which gives the
            // order AdMob then Facebook for all three formats.
            if (RequestType == AdsRequestType.RANDOM)
            {
                if (RandomProvider == ProviderType.AdMob)
                    RequestType = AdsRequestType.ADMOB_FACEBOOK;
                else
                    RequestType = AdsRequestType.FACEBOOK_ADMOB;
                Debug.Log("Ad random provider: " + RandomProvider.ToString());
            }

            if (RequestType == AdsRequestType.ADMOB_FACEBOOK)
            {
                // The array order is the provider order handed to each requester.
                _bannerRequester.SetSequences(new[] { _adMob, _facebook });
                _interstitialRequester.SetSequences(new[] { _adMob, _facebook });
                _rewardRequester.SetSequences(new[] { _adMob, _facebook });
            }
            else if (RequestType == AdsRequestType.FACEBOOK_ADMOB)
            {
                _bannerRequester.SetSequences(new[] { _facebook, _adMob });
                _interstitialRequester.SetSequences(new[] { _facebook, _adMob });
                _rewardRequester.SetSequences(new[] { _facebook, _adMob });
            }
            else if (RequestType == AdsRequestType.ADMOB)
            {
                _bannerRequester.SetSequences(new[] { _adMob });
                _interstitialRequester.SetSequences(new[] { _adMob });
                _rewardRequester.SetSequences(new[] { _adMob });
            }
            else if (RequestType == AdsRequestType.FACEBOOK)
            {
                _bannerRequester.SetSequences(new[] { _facebook });
                _interstitialRequester.SetSequences(new[] { _facebook });
                _rewardRequester.SetSequences(new[] { _facebook });
            }

            // Applied before the first requests below, so those requests are made after the banner
            // and interstitial slots on both controllers have been replaced; DisableAds leaves
            // rewarded ads untouched.
            if (AdsDisabled)
                DisableAds();

            // The banner is shown as soon as its load callback fires, whether the result is true
            // or false.
            RequestBanner(BannerSize.SMART_BANNER, BannerPosition.BOTTOM, (res) => { ShowBanner(); });
            RequestRewarded();
            RequestInterstitial();

            inited = true;
        }

        public void ShowBanner()
        {
            _bannerRequester.Show();
        }

        public void RequestBanner(BannerSize size = BannerSize.SMART_BANNER, BannerPosition position = BannerPosition.BOTTOM, System.Action<bool> loadedCallback = null, System.Action shownCalback = null, System.Action hidedCalback = null)
        {
            _bannerRequester.Request(size, position, loadedCallback, shownCalback, hidedCalback);
        }


        public void ShowRewarded()
        {
            _rewardRequester.Show();
        }

        public void RequestRewarded(System.Action<bool> loadedCallback = null, System.Action shownCallback = null, System.Action closedCallback = null, System.Action watchedCallback = null)
        {
            _rewardRequester.Request(loadedCallback, shownCallback, closedCallback, watchedCallback);
        }

        public void ShowInterstitial()
        {

            _interstitialRequester.Show();
            // When an interstitial is loaded, the banner requester is also told to update to the
            // fixed provider.
            if (IsInterstitialLoaded)
            {
                _bannerRequester.UpdateBanner(_updateBannerProvider);
            }
        }

        public void RequestInterstitial(System.Action<bool> loadedCallback = null, System.Action shownCalback = null, System.Action hidedCalback = null)
        {
            _interstitialRequester.Request(loadedCallback, shownCalback, hidedCalback);
        }

        /// <summary>
        /// Stores the off state so that later Init calls disable ads again, then replaces the
        /// banner and interstitial slots on both controllers.
        /// </summary>
        public void DisableAds()
        {
            PlayerPrefs.SetInt("AdsDisabled", 1);
            _adMob.DisableInterstitialAd();
            _adMob.DisableBannerAd();
            _facebook.DisableBannerAd();
            _facebook.DisableInterstitialAd();
        }
    }
}
