/*
 * Handles the ad apology message's accept button: the message is closed, the stamina UI expands,
 * and half a second after that one soundstone is granted.
 */
using UnityEngine;
using DG.Tweening;

namespace BellaLix
{
    public class AdApologyMessage : Behavior
    {
        public AdApologyMessage()
        {
        }

        public void OnAcceptButtonClicked()
        {
            TutorialManager.instance.FinishAdApologyMessage();
            StaminaUIManager.instance.Expand().Then(() => {
                DOVirtual.DelayedCall(0.5f, () => {
                    InventoryManager.instance.IncrementSoundstones(1);
                });
            });
        }
    }
}
