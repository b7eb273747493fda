/*
 * Fades in the out-of-stamina message one line at a time and then the button. When continue is
 * clicked, the message is closed through the tutorial manager.
 */
using UnityEngine;
using AdvancedInspector;
using UserInterface;

namespace BellaLix
{
    public class OutOfStaminaMessage : Behavior
    {
        [SerializeField]
        [NotNull]
        protected FadeInTransition _buttonTransition;

        [SerializeField]
        [NotNull]
        protected FadeInTransition _line1Transition;

        [SerializeField]
        [NotNull]
        protected FadeInTransition _line2Transition;

        [SerializeField]
        [NotNull]
        protected FadeInTransition _line3Transition;

        public OutOfStaminaMessage()
        {
        }

        [Inspect]
        public void Animate()
        {
            // Each fade starts only when the previous fade's promise resolves, so the button comes
            // last; if an earlier fade is not resolved, the later ones do not start.
            _line1Transition.Animate().Then(() =>
            {
                _line2Transition.Animate().Then(() =>
                {
                    _line3Transition.Animate().Then(() =>
                    {
                        _buttonTransition.Animate();
                    });
                });
            });
        }

        public void OnContinueClicked()
        {
            TutorialManager.instance.FinishOutOfStaminaMessage();
        }
    }
}
