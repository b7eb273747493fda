/*
 * Continue button handler that asks the tutorial manager to close the night-unlocked message.
 */
using UnityEngine;

namespace BellaLix
{
    public class NightUnlockedMessage : Behavior
    {
        public NightUnlockedMessage()
        {
        }

        public void OnContinueButtonClicked()
        {
            TutorialManager.instance.FinishNightUnlockedMessage();
        }
    }
}
