/*
 * Presents the drum tutorial as a chain of world-space messages: both thumb messages together,
 * then both shoot messages, then the hit-notes message. Only the right-hand message's promise
 * gates each step, so the left one is shown alongside it but not awaited. The returned promise
 * resolves when the hit-notes message's promise resolves.
 */
using AdvancedInspector;
using RSG;
using UnityEngine;
using UXGuidanceSystem;

namespace BellaLix
{
    public class DrumTutorial : Behavior
    {
        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _leftThumbMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _rightThumbMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _leftShootMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _rightShootMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _hitNotesMessage;

        public DrumTutorial()
        {
        }

        public IPromise Present()
        {
            _leftThumbMessage.Present();

            return
                _rightThumbMessage.Present().Then(
                    () =>
                    {
                        _leftShootMessage.Present();

                        return _rightShootMessage.Present().Then(
                            () =>
                            {
                                return _hitNotesMessage.Present();
                            });
                    });
        }
    }
}
