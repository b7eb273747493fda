/*
 * Streak weather whose emission follows the stronger of day and night and whose colors follow the
 * shared palette, with no noise control. Its thrum response stretches particles only on X and Z.
 * Its ApplyConfig replaces the general thrum range, read by the base class, with a streak-specific
 * one.
 */
namespace BellaLix {
	using ColorSystem;
	using ConfigSystem;
	using TemporalSystem;
	using ThrumSystem;
	using UnityEngine;

	public class StreaksPlanetAtmosphereWeather : PlanetAtmosphereWeather {
		// Fields

		protected float _emissionRateScale;
		protected float _dayEffectsExponent;
		protected float _minEmissionRate;
		protected float _maxEmissionRate;
		protected float _nightEffectsExponent;

		// Properties

		protected float emissionRateScale {
			get { return _emissionRateScale; }
			set {
				_emissionRateScale = Mathf.Clamp01(value);
				// The lerp starts from _minEmissionRate, so a scale of 0 still emits at the
				// minimum, 25 by default.
				_particleGroup.emissionRateOverTime = Mathf.Lerp(_minEmissionRate, _maxEmissionRate, emissionRateScale);
			}
		}

		// Methods

		protected void OnColorsChanged() {
			var particleSystem = _particleGroup.particleSystem;
			var colorModule = particleSystem.colorBySpeed;
			var gradient = colorModule.color.gradient;

			// Keys 0 and 1 are overwritten below, so with fewer than two keys the gradient is left
			// unchanged and a warning is logged.
			if (gradient.colorKeys.Length < 2) {
				LogE.Log(this, "Warning: Fewer colors than expected when updating colors of clouds.");
				return;
			}

			// colorKeys is a copy, so the array and then the gradient are reassigned for the
			// change to apply.
			var gradientColorKeys = gradient.colorKeys;
			gradientColorKeys[0].color = Singleton<ColorManager>.instance.primaryColor1;
			gradientColorKeys[1].color = Singleton<ColorManager>.instance.primaryColor2;
			gradient.colorKeys = gradientColorKeys;
			colorModule.color = gradient;
		}

		protected void OnTimeChanged() {
			var dayScale = Mathf.Pow(Singleton<TemporalManager>.instance.dayScale, _dayEffectsExponent);
			var nightScale = Mathf.Pow(Singleton<TemporalManager>.instance.nightScale, _nightEffectsExponent);

			// Day 0.6 and night 0.2 with exponent 2 give 0.36 and 0.04. The larger, 0.36, yields
			// 25 + 0.36 × 75 = 52 with the default rates.
			emissionRateScale = Mathf.Max(dayScale, nightScale);
		}

		protected override void UpdateThrum() {
			var scale = 1f + Singleton<ThrumManager>.instance.Intensity() * _thrumSizeRange;
			// Y is left as is, so only X and Z grow: intensity 0.4 with the default range 0.5
			// gives 1.2.
			_particleGroup.sizeScale3D = _particleGroup.sizeScale3D.SetX(scale).SetZ(scale);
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

		public override void OnReclaim() {
			base.OnReclaim();

			// On return to the pool, emission falls to its minimum rather than zero.
			emissionRateScale = 0f;
		}

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_dayEffectsExponent = Singleton<ConfigManager>.instance.Float("temporal.day.global.effectsExponent", 2f);
			_minEmissionRate = Singleton<ConfigManager>.instance.Float("planet.weather.streaks.minEmissionRate", 25f);
			_maxEmissionRate = Singleton<ConfigManager>.instance.Float("planet.weather.streaks.maxEmissionRate", 100f);
			_nightEffectsExponent = Singleton<ConfigManager>.instance.Float("temporal.night.global.effectsExponent", 2f);
			// This runs after base.ApplyConfig, so the streak-specific value overwrites the
			// general planet.weather thrum range.
			_thrumSizeRange = Singleton<ConfigManager>.instance.Float("planet.weather.streaks.thrum.sizeThrumRange", 0.5f);
		}
	}
}
