/*
 * Fades a screen element in. Awake adds a CanvasGroup at alpha 0 and reads the fade time from
 * config; each Animate then tweens the alpha to 1 and returns the promise its Between gives for
 * that tween.
 */
using ConfigSystem;
using DG.Tweening;
using InBetween;
using RSG;
using UnityEngine;

namespace UserInterface
{
    /// <summary>
    /// Starts transparent; Animate fades its CanvasGroup in over the configured time.
    /// </summary>
    public class FadeInTransition : Behavior
    {
        protected CanvasGroup _canvasGroup;
        protected Between _tween = new Between();
        protected float _duration;

        public IPromise Animate()
        {
            // KillAndReset stops a fade that is still running, so a second Animate starts one
            // fresh tween from the current alpha instead of two tweens fighting over it.
            return _tween.KillAndReset().Append(DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 1f, _duration)).Promise();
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

            _duration = ConfigManager.instance.Float("fadeInTransition.duration", 0.5f);
        }
    }
}
