// Stand-in for the Facebook Audience Network Unity plug-in (ad service, not rebuilt): banner view,
// interstitial and rewarded video. A load with an empty placement id fails with a message, any
// other id loads at once. Show raises the impression, then the closing (the rewarded video: the
// completion before the closing, unless the host has set ClosesEarly); a banner shows only.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    public enum AdPosition
    {
        TOP,
        BOTTOM
    }

    static class Placement
    {
        /// <summary>
        /// Calls back before LoadAd returns, whereas the plug-in loads asynchronously and raises
        /// its events later.
        /// </summary>
        internal static void Load(string ad, string placementId, Action loaded, Action<string> failed)
        {
            var what = "AudienceNetwork: " + ad + " (" + placementId + ")";
            Debug.Log(what + " LoadAd");
            if (string.IsNullOrEmpty(placementId))
            {
                Debug.Log(what + " failed to load: No placement id");
                failed?.Invoke("No placement id");
                return;
            }
            Debug.Log(what + " loaded");
            loaded?.Invoke();
        }

        internal static void Log(string ad, string placementId, string what)
        {
            Debug.Log("AudienceNetwork: " + ad + " (" + placementId + ") " + what);
        }
    }

    public class AdView
    {
        readonly string placementId;
        readonly AdSize size;

        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewWillLogImpression;

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
            this.size = size;
        }

        public void LoadAd()
        {
            Placement.Load("AdView " + size, placementId, AdViewDidLoad, AdViewDidFailWithError);
        }

        public bool Show(AdPosition position)
        {
            Placement.Log("AdView " + size, placementId, "shown at " + position);
            AdViewWillLogImpression?.Invoke();
            return true;
        }

        /// <summary>
        /// Only logs, as do the other two Dispose methods here; in the plug-in, Dispose releases
        /// the native ad.
        /// </summary>
        public void Dispose()
        {
            Placement.Log("AdView " + size, placementId, "disposed");
        }
    }

    public class InterstitialAd
    {
        readonly string placementId;

        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            Placement.Load("InterstitialAd", placementId, InterstitialAdDidLoad, InterstitialAdDidFailWithError);
        }

        public bool Show()
        {
            Placement.Log("InterstitialAd", placementId, "shown, then closed");
            InterstitialAdWillLogImpression?.Invoke();
            InterstitialAdDidClose?.Invoke();
            return true;
        }

        public void Dispose()
        {
            Placement.Log("InterstitialAd", placementId, "disposed");
        }
    }

    public class RewardedVideoAd
    {
        /// <summary>Host side: the next shown videos are closed before their end.</summary>
        public static bool ClosesEarly;

        readonly string placementId;

        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action RewardedVideoAdWillLogImpression;
        public Action RewardedVideoAdComplete;
        public Action RewardedVideoAdDidClose;

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            Placement.Load("RewardedVideoAd", placementId, RewardedVideoAdDidLoad, RewardedVideoAdDidFailWithError);
        }

        public bool Show()
        {
            Placement.Log("RewardedVideoAd", placementId, ClosesEarly ? "shown, closed early" : "shown, watched to the end");
            RewardedVideoAdWillLogImpression?.Invoke();
            if (!ClosesEarly)
                RewardedVideoAdComplete?.Invoke();
            RewardedVideoAdDidClose?.Invoke();
            return true;
        }

        public void Dispose()
        {
            Placement.Log("RewardedVideoAd", placementId, "disposed");
        }
    }
}
