/*
 * Stores the player's tracking consent in PlayerPrefs as the string "true" or "false" and reports
 * each change through OnConsentChanged. Start shows the consent prompt only while no choice has
 * been saved, so once UpdateConsent has run, later starts skip the prompt.
 */
using ConfigSystem;
using UnityEngine;
using UserInterface;

namespace PrivacySystem
{
    /// <summary>
    /// Keeps the player's tracking consent (saved in PlayerPrefs), asks for it with the ConsentUI
    /// prompt at start while no choice is saved, and opens the privacy policy.
    /// </summary>
    public class PrivacyManager : Singleton<PrivacyManager>
    {
        public delegate void ConsentChanged(bool trackingConsented);

        public event ConsentChanged OnConsentChanged;

        /// <summary>
        /// PlayerPrefs key that holds the consent. Whether it exists decides if the prompt is shown
        /// at start.
        /// </summary>
        protected static string _consentKey = "privacy.trackingConsented";

        protected BasicUIBlock _consentPrompt;

        public bool trackingConsented
        {
            // Only the exact string "true" counts as consent. "false", any other value, or no
            // saved choice all read as not consented.
            get { return PlayerPrefs.GetString(_consentKey) == "true"; }
        }

        public void UpdateConsent(bool consented)
        {
            // Saving here creates the key, so Start will not prompt again on later runs.
            PlayerPrefs.SetString(_consentKey, consented ? "true" : "false");
            PlayerPrefs.Save();

            if (OnConsentChanged != null)
            {
                OnConsentChanged(consented);
            }
        }

        /// <summary>
        /// Nulling the field lets a second call do nothing to a prompt that is already gone.
        /// </summary>
        public void HideConsentPrompt()
        {
            _consentPrompt?.HideAndRemove();
            _consentPrompt = null;
        }

        public void OpenPrivacyPolicy()
        {
            Application.OpenURL(ConfigManager.instance.String("privacy.policyUrl", "https://example.com/privacy"));
        }

        protected override void Start()
        {
            base.Start();

            if (!PlayerPrefs.HasKey(_consentKey))
            {
                _consentPrompt = UIBlock.SpawnAndShow<BasicUIBlock>("Privacy/ConsentUI", UIBlock.State.Shown, false, false);
            }
        }
    }
}
