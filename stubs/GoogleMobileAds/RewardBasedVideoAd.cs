// Stand-in for the Google Mobile Ads Unity plug-in (ad service, not rebuilt): the one rewarded video
// object. Show raises opening, the reward, then closed; or opening and closed only when the host
// has set ClosesEarly (the player closed the video before its end).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        /// <summary>Host side: the next shown videos are closed before the reward.</summary>
        public static bool ClosesEarly;

        string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            request.Send(this, adUnitId, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds: RewardBasedVideoAd (" + adUnitId + ") shown, " + (ClosesEarly ? "closed early" : "watched to the end"));
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            if (!ClosesEarly)
                OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString() => "RewardBasedVideoAd";
    }
}
