/*
 * Base for pooled stratosphere layers; every frame it scales its particle group's size by the
 * current thrum intensity.
 */
namespace BellaLix {
	using ConfigSystem;
	using Particulars;
	using ThrumSystem;
	using UnityEngine;

	public class PlanetAtmosphereStratosphere : PooledBehavior {
		[SerializeField, NotNull] protected ParticleGroup _particleGroup;

		protected float _sizeThrumRange;

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_sizeThrumRange =
				Singleton<ConfigManager>.instance.Float("planet.atmosphere.thrum.sizeThrumRange", 0.2f);
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		protected void Update() {
			UpdateThrum();
		}

		protected void UpdateThrum() {
			// Size is 1 plus intensity times range, so intensity 0.5 with the default range 0.2
			// gives 1.1.
			_particleGroup.sizeScale = 1f + Singleton<ThrumManager>.instance.Intensity() * _sizeThrumRange;
		}
	}
}
