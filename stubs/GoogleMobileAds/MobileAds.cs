// Stand-in for the Google Mobile Ads Unity plug-in (ad service, not rebuilt): the SDK start, the ad
// request and the shared types. The request answers as the service would: an empty ad unit id
// fails with a message, any other id loads at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only logs here; in the plug-in this call starts the SDK.
        /// </summary>
        public static void Initialize(string appId)
        {
            Debug.Log("GoogleMobileAds: MobileAds.Initialize(" + appId + ")");
        }
    }

    public class AdRequest
    {
        readonly List<string> testDevices;

        AdRequest(List<string> testDevices)
        {
            this.testDevices = testDevices;
        }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }

        /// <summary>
        /// Calls back before LoadAd returns, unlike the service, which answers later; the test
        /// devices are only logged.
        /// </summary>
        internal void Send(object ad, string adUnitId, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            var what = "GoogleMobileAds: " + ad + " (" + adUnitId + ")";
            Debug.Log(what + " LoadAd, test devices [" + string.Join(", ", testDevices) + "]");
            if (string.IsNullOrEmpty(adUnitId))
            {
                Debug.Log(what + " failed to load: No ad unit id");
                failed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                return;
            }
            Debug.Log(what + " loaded");
            loaded?.Invoke(ad, EventArgs.Empty);
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("320x50");
        public static readonly AdSize MediumRectangle = new AdSize("300x250");
        public static readonly AdSize Leaderboard = new AdSize("728x90");
        public static readonly AdSize SmartBanner = new AdSize("smart");

        readonly string name;

        AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
