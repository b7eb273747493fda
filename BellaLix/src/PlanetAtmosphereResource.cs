/*
 * Wraps PlanetAtmosphereData as a resource holding the stratosphere and weather type-name lists
 * that PlanetAtmosphere spawns from.
 */
namespace BellaLix {
	using System.Collections.Generic;
	using AssetSystem;
	using Interfaces;
	using ResourceSystem;

	public class PlanetAtmosphereResource : SerializableResource {
		public PlanetAtmosphereResource(PlanetAtmosphereData data) {
			Deserialize(data);
		}

		public List<string> stratospheres { get; protected set; }
		public List<string> weathers { get; protected set; }

		protected override void DeserializeFromAsset(Asset asset) {
			base.DeserializeFromAsset<PlanetAtmosphereData>(asset);
		}

		public override SerializedData Serialize() {
			// The returned data shares these list instances by reference rather than copying them.
			return new PlanetAtmosphereData {
				stratospheres = stratospheres,
				weathers = weathers,
			};
		}

		public override void Deserialize(SerializedData rawData) {
			var data = rawData.Cast<PlanetAtmosphereData>();

			stratospheres = data.stratospheres;
			weathers = data.weathers;
		}
	}
}
