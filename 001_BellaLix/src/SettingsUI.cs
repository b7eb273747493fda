using PrivacySystem;
using UnityEngine;
using UnityEngine.UI;
using UserInterface_Old;

namespace BellaLix
{
    /// <summary>
    /// The settings window: turns data consent on or off, and closes.
    /// </summary>
    public class SettingsUI : Behavior
    {
        [SerializeField] protected Text _consentText;

        public void OnConsentClicked()
        {
            PrivacyManager.instance.UpdateConsent(!PrivacyManager.instance.trackingConsented);
            UpdateConsentText();
        }

        public void OnCloseClicked()
        {
            UIManager.instance.CloseUI();
        }

        protected void UpdateConsentText()
        {
            _consentText.text = PrivacyManager.instance.trackingConsented ? "DATA CONSENT: ON" : "DATA CONSENT: OFF";
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            UpdateConsentText();
        }
    }
}
