/*
 * Wraps one AdMob interstitial as an AdSlot. Load replaces any earlier interstitial with a new
 * one, routes its SDK events into AdSlot's handlers and starts loading. Present shows it once it
 * has loaded.
 */
using System;
using GoogleMobileAds.Api;

namespace AdsSystem
{
    public class AdMobInterstitial : AdSlot, IAdInterstitial
    {
        InterstitialAd interstitial;

        public AdMobInterstitial() : base(AD_SOURCE.ADMOB, AD_TYPE.INTERSTITIAL)
        {
        }

        public void Request(string id, Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null)
        {
            // A null watched callback is passed, and no reward event is wired, so a closing always
            // reaches the hidden callback.
            Request(id, loadedCallback, shownCalback, hidedCalback, null);
        }

        protected override void Load(string id)
        {
            // Only one interstitial object exists at a time, as with AdMobBanner's view.
            if (interstitial != null)
                interstitial.Destroy();
            interstitial = new InterstitialAd(id);
            // The SDK events map onto the base's handlers, so AdSlot keeps the loading flags and
            // picks which callback runs.
            interstitial.OnAdLoaded += (sender, args) => HandleLoaded();
            interstitial.OnAdFailedToLoad += (sender, args) => HandleFailed(args.Message);
            interstitial.OnAdOpening += (sender, args) => HandleOpened();
            interstitial.OnAdClosed += (sender, args) => HandleClosed();
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        protected override void Present()
        {
            IsLoaded = false;
            interstitial.Show();
        }
    }
}
