using ConfigSystem;
using DG.Tweening;
using RSG;
using UnityEngine;

namespace UXGuidanceSystem
{
    /// <summary>
    /// A hint shown beside something in the world: Present shows it for the configured time, hides
    /// it, then resolves.
    /// </summary>
    public class WorldContextualMessage : Behavior
    {
        protected CanvasGroup _canvasGroup;
        protected float _duration;

        public IPromise Present()
        {
            var promise = new Promise();
            _canvasGroup.alpha = 1f;
            DOVirtual.DelayedCall(_duration, () =>
            {
                _canvasGroup.alpha = 0f;
                promise.Resolve();
            });
            return promise;
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            ApplyConfig();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            _duration = ConfigManager.instance.Float("worldContextualMessage.duration", 3f);
        }
    }
}
