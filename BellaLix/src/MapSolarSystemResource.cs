/*
 * Models a solar system node as a list of planets built from MapSolarSystemData, and combines the
 * planets' values into its own stars and lock state. It sits between MapGalaxyResource and
 * MapPlanetResource: the galaxy asks each solar system for these values, and each solar system
 * asks its planets.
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
	public class MapSolarSystemResource : MapNodeResource {
		public MapSolarSystemResource (MapSolarSystemData data) {
			Deserialize(data);
		}
		
		public List<MapPlanetResource> planets { get; protected set; }
		
		public override bool GetLocked () {
			// A solar system stays locked only while every planet is locked. Because the seed is
			// true, an empty list counts as locked.
			return planets.Aggregate(true, (locked, planet) =>
				locked && planet.GetLocked()
			);
		}
		
		public override string GetNodeType () {
			return "Solar System";
		}
		
		public override int GetStarsEarnable () {
			// Sums the per-planet values: three planets worth 5 each give 15 earnable, and planets
			// with 5, 2 and 0 earned give 7.
			return planets.Sum(planet => planet.GetStarsEarnable());
		}
		
		public override int GetStarsEarned () {
			return planets.Sum(planet => planet.GetStarsEarned());
		}
		
		public override int GetStarsToUnlock () {
			// The smallest remaining requirement among the planets, i.e. how close the nearest
			// unlock is.
			return planets.Min(planet => planet.GetStarsToUnlock());
		}
		
		protected override void DeserializeFromAsset (Asset asset) {
			base.DeserializeFromAsset<MapSolarSystemData>(asset);
		}
		
		public override void Deserialize (SerializedData rawData) {
			base.Deserialize(rawData);
			
			MapSolarSystemData data = rawData as MapSolarSystemData;
			
			// Each MapPlanetData becomes its own MapPlanetResource, in the same order.
			planets = data.planets.Select(planetData =>
				new MapPlanetResource(planetData)
			).ToList();
		}
		
		public override SerializedData Serialize () {
			MapNodeData baseData = base.Serialize() as MapNodeData;
			return new MapSolarSystemData {
				id = baseData.id,
				name = baseData.name,
				color1 = baseData.color1,
				color2 = baseData.color2,
				planets = planets.Select(planet =>
					planet.Serialize() as MapPlanetData
				).ToList()
			};
		}
	}
	
	public class MapSolarSystemData : MapNodeData {
		public List<MapPlanetData> planets;
	}
}
