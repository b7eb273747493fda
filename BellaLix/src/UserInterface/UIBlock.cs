/*
 * A panel whose visibility is the alpha of its CanvasGroup. SpawnAndShow takes a pooled copy of
 * the prefab into the UI layer, sets its options and state, and sets its alpha without animating.
 * It relies on Awake having already added the CanvasGroup and read _collapsedAlpha. Collapse,
 * Expand and HideAndRemove all fade through one shared tween, so each new fade cuts off the last
 * one. HideAndRemove keeps its promise, so repeated calls share one removal.
 */
using ConfigSystem;
using DG.Tweening;
using InBetween;
using RSG;
using UnityEngine;

namespace UserInterface
{
    /// <summary>
    /// A panel in the UI layer: spawned and shown in a state, collapsed and expanded by fading its
    /// CanvasGroup, and hidden and removed when done. An autoRemove block removes itself once
    /// collapsed; a block shown as not collapsible ignores Collapse.
    /// </summary>
    public class UIBlock : Behavior
    {
        public enum State
        {
            On,
            Shown,
            Expanded,
            Collapsed,
            FadingInComplete
        }

        public State state { get; protected set; }

        protected bool _autoRemove;
        protected bool _collapsible;
        protected CanvasGroup _canvasGroup;
        protected Between _tween = new Between();
        protected IPromise _removal;
        protected float _animationDuration;
        protected float _collapsedAlpha;

        public static T SpawnAndShow<T>(string prefabPath, State state, bool autoRemove = true, bool collapsible = true) where T : UIBlock
        {
            var block = PoolManager.instance.SpawnAndAttach<T>(prefabPath, UIManager.instance.layer);
            block._autoRemove = autoRemove;
            block._collapsible = collapsible;
            block.state = state;
            // With the default config, a block spawned as Collapsed starts at alpha 0.3 and a
            // block in any other state starts at 1.
            block._canvasGroup.alpha = state == State.Collapsed ? block._collapsedAlpha : 1f;
            return block;
        }

        public IPromise HideAndRemove(bool animated = true)
        {
            // A second call, animated or not, returns the first removal's promise, so the object
            // is destroyed only once.
            if (_removal != null)
            {
                return _removal;
            }
            if (!animated)
            {
                Destroy(gameObject);
                return _removal = Promise.Resolved();
            }
            // The promise is stored at once, so calls made during the fade join it; the object
            // stays until the fade to 0 ends.
            return _removal = Fade(0f).Then(() => Destroy(gameObject));
        }

        public IPromise Collapse()
        {
            if (!_collapsible)
            {
                // A block spawned with collapsible false keeps its alpha and state, but the caller
                // still gets a resolved promise.
                return Promise.Resolved();
            }
            OnWillCollapse();
            // The hook may have removed the block already (the level start panel does).
            if (_removal != null)
            {
                return _removal;
            }
            // state becomes Collapsed only after the fade completes; while the fade runs, state
            // still holds the old value.
            return Fade(_collapsedAlpha).Then(() =>
            {
                state = State.Collapsed;
                if (_autoRemove)
                {
                    // Returning the removal promise makes the caller of Collapse wait until the
                    // block is gone.
                    return HideAndRemove();
                }
                return Promise.Resolved();
            });
        }

        public IPromise Expand()
        {
            return Fade(1f).Then(() =>
            {
                state = State.Expanded;
            });
        }

        public string ScreenText()
        {
            return "state " + state;
        }

        protected virtual void OnWillCollapse()
        {
        }

        protected IPromise Fade(float alpha)
        {
            // Killing the running tween first means, for example, that an Expand during a Collapse
            // starts from the alpha reached so far. Every fade takes the same duration, 0.25 s by
            // default, however far the alpha has to move.
            return _tween.KillAndReset().Append(DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, alpha, _animationDuration)).Promise();
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            ApplyConfig();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            _animationDuration = ConfigManager.instance.Float("uiBlock.animationDuration", 0.25f);
            _collapsedAlpha = ConfigManager.instance.Float("uiBlock.collapsedAlpha", 0.3f);
        }
    }
}
