/*
 * Builds a planet's atmosphere from a PlanetAtmosphereResource by spawning one pooled stratosphere
 * or weather object per type name, attached under this object. Assigning resource rebuilds
 * everything through Refresh.
 */
namespace BellaLix {
	using System.Collections.Generic;
	using System.Linq;
	using AdvancedInspector;

	public class PlanetAtmosphere : Behavior {
		// Fields

		protected PlanetAtmosphereResource _resource;
		[Inspect] protected List<PlanetAtmosphereStratosphere> _stratospheres = new List<PlanetAtmosphereStratosphere>();
		[Inspect] protected List<PlanetAtmosphereWeather> _weathers = new List<PlanetAtmosphereWeather>();

		// Properties

		public PlanetAtmosphereResource resource {
			get { return _resource; }
			set {
				_resource = value;
				// resource must be non-null, because Refresh reads its lists.
				Refresh();
			}
		}

		// Methods

		protected void Refresh() {
			// Old layers go back to the pool before new ones are spawned, so assigning a resource
			// again does not stack layers.
			_stratospheres.Clear((stratosphere) => {
				Singleton<PoolManager>.instance.Reclaim(stratosphere);
			});
			_stratospheres = resource.stratospheres.Select(stratosphereType => CreateStratosphere(stratosphereType)).ToList();

			_weathers.Clear((weather) => {
				Singleton<PoolManager>.instance.Reclaim(weather);
			});
			_weathers = resource.weathers.Select(weatherType => CreateWeather(weatherType)).ToList();
		}

		protected PlanetAtmosphereStratosphere CreateStratosphere(string stratosphereType) {
			// The type name picks a prefab path; for example, X maps to
			// Planet/Atmosphere/Stratosphere/X.
			var path = string.Format("Planet/Atmosphere/Stratosphere/{0}", stratosphereType);
			var stratosphere = Singleton<PoolManager>.instance.SpawnAndAttach<PlanetAtmosphereStratosphere>(path, gameObject);

			return stratosphere;
		}

		protected PlanetAtmosphereWeather CreateWeather(string weatherType) {
			var path = string.Format("Planet/Atmosphere/Weather/{0}", weatherType);
			var weather = Singleton<PoolManager>.instance.SpawnAndAttach<PlanetAtmosphereWeather>(path, gameObject);

			return weather;
		}
	}
}
