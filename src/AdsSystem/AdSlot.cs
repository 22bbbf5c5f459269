using System;

namespace AdsSystem
{
    /// <summary>
    /// What the network slots share: one load at a time, only the latest caller's callbacks, a logged
    /// line per event. A closing after the reward event goes to the watched callback, any other to
    /// the closed one.
    /// </summary>
    public abstract class AdSlot
    {
        readonly AD_SOURCE _source;
        readonly AD_TYPE _type;

        Action<bool> OnLoaded;
        Action OnShown;
        Action OnClosed;
        Action OnWatched;
        bool _rewarded;

        string _id;

        protected AdSlot(AD_SOURCE source, AD_TYPE type)
        {
            _source = source;
            _type = type;
        }

        public bool IsLoaded { get; protected set; }
        public bool Disabled { get; set; }
        public bool InRequesting { get; private set; }

        /// <summary>Starts the SDK's load of the ad with this id.</summary>
        protected abstract void Load(string id);

        /// <summary>Shows the loaded ad through the SDK.</summary>
        protected abstract void Present();

        public void Request(string id, Action<bool> loadedCallback, Action shownCallback, Action closedCallback, Action watchedCallback)
        {
            if (Disabled)
            {
                Logger.LogEvent(_source, _type, AD_EVENT.DISABLE);
                if (loadedCallback != null)
                    loadedCallback(false);
                return;
            }

            OnLoaded = loadedCallback;
            OnShown = shownCallback;
            OnClosed = closedCallback;
            OnWatched = watchedCallback;
            if (IsLoaded)
            {
                if (loadedCallback != null)
                    loadedCallback(true);
            }
            else if (!InRequesting)
            {
                InRequesting = true;
                _id = id;
                Logger.LogEvent(_source, _type, AD_EVENT.REQUEST, _id);
                Load(id);
            }
        }

        /// <summary>
        /// Interstitials and rewarded ads are used up by a show, so Present clears IsLoaded before
        /// the SDK shows them.
        /// </summary>
        public void Show()
        {
            if (IsLoaded)
                Present();
        }

        public void CancelRequest()
        {
            OnLoaded = null;
            OnShown = null;
            OnClosed = null;
            OnWatched = null;
        }

        protected void HandleLoaded()
        {
            InRequesting = false;
            IsLoaded = true;
            Logger.LogEvent(_source, _type, AD_EVENT.LOADED, _id);
            if (OnLoaded != null)
                OnLoaded(true);
        }

        protected void HandleFailed(string message)
        {
            InRequesting = false;
            IsLoaded = false;
            Logger.LogEvent(_source, _type, AD_EVENT.FAILED, message, _id);
            if (OnLoaded != null)
                OnLoaded(false);
        }

        protected void HandleOpened()
        {
            Logger.LogEvent(_source, _type, AD_EVENT.SHOW, _id);
            if (OnShown != null)
                OnShown();
        }

        protected void HandleRewarded()
        {
            _rewarded = true;
            Logger.LogEvent(_source, _type, AD_EVENT.REWARDED, _id);
        }

        protected void HandleClosed()
        {
            Logger.LogEvent(_source, _type, AD_EVENT.HIDE, _id);
            var callback = _rewarded ? OnWatched : OnClosed;
            _rewarded = false;
            if (callback != null)
                callback();
        }
    }
}
