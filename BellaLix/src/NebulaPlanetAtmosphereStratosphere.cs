/*
 * Colors a nebula cloud particle layer from the shared palette and darkens it by the temporal
 * darkness scale. Color changes rebuild the clouds' color-over-lifetime gradient, while time
 * changes update only the material tint. Both handlers are subscribed in OnFirstSpawn.
 */
namespace BellaLix {
	using ColorSystem;
	using Particulars;
	using TemporalSystem;
	using UnityEngine;

	public class NebulaPlanetAtmosphereStratosphere : PlanetAtmosphereStratosphere {
		// Fields

		[SerializeField, NotNull] protected ParticleGroup _cloudsParticleGroup;
		[SerializeField, NotNull] protected ParticleGroup _pointStarsParticleGroup;

		// Methods

		protected void OnColorsChanged() {
			UpdateCloudsColors();
		}

		protected void OnTimeChanged() {
			UpdateCloudsTintColor();
		}

		protected void UpdateCloudsColors() {
			var particleSystem = _cloudsParticleGroup.particleSystem;
			var colorModule = particleSystem.colorOverLifetime;
			var gradient = colorModule.color.gradient;

			if (gradient.colorKeys.Length < 2) {
				LogE.Log(this, "Warning: Fewer colors than expected when updating colors of clouds.");
				return;
			}

			// Each primary color is blended toward black by darknessScale: unchanged at 0, pure
			// red (1,0,0) becomes (0.5,0,0) at 0.5, and black at 1.
			var color1 = Color.Lerp(Singleton<ColorManager>.instance.primaryColor1, Color.black,
						 Singleton<TemporalEffectsManager>.instance.darknessScale);
			var color2 = Color.Lerp(Singleton<ColorManager>.instance.primaryColor2, Color.black,
						 Singleton<TemporalEffectsManager>.instance.darknessScale);

			// colorKeys returns a copy, so the edited array and then the gradient are assigned
			// back for the change to apply.
			var gradientColorKeys = gradient.colorKeys;
			gradientColorKeys[0].color = color1;
			gradientColorKeys[1].color = color2;
			gradient.colorKeys = gradientColorKeys;
			colorModule.color = gradient;
		}

		protected void UpdateCloudsTintColor() {
			var renderer = _cloudsParticleGroup.particleRenderer;
			// The tint runs from white at darkness 0 to black at 1 and is written to the
			// material's _TintColor property.
			var tintColor = Color.Lerp(Color.white, Color.black, Singleton<TemporalEffectsManager>.instance.darknessScale);
			renderer.material.SetColor("_TintColor", tintColor);
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		public override void OnFirstSpawn() {
			base.OnFirstSpawn();

			Singleton<ColorManager>.instance.OnColorsChanged += OnColorsChanged;
			Singleton<TemporalManager>.instance.OnTimeChanged += OnTimeChanged;
		}
	}
}
