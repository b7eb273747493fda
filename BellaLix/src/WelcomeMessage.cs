using BellaLix;

namespace BellaLix {
	///<summary>
	///Contains the UI for the welcome message.
	///</summary>
	public class WelcomeMessage:Behavior {
		/// <summary>
		/// Handler for the start button. TutorialManager ends the welcome step.
		/// </summary>
		public void OnStartButtonClicked() {
			// start the game
			Singleton<TutorialManager>.instance.FinishWelcomeMessage();
		}
	}
}
