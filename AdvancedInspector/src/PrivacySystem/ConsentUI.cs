/*
 * Shows a consent prompt whose four text labels are filled from configuration at awake and whose
 * buttons record the player's choice. AwakeBehavior calls ApplyConfig to read the game name and
 * four message lines, then SetText copies them into the labels, putting the game name into the
 * third line. Accept and decline pass true or false to PrivacyManager.UpdateConsent and then ask
 * it to hide the prompt.
 */
using System;
using ConfigSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;

namespace PrivacySystem
{
	/// <summary>
	/// Consent prompt view. On awake it fills four labels from config and passes button clicks to
	/// PrivacyManager.
	/// </summary>
	public class ConsentUI : Behavior
	{
		[SerializeField][NotNull] protected BasicUIBlock _uiBlock;

		[SerializeField][NotNull] protected TextMeshProUGUI _line1;
		[SerializeField][NotNull] protected TextMeshProUGUI _line2;
		[SerializeField][NotNull] protected TextMeshProUGUI _line3;
		[SerializeField][NotNull] protected TextMeshProUGUI _line4;

		/// <summary>
		/// Set in ApplyConfig and read only by SetText, where it fills the {0} placeholder of the
		/// third line.
		/// </summary>
		protected string _gameName;

		protected string _consentLine1;
		protected string _consentLine2;
		protected string _consentLine3;
		protected string _consentLine4;

		#region Callbacks
		public void OnPrivacyPolicyClicked()
		{
			PrivacyManager.instance.OpenPrivacyPolicy();
		}

		public void OnAcceptClicked()
		{
			// Consent is stored before the prompt is hidden, so the choice is kept even if hiding
			// throws.
			PrivacyManager.instance.UpdateConsent(true);

			DismissUI();
		}

		public void OnDeclineClicked()
		{
			PrivacyManager.instance.UpdateConsent(false);

			DismissUI();
		}
		#endregion

		protected void DismissUI()
		{
			PrivacyManager.instance.HideConsentPrompt();
		}

		protected void SetText()
		{
			_line1.text = _consentLine1;
			_line2.text = _consentLine2;
			// The third line is used as a format string, so a configured value with a placeholder
			// index above {0} or an unmatched brace makes string.Format throw a FormatException.
			_line3.text = string.Format(_consentLine3, _gameName);
			_line4.text = _consentLine4;
		}

		protected override void AwakeBehavior()
		{
			base.AwakeBehavior();

			ApplyConfig();

			// Must run after ApplyConfig, or the labels get unset (null) strings.
			SetText();
		}

		protected override void ApplyConfig()
		{
			base.ApplyConfig();
			
			_gameName = ConfigManager.instance.String("game.name", "BRIROREX Games");

			// Each lookup passes a key and, as second argument, the text written here for that
			// key.
			_consentLine1 = ConfigManager.instance.String("privacy.consentMessage.line1", "We <b>care</b> about your <b>privacy</b> and <b>data security.</b>");
			_consentLine2 = ConfigManager.instance.String("privacy.consentMessage.line2", "\n\n<alpha=#AA>We, along with our 3rd party providers, collect some personal data as outlined in our <color=#72A8FFFF>Privacy Policy<color=#FFFFFF><alpha=#AA> to improve your gameplay experience.");
			_consentLine3 = ConfigManager.instance.String("privacy.consentMessage.line3", "\n\n\n\n\n\n<b>Do you consent </b>to let us use your data to <b>improve {0}</b> and <b>serve you relevant ads</b> for in-game rewards?");
			_consentLine4 = ConfigManager.instance.String("privacy.consentMessage.line4", "<alpha=#AA><i>(If you change your mind later, you can change your preference in the game’s Settings.)</i>");
		}
	}
}
