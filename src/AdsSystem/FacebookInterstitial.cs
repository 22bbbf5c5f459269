/*
 * Wraps one Audience Network interstitial in the AdSlot flow. The base class decides when Load and
 * Present run. This class builds the plug-in object and routes its load, failure, impression and
 * close events to AdSlot's handlers.
 */
using System;
using AudienceNetwork;

namespace AdsSystem
{
    public class FacebookInterstitial : AdSlot, IAdInterstitial
    {
        InterstitialAd interstitialAd;

        public FacebookInterstitial() : base(AD_SOURCE.FACEBOOK, AD_TYPE.INTERSTITIAL)
        {
        }

        public void Request(string id, Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null)
        {
            Request(id, loadedCallback, shownCalback, hidedCalback, null);
        }

        protected override void Load(string id)
        {
            if (interstitialAd != null)
                interstitialAd.Dispose();
            interstitialAd = new InterstitialAd(id);
            interstitialAd.InterstitialAdDidLoad = HandleLoaded;
            interstitialAd.InterstitialAdDidFailWithError = HandleFailed;
            interstitialAd.InterstitialAdWillLogImpression = HandleOpened;
            interstitialAd.InterstitialAdDidClose = HandleClosed;
            interstitialAd.LoadAd();
        }

        protected override void Present()
        {
            // Cleared before Show, so the slot already reads as not loaded while Show raises its
            // events.
            IsLoaded = false;
            interstitialAd.Show();
        }
    }
}
