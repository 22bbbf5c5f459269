/*
 * Wraps one Google Mobile Ads BannerView behind the IAdBunner contract, tracking load, request and
 * show state in flags and forwarding SDK events to caller callbacks. Request replaces the stored
 * callbacks each time. It then either starts a new load, destroying any previous view, or answers
 * true at once when a banner is already loaded. The SDK handlers later clear InRequesting, set
 * IsLoaded and invoke the stored callbacks. Show acts only once a banner is loaded, and Dispose
 * tears the view down and resets the flags so the next Request loads afresh.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace AdsSystem
{
    [Serializable]
    public class AdMobBanner : IAdBunner
    {
        BannerView bannerView;

        /// <summary>
        /// Holds the callbacks of the latest Request only, since Request clears them before
        /// subscribing; they fire from the SDK event handlers below.
        /// </summary>
        System.Action<bool> OnLoaded;
        System.Action OnShown;
        System.Action OnHided;

        /// <summary>
        /// Unit id of the current request, kept for the log entries written by the load handlers.
        /// </summary>
        string _id;

        public bool IsLoaded
        {
            get;
            private set;
        }
        public bool IsShown
        {
            get;
            private set;
        }
        /// <summary>
        /// Set from the controller's AdIds; while true, Request logs and reports failure without
        /// touching the SDK.
        /// </summary>
        public bool Disabled
        {
            get;
            set;
        }
        public bool InRequesting
        {
            get;
            private set;
        }

        public void Request(string id, BannerSize size = BannerSize.SMART_BANNER,
            BannerPosition position = BannerPosition.BOTTOM, Action<bool> loadedCallback = null, Action shownCalback = null,
            Action hidedCalback = null)
        {
            // A disabled banner answers false at once, so the caller still gets a load result.
            if (Disabled)
            {
                Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.DISABLE);
                if (loadedCallback != null)
                    loadedCallback(false);
                return;
            }

            // Clearing before subscribing means a second Request made during loading swaps in its
            // own callbacks; the first caller's callbacks are dropped, not also called.
            Unsubscribe();
            Subscribe(loadedCallback, shownCalback, hidedCalback);
            // Three cases: not loaded and idle starts a load; loaded reports true at once; still
            // requesting only records the new callbacks, which the pending load will call.
            if (!IsLoaded && !InRequesting)
            {
                InRequesting = true;
                IsShown = false;
                _id = id;
                Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.REQUEST, _id);
                if (bannerView != null)
                {
                    // Destroying the old view before creating a new one keeps a single native
                    // banner for this wrapper.
                    bannerView.Destroy();
                }
                if (Application.platform == RuntimePlatform.Android)
                {
                    bannerView = new BannerView(id, GetBannerSize(size), GetBannerPosition(position));
                }
                else
                {
                    bannerView = new BannerView(id, GetBannerSize(size), GetBannerPosition(position));
                }

                // Handlers are attached before LoadAd, so the load outcome reaches HandleAdLoaded
                // or HandleAdFailedToLoad.
                bannerView.OnAdLoaded += HandleAdLoaded;
                bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
                bannerView.OnAdOpening += HandleAdOpened;
                bannerView.OnAdClosed += HandleAdClosed;

                bannerView.LoadAd(new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build());
            }
            else if (IsLoaded)
            {
                if (loadedCallback != null)
                    loadedCallback(true);
            }


        }

        /// <summary>
        /// Does nothing until loaded. IsShown then stays true, so repeated calls do not reach the
        /// SDK again until Dispose resets it.
        /// </summary>
        public void Show()
        {
            if (IsLoaded && !IsShown)
            {
                IsShown = true;
                bannerView.Show();
            }
        }

        /// <summary>
        /// Acts only on a loaded banner; afterwards IsLoaded is false, so the next Request starts a
        /// fresh load.
        /// </summary>
        public void Dispose()
        {
            if (bannerView != null && IsLoaded)
            {
                bannerView.Destroy();
                bannerView = null;
                IsShown = false;
                IsLoaded = false;
            }
        }

        /// <summary>
        /// Only drops the callbacks; a running SDK load carries on and still updates the flags when
        /// it finishes.
        /// </summary>
        public void CancelRequest()
        {
            Unsubscribe();
        }

        void Subscribe(Action<bool> loadedCalback, Action shownCalback, Action hidedCalback)
        {
            OnLoaded += loadedCalback;
            OnShown += shownCalback;
            OnHided += hidedCalback;
        }

        void Unsubscribe()
        {
            OnLoaded = null;
            OnHided = null;
            OnShown = null;
        }

        /// <summary>
        /// Corner positions collapse to their edge: TOP_LEFT and TOP_RIGHT become Top, BOTTOM_LEFT
        /// and BOTTOM_RIGHT become Bottom, and any other value falls back to Bottom.
        /// </summary>
        private AdPosition GetBannerPosition(BannerPosition position)
        {
            AdPosition bannerPosition = AdPosition.Bottom;
            switch (position)
            {
                case BannerPosition.TOP:
                    bannerPosition = AdPosition.Top;
                    break;
                case BannerPosition.BOTTOM:
                    bannerPosition = AdPosition.Bottom;
                    break;
                case BannerPosition.TOP_LEFT:
                    bannerPosition = AdPosition.Top;
                    break;
                case BannerPosition.TOP_RIGHT:
                    bannerPosition = AdPosition.Top;
                    break;
                case BannerPosition.BOTTOM_LEFT:
                    bannerPosition = AdPosition.Bottom;
                    break;
                case BannerPosition.BOTTOM_RIGHT:
                    bannerPosition = AdPosition.Bottom;
                    break;
                default:
                    break;
            }
            return bannerPosition;
        }

        /// <summary>
        /// Fixed sizes map to their AdMob equivalents, for example BANNER_320X50 to AdSize.Banner;
        /// any size not listed becomes SmartBanner.
        /// </summary>
        private AdSize GetBannerSize(BannerSize size)
        {
            if (size == BannerSize.BANNER_728X90)
                return AdSize.Leaderboard;
            if (size == BannerSize.BANNER_300X250)
                return AdSize.MediumRectangle;
            if (size == BannerSize.BANNER_320X50)
                return AdSize.Banner;
            if (size == BannerSize.SMART_BANNER)
                return AdSize.SmartBanner;
            else
                return AdSize.SmartBanner;
        }

        private void HandleAdLoaded(object sender, EventArgs args)
        {
            InRequesting = false;
            IsLoaded = true;
            Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.LOADED, _id);
            if (OnLoaded != null)
                OnLoaded(true);
        }

        /// <summary>
        /// Failure clears both flags so a later Request may try again, and the stored loaded
        /// callback receives false.
        /// </summary>
        private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            IsLoaded = false;
            InRequesting = false;
            Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.FAILED, args.Message, _id);
            if (OnLoaded != null)
                OnLoaded(false);
        }

        private void HandleAdOpened(object sender, EventArgs args)
        {
            if (OnShown != null)
                OnShown();
            Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.SHOW);
        }

        private void HandleAdClosed(object sender, EventArgs args)
        {
            if (OnHided != null)
                OnHided();
            Logger.LogEvent(AD_SOURCE.ADMOB, AD_TYPE.BANNER, AD_EVENT.HIDE);
        }
    }
}
