/*
 * Each request tries the controllers of a sequence in order. It asks each network's slot through a
 * request delegate and moves to the next index when a load fails, so the caller's loaded callback
 * gets one answer: true from the first slot that loads, or false once the networks run out. The
 * controller that loaded is remembered, and Show and the Current properties look up that
 * controller's slot again on every read. The banner, interstitial and reward requesters differ
 * only in which slot and id they pick and in the arguments their delegates pass on.
 */
using System;

namespace AdsSystem
{
    /// <summary>
    /// Tries the networks in sequence order until one slot loads. Slots and ids are read from the
    /// controllers at request and show time, because DisableAds swaps slots later.
    /// </summary>
    public abstract class DefauldRequester<T> where T : class, IAdSlot
    {
        /// <summary>
        /// An empty array rather than null, so a request made before SetSequences answers false at
        /// once instead of throwing.
        /// </summary>
        protected IAdController[] Sequence = new IAdController[0];

        readonly Func<IAdController, T> Slot;
        readonly Func<IAdController, string> Id;
        /// <summary>
        /// Set only when a load succeeds and never cleared here, so a later request that fails
        /// leaves the earlier network as Current.
        /// </summary>
        IAdController _loadedFrom;

        protected DefauldRequester(Func<IAdController, T> slot, Func<IAdController, string> id)
        {
            Slot = slot;
            Id = id;
        }

        public void SetSequences(IAdController[] controllers)
        {
            Sequence = controllers;
        }

        protected T Current
        {
            // Null until some request has loaded, which makes Show do nothing until then.
            get { return _loadedFrom == null ? null : Slot(_loadedFrom); }
        }

        public void Show()
        {
            if (Current != null)
                Current.Show();
        }

        /// <summary>
        /// Asks the slot of networks[index] through request (slot, id, loaded callback); on false
        /// the next network is asked, and loadedCallback gets the one answer.
        /// </summary>
        protected void RequestFrom(IAdController[] networks, int index, Action<T, string, Action<bool>> request, Action<bool> loadedCallback)
        {
            // With two networks, a failure at index 0 asks index 1, and a failure there calls
            // index 2, which equals Length and reports false exactly once.
            if (index >= networks.Length)
            {
                if (loadedCallback != null)
                    loadedCallback(false);
                return;
            }

            var controller = networks[index];
            // The callback runs whenever the slot answers, and each failed network adds one nested
            // RequestFrom call.
            request(Slot(controller), Id(controller), (loaded) =>
            {
                if (!loaded)
                {
                    RequestFrom(networks, index + 1, request, loadedCallback);
                    return;
                }
                _loadedFrom = controller;
                if (loadedCallback != null)
                    loadedCallback(true);
            });
        }
    }

    public class DefauldBannerRequester : DefauldRequester<IAdBunner>, IBannerRequester
    {
        /// <summary>
        /// These defaults hold until the first Request stores its own size and position, which
        /// UpdateBanner then reuses.
        /// </summary>
        BannerSize _size = BannerSize.SMART_BANNER;
        BannerPosition _position = BannerPosition.BOTTOM;

        public DefauldBannerRequester() : base((controller) => controller.Banner, (controller) => controller.Ids.Banner)
        {
        }

        public void Request(BannerSize size, BannerPosition position, Action<bool> loadedCallback, Action shownCalback, Action hidedCalback)
        {
            _size = size;
            _position = position;
            RequestFrom(Sequence, 0, (slot, id, loaded) => slot.Request(id, size, position, loaded, shownCalback, hidedCalback), loadedCallback);
        }

        /// <summary>
        /// Requests the provider's banner at the last size and position and shows it once loaded.
        /// Nothing happens when the provider is not in the sequence.
        /// </summary>
        public void UpdateBanner(ProviderType provider)
        {
            // FindAll keeps the sequence order. An empty result makes RequestFrom answer false, so
            // Show is not reached.
            var networks = Array.FindAll(Sequence, (controller) => controller.ProviderType == provider);
            // This request passes no shown or hidden callbacks. A load here also moves
            // _loadedFrom, so later Show calls go to this provider's banner.
            RequestFrom(networks, 0, (slot, id, loaded) => slot.Request(id, _size, _position, loaded), (loaded) =>
            {
                if (loaded)
                    Show();
            });
        }
    }

    public class DefauldInterstitialRequester : DefauldRequester<IAdInterstitial>, IInterstitialRequester
    {
        public IAdInterstitial CurrentInterstitial
        {
            get { return Current; }
        }

        public DefauldInterstitialRequester() : base((controller) => controller.Interstitial, (controller) => controller.Ids.Interstitial)
        {
        }

        public void Request(Action<bool> loadedCallback, Action shownCalback, Action hidedCalback)
        {
            RequestFrom(Sequence, 0, (slot, id, loaded) => slot.Request(id, loaded, shownCalback, hidedCalback), loadedCallback);
        }
    }

    public class DefauldRewardRequester : DefauldRequester<IAdReward>, IRewardRequester
    {
        public IAdReward CurrentReward
        {
            get { return Current; }
        }

        public DefauldRewardRequester() : base((controller) => controller.Reward, (controller) => controller.Ids.Reward)
        {
        }

        public void Request(Action<bool> loadedCallback, Action shownCallback, Action closedCallback, Action watchedCallback)
        {
            RequestFrom(Sequence, 0, (slot, id, loaded) => slot.Request(id, loaded, shownCallback, closedCallback, watchedCallback), loadedCallback);
        }
    }
}
