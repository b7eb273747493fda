/*
 * Drives a firefly particle effect from the shared color palette and the time of day. OnFirstSpawn
 * subscribes to ColorManager.OnColorsChanged and TemporalManager.OnTimeChanged, and OnDestroy
 * removes both, so the handlers last for the whole pooled lifetime rather than one spawn. Color
 * changes repaint the particle gradient. Time changes set emission rate and noise strength through
 * two setter properties that map a 0–1 scale onto ranges read in ApplyConfig.
 */
namespace BellaLix {
	using System.Collections.Generic;
	using ColorSystem;
	using ConfigSystem;
	using PulseSystem;
	using TemporalSystem;
	using UnityEngine;

	public class FirefliesPlanetAtmosphereWeather : PlanetAtmosphereWeather, IPulsableElement {
		// Fields

		protected float _emissionRateScale;
		protected float _noiseStrengthScale;
		protected float _dayEffectsExponent;
		protected float _minEmissionRate;
		protected float _maxEmissionRate;
		protected float _maxNoiseStrength;
		protected float _nightEffectsExponent;

		// Properties

		protected float emissionRateScale {
			get { return _emissionRateScale; }
			// Clamps to 0–1, then maps onto _minEmissionRate.._maxEmissionRate; with the defaults
			// 25 and 100, a scale of 0.5 gives 62.5. A scale of 0 still emits at the minimum rate.
			set {
				_emissionRateScale = Mathf.Clamp01(value);
				_particleGroup.emissionRateOverTime = Mathf.Lerp(_minEmissionRate, _maxEmissionRate, emissionRateScale);
			}
		}

		public float noiseStrengthScale {
			get { return _noiseStrengthScale; }
			// Maps the scale linearly onto 0.._maxNoiseStrength; with the default 0.1, a scale of
			// 0.64 gives 0.064.
			protected set {
				_noiseStrengthScale = value;
				_particleGroup.noiseStrength = Mathf.Lerp(0f, _maxNoiseStrength, noiseStrengthScale);
			}
		}

		// Methods

		protected void OnColorsChanged() {
			var particleSystem = _particleGroup.particleSystem;
			var colorModule = particleSystem.colorBySpeed;
			var gradient = colorModule.color.gradient;

			// Keys 0 and 1 are overwritten below, so with fewer than two keys the gradient is left
			// as is and a warning is logged.
			if (gradient.colorKeys.Length < 2) {
				LogE.Log(this, "Warning: Fewer colors than expected when updating colors of fireflies.");
				return;
			}

			// Gradient.colorKeys returns a copy, so the edited array is assigned back to the
			// gradient, and the gradient back to the color-by-speed module, for the change to
			// apply.
			var gradientColorKeys = gradient.colorKeys;
			gradientColorKeys[0].color = Singleton<ColorManager>.instance.primaryColor1;
			gradientColorKeys[1].color = Singleton<ColorManager>.instance.primaryColor2;
			gradient.colorKeys = gradientColorKeys;
			colorModule.color = gradient;
		}

		protected void OnTimeChanged() {
			// Raising each 0–1 scale to its exponent flattens low values: with exponent 2, a day
			// scale of 0.3 becomes 0.09 and a night scale of 0.8 becomes 0.64.
			var dayScale = Mathf.Pow(Singleton<TemporalManager>.instance.dayScale, _dayEffectsExponent);
			var nightScale = Mathf.Pow(Singleton<TemporalManager>.instance.nightScale, _nightEffectsExponent);

			// Emission follows whichever of day or night is stronger: 0.09 against 0.64 picks
			// 0.64, giving 25 + 0.64 × 75 = 73 with the default rates.
			emissionRateScale = Mathf.Max(dayScale, nightScale);
			// Noise depends on the night scale alone.
			noiseStrengthScale = Mathf.Pow(Singleton<TemporalManager>.instance.nightScale, _nightEffectsExponent);
		}

		public void ApplyPulses(List<Pulse> pulses) {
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

		protected override void OnDestroy() {
			base.OnDestroy();

			Singleton<ColorManager>.instance.OnColorsChanged -= OnColorsChanged;
			Singleton<TemporalManager>.instance.OnTimeChanged -= OnTimeChanged;
		}

		public override void OnReclaim() {
			base.OnReclaim();

			// On return to the pool, emission drops to _minEmissionRate rather than zero, because
			// the setter lerps from the minimum.
			emissionRateScale = 0f;
			noiseStrengthScale = 0f;
		}

		public override void OnSpawn() {
			base.OnSpawn();
		}

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_dayEffectsExponent = Singleton<ConfigManager>.instance.Float("temporal.day.global.effectsExponent", 2f);
			_minEmissionRate = Singleton<ConfigManager>.instance.Float("planet.weather.fireflies.minEmissionRate", 25f);
			_maxEmissionRate = Singleton<ConfigManager>.instance.Float("planet.weather.fireflies.maxEmissionRate", 100f);
			_maxNoiseStrength = Singleton<ConfigManager>.instance.Float("planet.weather.fireflies.maxNoiseStrength", 0.1f);
			_nightEffectsExponent = Singleton<ConfigManager>.instance.Float("temporal.night.global.effectsExponent", 2f);
		}
	}
}
