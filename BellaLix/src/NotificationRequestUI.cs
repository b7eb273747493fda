/*
 * Handles the buttons of the notification permission prompt. Yes requests permission and opens
 * page 1 once that resolves, no opens page 2, and dismiss closes the prompt through the tutorial
 * manager. Yes and no also log analytics events.
 */
using UnityEngine;
using NotificationSystem;
using AnalyticsSystem;
using AdvancedInspector;
using UserInterface;

namespace BellaLix
{
    public class NotificationRequestUI : Behavior
    {
        [SerializeField]
        [NotNull]
        protected MessageUIBlock _messageBlock;

        public NotificationRequestUI()
        {
        }

        public void OnYesClicked()
        {
            FirebaseNotificationManager.instance.RequestPermission().Then(
                (bool nativeShown) =>
                {
                    // Page 1 opens whatever the outcome; nativeShown is not read.
                    _messageBlock.OpenPage(1);
                });

            AnalyticsManager.instance.LogEvent("pushNotificationRequest_yes");
        }

        public void OnNoClicked()
        {
            _messageBlock.OpenPage(2);
            AnalyticsManager.instance.LogEvent("pushNotificationRequest_no");
        }

        public void OnDismissClicked()
        {
            TutorialManager.instance.FinishNotificationRequest();
        }
    }
}
