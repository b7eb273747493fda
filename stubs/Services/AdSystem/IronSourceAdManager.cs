// Stands in for the IronSource ad network's SDK: no ad inventory, so no rewarded video can be shown.
using System;
using UnityEngine;

namespace AdSystem
{
    /// <summary>
    /// An ad network as the game drives it.
    /// </summary>
    public interface IAdManager
    {
        event Action OnRewardedVideoOpened;
        event Action OnRewardedVideoClosed;
        event Action<Exception> OnRewardedVideoShowFailed;
        event Action<bool> OnRewardedVideoAvailabilityChanged;

        void Initialize(string appKey);
        void ShowRewardedVideo();
        void UpdateConsent(bool trackingConsented);
        void OnApplicationPaused(bool isPaused);
    }

    /// <summary>
    /// The ad network with no inventory: a rewarded video is never available and showing one fails.
    /// </summary>
    public class IronSourceAdManager : Singleton<IronSourceAdManager>, IAdManager
    {
        public event Action OnRewardedVideoOpened;
        public event Action OnRewardedVideoClosed;
        public event Action<Exception> OnRewardedVideoShowFailed;
        public event Action<bool> OnRewardedVideoAvailabilityChanged;

        public void Initialize(string appKey)
        {
            Debug.Log("[IronSource] Initialized with app key " + appKey);
        }

        public void ShowRewardedVideo()
        {
            OnRewardedVideoShowFailed?.Invoke(new Exception("No rewarded video available"));
        }

        public void UpdateConsent(bool trackingConsented)
        {
        }

        public void OnApplicationPaused(bool isPaused)
        {
        }

        // The network reports availability once it has started.
        protected override void Start()
        {
            base.Start();
            OnRewardedVideoAvailabilityChanged?.Invoke(false);
        }
    }
}
