/*
 * Shows an Audience Network banner through AdSlot, mapping the shared banner sizes and positions
 * onto the network's. Request stores the size and position before the base Request, because Load
 * reads them when it builds a fresh view. Present shows each loaded view once, and Dispose drops a
 * loaded view.
 */
using System;
using AudienceNetwork;

namespace AdsSystem
{
    /// <summary>
    /// One Audience Network banner view. Like AdMobBanner it stays loaded when shown and is shown
    /// once per load.
    /// </summary>
    public class FacebookBanner : AdSlot, IAdBunner
    {
        AdView adView;
        BannerSize _size;
        BannerPosition _position;
        /// <summary>
        /// The edge picked during Load, and used by Present.
        /// </summary>
        AdPosition _shownAt;
        /// <summary>
        /// Reset by every Load, so a new view can be shown once.
        /// </summary>
        bool _isShown;

        public FacebookBanner() : base(AD_SOURCE.FACEBOOK, AD_TYPE.BANNER)
        {
        }

        public void Request(string id, BannerSize size = BannerSize.SMART_BANNER, BannerPosition position = BannerPosition.BOTTOM,
            Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null)
        {
            // These are stored first, because the base Request may call Load at once.
            _size = size;
            _position = position;
            Request(id, loadedCallback, shownCalback, hidedCalback, null);
        }

        protected override void Load(string id)
        {
            _isShown = false;
            // Any earlier view is disposed before a new one is built.
            if (adView != null)
                adView.Dispose();
            // The network has no smart banner; it and the 320x50 size take the 50 high strip.
            var adSize = AdSize.BANNER_HEIGHT_50;
            // BANNER_728X90 maps to the 90 high strip and BANNER_300X250 to the 250 high
            // rectangle; every other size stays on the 50 high strip.
            if (_size == BannerSize.BANNER_728X90)
                adSize = AdSize.BANNER_HEIGHT_90;
            else if (_size == BannerSize.BANNER_300X250)
                adSize = AdSize.RECTANGLE_HEIGHT_250;
            // The three top positions map to TOP, and the three bottom positions map to BOTTOM;
            // left and right are dropped.
            _shownAt = _position == BannerPosition.TOP || _position == BannerPosition.TOP_LEFT || _position == BannerPosition.TOP_RIGHT
                ? AdPosition.TOP : AdPosition.BOTTOM;

            adView = new AdView(id, adSize);
            adView.AdViewDidLoad = HandleLoaded;
            adView.AdViewDidFailWithError = HandleFailed;
            // The impression callback counts as the opening, so the shown callback runs when the
            // network logs an impression.
            adView.AdViewWillLogImpression = HandleOpened;
            adView.LoadAd();
        }

        public void Dispose()
        {
            // A view that is still loading is left in place, and IsLoaded stays as it is.
            if (adView != null && IsLoaded)
            {
                adView.Dispose();
                adView = null;
                IsLoaded = false;
            }
        }

        protected override void Present()
        {
            // Later calls for the same load do nothing, and IsLoaded stays true.
            if (!_isShown)
            {
                _isShown = true;
                adView.Show(_shownAt);
            }
        }
    }
}
