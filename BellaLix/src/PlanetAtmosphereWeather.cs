/*
 * Base for pooled weather layers; every frame it ties particle forward velocity to the conductor's
 * tempo and scales particle size by thrum intensity.
 */
namespace BellaLix {
	using ConductorSystem;
	using ConfigSystem;
	using Particulars;
	using ThrumSystem;
	using UnityEngine;

	public class PlanetAtmosphereWeather : PooledBehavior {
		// Fields

		[SerializeField, NotNull] protected ParticleGroup _particleGroup;
		protected float _speedMultiplier;
		protected float _thrumSizeRange;

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_speedMultiplier = Singleton<ConfigManager>.instance.Float("planet.weather.speedMultiplier", 1f);
			_thrumSizeRange = Singleton<ConfigManager>.instance.Float("planet.weather.thrum.sizeThrumRange", 0.2f);
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		protected void Update() {
			UpdateSpeed();
			UpdateThrum();
		}

		protected void UpdateSpeed() {
			// With the default multiplier 1, a tempo of 120 sets forward velocity to 120.
			_particleGroup.forwardVelocity = Singleton<Conductor>.instance.tempo * _speedMultiplier;
		}

		/// <summary>
		/// This is virtual so subclasses can change how thrum reshapes particles; subclass config
		/// may also replace _thrumSizeRange.
		/// </summary>
		protected virtual void UpdateThrum() {
			_particleGroup.sizeScale = 1f + Singleton<ThrumManager>.instance.Intensity() * _thrumSizeRange;
		}
	}
}
