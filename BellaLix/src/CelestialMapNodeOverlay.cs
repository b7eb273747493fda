/*
 * Draws a screen-space overlay for a CelestialMapNode: its name, a stars earned/earnable label
 * with a radial meter, and either a locked or an unlocked panel. Initialize starts the overlay
 * fully transparent, fills the labels and subscribes to user-data changes so they stay current;
 * OnReclaim removes that subscription again. Each LateUpdate projects the node's world position
 * and radius onto the overlay canvas. Show and Hide fade the whole canvas group through one shared
 * tween.
 */
using UnityEngine;
using MapSystem;
using TMPro;
using UserDataSystem;
using ConfigSystem;
using InBetween;

namespace BellaLix {
	public class CelestialMapNodeOverlay : MapNodeOverlay {
		[SerializeField][NotNull] protected CanvasGroup _canvasGroup;
		[SerializeField][NotNull] protected CanvasGroup _lockedGroup;
		[SerializeField][NotNull] protected TextMeshProUGUI _lockedLabel;
		[SerializeField][NotNull] protected TextMeshProUGUI _nameLabel;
		[SerializeField][NotNull] protected TextMeshProUGUI _progressLabel;
		[SerializeField][NotNull] protected Meters.RadialMeter _progressMeter;
		[SerializeField][NotNull] protected RectTransform _rectTransform;
		[SerializeField][NotNull] protected CanvasGroup _unlockedGroup;
		
		protected float _opacityAnimationDuration;
		
		/// <summary>
		/// One tween holder is reused, so a new Show or Hide kills the running fade first and
		/// animates on from wherever the alpha stopped.
		/// </summary>
		protected Between _alphaTween = new Between();
		
		/// <summary>
		/// Kills any running fade, then tweens _canvasGroup.alpha from its current value to 0 over
		/// _opacityAnimationDuration; the returned promise comes from the tween holder.
		/// </summary>
		public RSG.IPromise Hide () {
			return _alphaTween
				.KillAndReset(true)
				.Append(DG.Tweening.DOTween.To(
					() => _canvasGroup.alpha,
					x => _canvasGroup.alpha = x,
					0f, _opacityAnimationDuration
				)).Promise();
		}
		
		public override void Initialize (MapNode node) {
			base.Initialize(node);
			
			// Starts invisible, so the overlay appears only once Show fades it in.
			_canvasGroup.alpha = 0f;
			
			// The cast result is used without a check, so the node passed here must be a
			// CelestialMapNode.
			CelestialMapNode castedNode = node as CelestialMapNode;
			
			_nameLabel.text = castedNode.resource.name;
			
			UpdateProgress();
			UpdateLocked();
			
			// Each Initialize adds this handler and OnReclaim removes it, so the two must be
			// called in pairs.
			UserDataManager.instance.OnChanged += OnUserDataChanged;
		}
		
		public RSG.IPromise Show () {
			return _alphaTween
				.KillAndReset(true)
				.Append(DG.Tweening.DOTween.To(
					() => _canvasGroup.alpha,
					x => _canvasGroup.alpha = x,
					1f, _opacityAnimationDuration
				)).Promise();
		}
		
		protected void OnUserDataChanged () {
			UpdateProgress();
			UpdateLocked();
		}
		
		protected void UpdateLocked () {
			CelestialMapNode castedNode = _node as CelestialMapNode;
			
			// TextMeshPro rich-text alpha tags dim the word EARN and draw the remaining star count
			// at full opacity.
			_lockedLabel.text = string.Format(
				"<alpha=#44>EARN <alpha=#FF>{0}",
				castedNode.resource.GetStarsToUnlock()
			);
			
			bool locked = castedNode.resource.GetLocked();
			
			// Exactly one of the two groups is visible: a locked node shows only _lockedGroup, an
			// unlocked node only _unlockedGroup.
			_unlockedGroup.alpha = locked ? 0f : 1f;
			_lockedGroup.alpha = locked ? 1f : 0f;
		}
		
		protected void UpdatePosition () {
			// WorldToScreenPoint gives pixels, and dividing by the canvas scaleFactor turns them
			// into canvas units: a screen point of (800, 600) on a canvas scaled by 2 becomes
			// (400, 300).
			Vector2 position = Camera.main.WorldToScreenPoint(_node.transform.position);
			position /= MapManager.instance.overlayCanvas.scaleFactor;
			_rectTransform.anchoredPosition = position;
		}
		
		protected void UpdateProgress () {
			CelestialMapNode castedNode = _node as CelestialMapNode;
			
			// Produces text such as "3/5", with the slash and total at reduced alpha; the meter
			// gets the same ratio as a fraction, 3 / 5 = 0.6.
			_progressLabel.text = string.Format(
				"{0}<alpha=#60>/{1}",
				castedNode.resource.GetStarsEarned(),
				castedNode.resource.GetStarsEarnable()
			);
			
			_progressMeter.percentage = (float) castedNode.resource.GetStarsEarned() / (float) castedNode.resource.GetStarsEarnable();
		}
		
		protected void UpdateSize () {
			CelestialMapNode castedNode = _node as CelestialMapNode;
			// projectionSpaceRadius is scaled by half the canvas pixel height to get a radius in
			// pixels: 0.1 on a 1080-pixel-high canvas gives 54 pixels, a 108-pixel diameter, and
			// 54 canvas units at scaleFactor 2.
			float radiusInPixels = castedNode.projectionSpaceRadius * MapManager.instance.overlayCanvas.pixelRect.height / 2f;
			float diameterInCanvas = (radiusInPixels * 2f) / MapManager.instance.overlayCanvas.scaleFactor;
			
			_rectTransform.sizeDelta = _rectTransform.sizeDelta.SetX(diameterInCanvas).SetY(diameterInCanvas);
		}
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			ApplyConfig();
		}
		
		/// <summary>
		/// Runs after Update every frame, so the overlay follows the node's position and apparent
		/// size for the frame being drawn.
		/// </summary>
		protected void LateUpdate () {
			UpdatePosition();
			UpdateSize();
		}
		
		public override void OnReclaim () {
			base.OnReclaim();
			
			UserDataManager.instance.OnChanged -= OnUserDataChanged;
		}
		
		protected override void ApplyConfig () {
			base.ApplyConfig();
			
			// The fade duration in seconds comes from config, with 1 as the fallback value.
			_opacityAnimationDuration = ConfigManager.instance.Float(
				"map.overlay.opacityAnimationDuration",
				1f
			);
		}
	}
}
