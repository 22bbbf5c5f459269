/*
 * Defines the ad system's contracts. Each provider's IAdController owns one slot of each kind and
 * can swap its banner or interstitial for a disabled one. Every slot shares the IAdSlot state,
 * Show and CancelRequest. The three requester interfaces receive the controllers to draw from
 * through SetSequences, ahead of their own Request and Show.
 */
using System;

namespace AdsSystem
{
    public interface IAdController
    {
        ProviderType ProviderType { get; }
        IAdBunner Banner { get; }
        IAdInterstitial Interstitial { get; }
        IAdReward Reward { get; }
        /// <summary>
        /// Read-only in the contract; FacebookController adds a public setter that copies the
        /// disabled flags into its slots.
        /// </summary>
        AdIds Ids { get; }

        void Init(AdIds ids);
        void DisableBannerAd();
        void DisableInterstitialAd();
    }

    /// <summary>
    /// What banner, interstitial and reward slots have in common.
    /// </summary>
    public interface IAdSlot
    {
        bool IsLoaded { get; }
        bool Disabled { get; set; }
        bool InRequesting { get; }

        void Show();
        void CancelRequest();
    }

    public interface IAdBunner : IAdSlot
    {
        /// <summary>Destroys a loaded banner view, so it no longer shows.</summary>
        void Dispose();

        void Request(string id, BannerSize size = BannerSize.SMART_BANNER, BannerPosition position = BannerPosition.BOTTOM,
            Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null);
    }

    public interface IAdInterstitial : IAdSlot
    {
        void Request(string id, Action<bool> loadedCallback = null, Action shownCalback = null, Action hidedCalback = null);
    }

    public interface IAdReward : IAdSlot
    {
        /// <summary>
        /// Unlike the banner and interstitial Request, no callback here has a default, so callers
        /// pass all five, the last for a watched video.
        /// </summary>
        void Request(string id, Action<bool> loadedCallback, Action shownCallback, Action closedCallback, Action watchedCallback);
    }

    public interface IBannerRequester
    {
        void SetSequences(IAdController[] controllers);
        void Request(BannerSize size, BannerPosition position, Action<bool> loadedCallback, Action shownCalback, Action hidedCalback);
        void Show();
        void UpdateBanner(ProviderType provider);
    }

    public interface IInterstitialRequester
    {
        IAdInterstitial CurrentInterstitial { get; }

        void SetSequences(IAdController[] controllers);
        void Request(Action<bool> loadedCallback, Action shownCalback, Action hidedCalback);
        void Show();
    }

    public interface IRewardRequester
    {
        IAdReward CurrentReward { get; }

        void SetSequences(IAdController[] controllers);
        void Request(Action<bool> loadedCallback, Action shownCallback, Action closedCallback, Action watchedCallback);
        void Show();
    }
}
