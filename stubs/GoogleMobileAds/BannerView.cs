// Stand-in for the Google Mobile Ads Unity plug-in (ad service, not rebuilt): a banner view. Show
// raises only the opening event.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        // Raised by the service after a clicked banner's page is left; nobody clicks here.
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            request.Send(this, adUnitId, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds: " + this + " (" + adUnitId + ") shown at " + position);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("GoogleMobileAds: " + this + " (" + adUnitId + ") destroyed");
        }

        public override string ToString() => "BannerView " + size;
    }
}
