/*
 * Shows the night tutorial as three world-space messages in strict order, each presented only
 * after the previous message's promise resolves. The returned promise resolves when the last
 * message's promise does.
 */
using AdvancedInspector;
using RSG;
using UnityEngine;
using UXGuidanceSystem;

namespace BellaLix
{
    public class NightTutorial : Behavior
    {
        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _nightApproachingMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _useYourEarsMessage;

        [SerializeField]
        [NotNull]
        protected WorldContextualMessage _dontStopDrummingMessage;

        public NightTutorial()
        {
        }

        public IPromise Present()
        {
            return _nightApproachingMessage.Present().Then(
                () =>
                {
                    return _useYourEarsMessage.Present().Then(
                        () =>
                        {
                            return _dontStopDrummingMessage.Present();
                        });
                });
        }
    }
}
