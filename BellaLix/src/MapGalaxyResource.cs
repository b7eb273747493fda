/*
 * Models a galaxy map node as a list of solar systems built from MapGalaxyData, and derives every
 * star and lock value from those children. The constructor deserializes at once, creating one
 * MapSolarSystemResource per entry in order. Serialize rebuilds the same tree of data objects.
 */
using RSG;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssetSystem;
using ResourceSystem;
using MapSystem;
using Interfaces;

namespace BellaLix {
	public class MapGalaxyResource : MapNodeResource {
		public MapGalaxyResource (MapGalaxyData data) {
			Deserialize(data);
		}
		
		public List<MapSolarSystemResource> solarSystems { get; protected set; }
		
		public override bool GetLocked () {
			// A galaxy stays locked only while every solar system is locked, so a single unlocked
			// system unlocks it. Because the seed is true, an empty list counts as locked.
			return solarSystems.Aggregate(true, (locked, solarSystem) =>
				locked && solarSystem.GetLocked()
			);
		}
		
		public override string GetNodeType () {
			return "Galaxy";
		}
		
		public override int GetStarsEarnable () {
			return solarSystems.Sum(solarSystem => solarSystem.GetStarsEarnable());
		}
		
		public override int GetStarsEarned () {
			return solarSystems.Sum(solarSystem => solarSystem.GetStarsEarned());
		}
		
		public override int GetStarsToUnlock () {
			// Returns the fewest stars still needed by any solar system: systems needing 4, 0 and
			// 7 give 0.
			return solarSystems.Min(solarSystem => solarSystem.GetStarsToUnlock());
		}
		
		protected override void DeserializeFromAsset (Asset asset) {
			base.DeserializeFromAsset<MapGalaxyData>(asset);
		}
		
		public override void Deserialize (SerializedData rawData) {
			base.Deserialize(rawData);
			
			// The cast result is used unchecked, so rawData must be a MapGalaxyData.
			MapGalaxyData data = rawData as MapGalaxyData;
			
			solarSystems = data.solarSystems.Select(solarSystemData =>
				new MapSolarSystemResource(solarSystemData)
			).ToList();
		}
		
		public override SerializedData Serialize () {
			MapNodeData baseData = base.Serialize() as MapNodeData;
			// base.Serialize yields only a plain MapNodeData, so its shared fields are copied into
			// a new MapGalaxyData together with the serialized children.
			return new MapGalaxyData {
				id = baseData.id,
				name = baseData.name,
				color1 = baseData.color1,
				color2 = baseData.color2,
				solarSystems = solarSystems.Select(solarSystem =>
					solarSystem.Serialize() as MapSolarSystemData
				).ToList()
			};
		}
	}
	
	public class MapGalaxyData : MapNodeData {
		public List<MapSolarSystemData> solarSystems;
	}
}
