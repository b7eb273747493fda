/*
 * Shooting stars in the stratosphere whose emission rate follows TemporalManager's night scale.
 * The rate updates on each time change and drops to zero when the object is reclaimed.
 */
namespace BellaLix {
	using ConfigSystem;
	using TemporalSystem;
	using UnityEngine;

	public class ShootingStarsPlanetAtmosphereStratosphere : PlanetAtmosphereStratosphere {
		// Fields

		protected float _emissionRateScale;
		protected float _maxEmissionRate;
		protected float _nightEffectsExponent;

		// Properties

		protected float emissionRateScale {
			get { return _emissionRateScale; }
			set {
				_emissionRateScale = Mathf.Clamp01(value);
				// The lower bound is 0, so a scale of 0 stops emission; a scale of 0.25 with the
				// default max 30 gives 7.5.
				_particleGroup.emissionRateOverTime = Mathf.Lerp(0f, _maxEmissionRate, emissionRateScale);
			}
		}

		// Methods

		protected void OnTimeChanged() {
			// A nightScale of 0.5 raised to the default exponent 2 gives 0.25.
			emissionRateScale = Mathf.Pow(Singleton<TemporalManager>.instance.nightScale, _nightEffectsExponent);
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		public override void OnFirstSpawn() {
			base.OnFirstSpawn();

			// The handler is subscribed once per pooled instance, on first spawn, so reuse does
			// not add duplicate handlers.
			Singleton<TemporalManager>.instance.OnTimeChanged += OnTimeChanged;
		}

		public override void OnReclaim() {
			base.OnReclaim();

			emissionRateScale = 0f;
		}

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_maxEmissionRate =
				Singleton<ConfigManager>.instance.Float("planet.atmosphere.stratosphere.shootingStars.maxEmissionRate", 30f);
			_nightEffectsExponent = Singleton<ConfigManager>.instance.Float("temporal.night.global.effectsExponent", 2f);
		}
	}
}
