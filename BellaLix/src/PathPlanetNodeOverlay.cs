/*
 * Positions and sizes a screen-space UI overlay over a planet node on the path, and shows its
 * name, number, star progress and locked state. Initialize fills everything once, and LateUpdate
 * then tracks the node's projected position and size every frame. Owner data changes refresh the
 * name and number. User data changes refresh progress and lock state. AnimateProgress replays the
 * progress meter from zero as a tween and returns a promise.
 */
namespace BellaLix {
	using System.Linq;
	using AdvancedInspector;
	using ConfigSystem;
	using DG.Tweening;
	using InBetween;
	using Meters;
	using PathSystem;
	using RSG;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class PathPlanetNodeOverlay : PathNodeOverlay {
		// Fields
		[SerializeField, NotNull] protected RectTransform _rectTransform;

		[SerializeField, NotNull] protected CanvasGroup _canvasGroup;
		[SerializeField, NotNull] protected CanvasGroup _lockedGroup;
		[SerializeField, NotNull] protected TextMeshProUGUI _lockedLabel;
		[SerializeField, NotNull] protected CanvasGroup _unlockedGroup;
		[SerializeField, NotNull] protected TextMeshProUGUI _nameLabel;
		[SerializeField, NotNull] protected TextMeshProUGUI _numberLabel;
		[SerializeField, NotNull] protected TextMeshProUGUI _progressLabel;
		[SerializeField, NotNull] protected RadialMeter _progressMeter;

		protected float _sizeScale;
		protected float _lockedOverlayOpacity;
		protected float _progressAnimationDuration;
		protected Between _progressTween = new Between();

		// Properties

		protected PathPlanetNode planetNode {
			// The overlay must be initialized with a PathPlanetNode; any other node type fails
			// this cast.
			get { return (PathPlanetNode)node; }
		}

		protected float progressPercentage {
			// Casting to float avoids integer division: 3 stars of 5 gives 0.6 instead of 0.
			get { return (float)planetNode.starsEarned / planetNode.planetResource.GetStarsEarnable(); }
		}

		// Methods

		public override void Initialize(PathNode node) {
			base.Initialize(node);

			UpdateInfo();
			UpdateProgress();
			UpdateLocked();

			gameObject.name = planetNode.planetResource.name;
		}

		[Inspect]
		public IPromise AnimateProgress() {
			// The meter starts empty, so the tween always runs from 0 up to the current
			// percentage. Any running tween is killed before the new one is appended.
			_progressMeter.percentage = 0f;

			return _progressTween.KillAndReset()
				.Append(DOTween.To(() => _progressMeter.percentage, (x) => _progressMeter.percentage = x, progressPercentage, _progressAnimationDuration)
					.SetEase(Ease.InOutQuart))
				.Promise();
		}

		public override void OnOwnerDataChanged() {
			UpdateInfo();
		}

		public void OnUserDataChanged() {
			UpdateProgress();
			UpdateLocked();
		}

		protected void UpdatePosition() {
			// WorldToScreenPoint yields pixels, and dividing by the canvas scale factor converts
			// them to canvas units: a point at (800, 600) with scale factor 2 lands at (400, 300).
			var position = (Vector2)Camera.main.WorldToScreenPoint(node.transform.position);
			position /= Singleton<PathManager>.instance.overlayCanvas.scaleFactor;

			_rectTransform.anchoredPosition = position;
		}

		protected void UpdateSize() {
			// The projected radius is scaled by half the canvas pixel height. With radius 0.1 and
			// height 1080 that is 54; doubled to 108, divided by scale factor 1 and multiplied by
			// the default 1.25, it gives 135.
			var minSize = planetNode.projectionSpaceRadius * Singleton<PathManager>.instance.overlayCanvas.pixelRect.height / 2f;
			var size = minSize * 2f / Singleton<PathManager>.instance.overlayCanvas.scaleFactor;
			size *= _sizeScale;

			_rectTransform.sizeDelta = _rectTransform.sizeDelta.SetX(size).SetY(size);
			// The collider is reset to the square each frame before the name is added, so the
			// expansion never builds up across frames.
			_collider.size = _collider.size.SetX(size).SetY(size);

			ExpandColliderToIncludeName();
		}

		protected void ExpandColliderToIncludeName() {
			// Locked planets hide the unlocked group, so their collider stays square.
			if (planetNode.planetResource.GetLocked()) {
				return;
			}

			// This is how far the name label reaches past the square, floored at zero: rendered
			// width 120, margin 0 and local x 80 give 40.
			var nameExtraWidth = Mathf.Max(0f,
				_nameLabel.renderedWidth +
				_nameLabel.margin.y -
				_nameLabel.transform.localPosition.x
			);

			_collider.size = _collider.size.SetX(_collider.size.x + nameExtraWidth);
			// Moving the center by half the added width keeps the right edge fixed, so the
			// collider grows only toward negative x; 40 extra moves the center to -20.
			_collider.center = _collider.center.SetX(-nameExtraWidth / 2f);
		}

		protected void UpdateInfo() {
			_nameLabel.text = planetNode.planetResource.name;
			// index is zero-based, so the first planet shows 1.
			_numberLabel.text = (planetNode.index + 1).ToString();
		}

		protected void UpdateProgress() {
			// Rich text dims the slash and the total, so the label reads 3 followed by a faded /5.
			_progressLabel.text = string.Format("{0}<alpha=#60>/{1}", planetNode.starsEarned,
				planetNode.planetResource.GetStarsEarnable());

			// Killing the tween first stops a running AnimateProgress from overwriting the
			// percentage set here.
			_progressTween.KillAndReset();
			_progressMeter.percentage = progressPercentage;
		}

		protected void UpdateLocked() {
			var lockedStyle = true;

			// While stars are still needed, the label asks for that many more. Otherwise any lock
			// can only come from the previous planet having no stars.
			if (planetNode.planetResource.GetStarsToUnlock() > 0) {
				_lockedLabel.text = string.Format("<alpha=#60>EARN <alpha=#AA>{0}<sprite=\"Icons/star\" index=0> MORE",
					planetNode.planetResource.GetStarsToUnlock());
			} else {
				_lockedLabel.text = "<alpha=#60>PLAY <alpha=#AA>PREVIOUS";
			}

			var locked = planetNode.planetResource.GetLocked();

			_unlockedGroup.alpha = locked ? 0f : 1f;
			_unlockedGroup.gameObject.SetActive(!locked);

			_lockedGroup.alpha = locked ? 1f : 0f;
			_lockedGroup.gameObject.SetActive(locked == lockedStyle);

			// A locked overlay fades the whole group to _lockedOverlayOpacity, 0.5 by default.
			_canvasGroup.alpha = locked ? _lockedOverlayOpacity : 1f;
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		/// <summary>
		/// LateUpdate runs after every Update, so the overlay follows node and camera movement made
		/// in the same frame.
		/// </summary>
		protected void LateUpdate() {
			UpdatePosition();
			UpdateSize();
		}

		// Configurable

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_sizeScale = Singleton<ConfigManager>.instance.Float("path.planet.node.overlay.sizeScale", 1.25f);
			_lockedOverlayOpacity =
				Singleton<ConfigManager>.instance.Float("path.planet.node.overlay.lockedOverlayOpacity", 0.5f);
			_progressAnimationDuration =
				Singleton<ConfigManager>.instance.Float("path.planet.node.overlay.progressAnimationDuration", 2f);
		}
	}
}
