/*
 * Stands in for a disabled ad slot of each kind: banner, interstitial and rewarded. The shared
 * base always reports that nothing is loaded or being requested, does nothing on show, cancel or
 * dispose, and answers every Request through Refuse. Refuse logs a DISABLE event with the source
 * and type given at construction, then calls the loaded callback with false when one is given.
 */
using System;

namespace AdsSystem
{
    /// <summary>
    /// Placeholder for a disabled slot: it never loads, and a request answers false.
    /// </summary>
    public abstract class AdDisable
    {
        readonly AD_SOURCE _source;
        readonly AD_TYPE _type;

        /// <summary>
        /// The source and type given here are recorded only so that Refuse can log the right pair.
        /// </summary>
        protected AdDisable(AD_SOURCE source, AD_TYPE type)
        {
            _source = source;
            _type = type;
        }

        public bool IsLoaded { get { return false; } }
        public bool InRequesting { get { return false; } }
        public bool Disabled { get; set; }

        public void Show() { }

        public void CancelRequest() { }

        public void Dispose() { }

        protected void Refuse(Action<bool> loadedCallback)
        {
            Logger.LogEvent(_source, _type, AD_EVENT.DISABLE);
            // A null callback is skipped, but the event is still logged.
            if (loadedCallback != null)
                loadedCallback(false);
        }
    }

    public class AdDisableBanner : AdDisable, IAdBunner
    {
        /// <summary>
        /// The source defaults to ADMOB, and only changes which source the DISABLE event names.
        /// </summary>
        public AdDisableBanner(AD_SOURCE source = AD_SOURCE.ADMOB) : base(source, AD_TYPE.BANNER)
        {
        }

        public void Request(string id, BannerSize size = BannerSize.SMART_BANNER, BannerPosition position = BannerPosition.BOTTOM,
            Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null)
        {
            // The id, size, position and shown or hidden callbacks are ignored; only the loaded
            // callback is answered.
            Refuse(loadedCallback);
        }
    }

    public class AdDisableInterstitial : AdDisable, IAdInterstitial
    {
        public AdDisableInterstitial(AD_SOURCE source = AD_SOURCE.ADMOB) : base(source, AD_TYPE.INTERSTITIAL)
        {
        }

        public void Request(string id, Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null)
        {
            Refuse(loadedCallback);
        }
    }

    public class AdDisableReward : AdDisable, IAdReward
    {
        public AdDisableReward(AD_SOURCE source = AD_SOURCE.ADMOB) : base(source, AD_TYPE.REWARD)
        {
        }

        public void Request(string id, Action<bool> loadedCallback, Action shownCallback, Action closedCallback, Action watchedCallback)
        {
            Refuse(loadedCallback);
        }
    }
}
