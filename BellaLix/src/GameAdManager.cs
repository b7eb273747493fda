/*
 * Wraps an ad mediation backend behind IAdManager and republishes its rewarded-video callbacks as
 * this singleton's own events. AwakeBehavior calls Initialize, which picks the IronSource backend,
 * wires its four callbacks to the Trigger methods, and applies the current tracking consent and
 * every later change to it. While a rewarded video is open, Unity's global audio listener is
 * paused, and it resumes when the video closes. Pause and resume of the app are forwarded to the
 * backend once it exists.
 */
using UnityEngine;
using AdSystem;
using PrivacySystem;
using System;

namespace BellaLix {
	public class GameAdManager : Singleton<GameAdManager> {
		protected static string _ironsourceAndroidAppKey = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
		protected static string _ironsourceIOSAppKey = "YOUR_IRONSOURCE_IOS_APP_KEY";
		
		public delegate void RewardedVideoAvailabilityChanged (bool isAvailable);
		public delegate void RewardedVideoClosed ();
		public delegate void RewardedVideoOpened ();
		public delegate void RewardedVideoShowFailed (Exception error);
		
		public event RewardedVideoOpened OnRewardedVideoOpened;
		public event RewardedVideoClosed OnRewardedVideoClosed;
		public event RewardedVideoShowFailed OnRewardedVideoShowFailed;
		public event RewardedVideoAvailabilityChanged OnRewardedVideoAvailabilityChanged;
		
		protected IAdManager _adManager;
		
		public void Initialize () {
			// This has to run first, because the subscriptions below need _adManager to be set.
			SelectAdMediationNetwork();
			
			_adManager.OnRewardedVideoOpened		+= TriggerRewardedVideoOpened;
			_adManager.OnRewardedVideoClosed		+= TriggerRewardedVideoClosed;
			_adManager.OnRewardedVideoShowFailed	+= TriggerRewardedVideoShowFailed;
			_adManager.OnRewardedVideoAvailabilityChanged	+= TriggerRewardedVideoAvailabilityChanged;
			
			PrivacyManager.instance.OnConsentChanged += OnConsentChanged;
			// Subscribing only catches later changes, so the current consent value is applied once
			// right away.
			OnConsentChanged(PrivacyManager.instance.trackingConsented);
		}
		
		public void ShowRewardedVideo () {
			this.Log("[GameAdManager] Showing a rewarded video");
			_adManager.ShowRewardedVideo();
		}
		
		protected void SelectAdMediationNetwork () {
			// This is the only place that assigns _adManager. The backend is initialized with the
			// _ironsourceAndroidAppKey string.
			_adManager = IronSourceAdManager.instance;
			
			_adManager.Initialize(_ironsourceAndroidAppKey);
		}
		
		protected void TriggerRewardedVideoOpened () {
			this.Log("[GameAdManager] Rewarded video opened");
			
			PauseAudio();
			
			// A C# event with no subscribers is null, so each Trigger method checks it before
			// raising it.
			if(OnRewardedVideoOpened != null) {
				OnRewardedVideoOpened();
			}
		}
		
		protected void TriggerRewardedVideoClosed () {
			this.Log("[GameAdManager] Rewarded video closed");
			
			UnpauseAudio();
			
			if(OnRewardedVideoClosed != null) {
				OnRewardedVideoClosed();
			}
		}
		
		protected void TriggerRewardedVideoShowFailed (Exception error) {
			this.Log("[GameAdManager] Rewarded video failed: ", error.ToString());
			
			if(OnRewardedVideoShowFailed != null) {
				OnRewardedVideoShowFailed(error);
			}
		}
		
		protected void TriggerRewardedVideoAvailabilityChanged (bool isAvailable) {
			this.MessageFormat("[GameAdManager] Rewarded video availability changed: {0}", isAvailable);
			
			if(OnRewardedVideoAvailabilityChanged != null) {
				OnRewardedVideoAvailabilityChanged(isAvailable);
			}
		}
		
		protected void OnConsentChanged (bool trackingConsented) {
			this.Log("[GameAdManager] Set Tracking Consent: ", trackingConsented);
			
			// Guards against calls that arrive before Initialize has selected a backend.
			if(_adManager == null) {
				return;
			}
			
			_adManager.UpdateConsent(trackingConsented);
		}
		
		protected void PauseAudio () {
			// AudioListener.pause mutes all game audio while the ad is showing.
			AudioListener.pause = true;
		}
		
		protected void UnpauseAudio () {
			AudioListener.pause = false;
		}
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			
			Initialize();
		}
		
		/// <summary>
		/// Forwards the app's pause state to the backend; before Initialize has run there is
		/// nothing to forward it to.
		/// </summary>
		public void OnApplicationPause (bool isPaused) {
			if(_adManager == null) {
				return;
			}
			
			_adManager.OnApplicationPaused(isPaused);
		}
	}
}
