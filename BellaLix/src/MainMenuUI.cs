/*
 * Drives the in-game main menu: it enables the credits and sandbox buttons according to the
 * current screen, and routes button actions to other managers. Button states are set once in
 * AwakeBehavior and refreshed on every ScreenManager change until OnDestroy unsubscribes.
 */
using UnityEngine;
using UserInterface_Old;
using BellaLix;

namespace BellaLix {
	public class MainMenuUI : Behavior {
		[SerializeField][NotNull] protected UIButton _creditsButton;
		[SerializeField][NotNull] protected UIButton _sandboxButton;
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			
			ScreenManager.instance.OnScreenChanged += OnScreenChanged;
			
			UpdateCreditsButton();
			UpdateSandboxButton();
		}
		
		protected override void OnDestroy () {
			base.OnDestroy();
			
			ScreenManager.instance.OnScreenChanged -= OnScreenChanged;
		}
		
		protected void UpdateCreditsButton () {
			// Credits can be opened only from the Map and Path screens.
			_creditsButton.interactable = (
				ScreenManager.instance.current == ScreenManager.Screen.Map ||
				ScreenManager.instance.current == ScreenManager.Screen.Path
			);
		}
		
		protected void UpdateSandboxButton () {
			// Sandbox is enabled only on the Level screen.
			_sandboxButton.interactable = (ScreenManager.instance.current == ScreenManager.Screen.Level);
		}
		
		protected void OnScreenChanged (ScreenManager.Screen current, ScreenManager.Screen previous) {
			UpdateSandboxButton();
			UpdateCreditsButton();
		}
		
		public void GoHome () {
			// The level is closed and the screen changed inside the promise callback, once the
			// loading screen has been shown. CloseUI below runs as soon as the callback is
			// attached and does not wait for that promise.
			LoadingManager.instance.Show(0f)
			.Then(() => {
				LevelManager.instance.CloseCurrentLevel();
				ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Home);
				
				LoadingManager.instance.Hide();
			});
			
			UIManager.instance.CloseUI();
		}
		
		public void ShowSandbox () {
			SandboxManager.instance.ShowMenu();
		}
		
		public void ShowPath () {
			// The menu window is closed first and the path view shown afterwards; ShowCredits
			// follows the same order.
			UIManager.instance.CloseUI();
			
			OdysseyPathManager.instance.Show();
		}
		
		public void ShowCredits () {
			UIManager.instance.CloseUI();
			
			UserInterface.UIBlock.SpawnAndShow<UserInterface.UIBlock>(
				"Credits/CreditsUI", UserInterface.UIBlock.State.On, true, false
			);
		}
		
		public void ShowSettings () {
			SettingsManager.instance.ShowUI();
		}
		
		public void ShowFeedback () {
			FeedbackManager.instance.SendFeedback();
		}
	}
}
