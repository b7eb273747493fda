using ConfigSystem;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// Sends feedback by opening the configured mailto URL.
    /// </summary>
    public class FeedbackManager : Singleton<FeedbackManager>
    {
        public void SendFeedback()
        {
            Application.OpenURL(ConfigManager.instance.String("feedback.url", "mailto:feedback@example.com?subject=Feedback"));
        }
    }
}
