// Stand-in for the Google Mobile Ads Unity plug-in (ad service, not rebuilt): a full-screen
// interstitial. Show raises the opening event, then the closed event.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            request.Send(this, adUnitId, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds: InterstitialAd (" + adUnitId + ") shown, then closed");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("GoogleMobileAds: InterstitialAd (" + adUnitId + ") destroyed");
        }

        public override string ToString() => "InterstitialAd";
    }
}
