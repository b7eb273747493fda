/*
 * Serialized lists of stratosphere and weather type names for one planet atmosphere.
 */
namespace BellaLix {
	using System.Collections.Generic;
	using Interfaces;

	public class PlanetAtmosphereData : SerializedData {
		public List<string> stratospheres;
		public List<string> weathers;
	}
}
