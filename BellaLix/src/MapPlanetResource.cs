/*
 * Models a single planet, the leaf of the map tree, with a difficulty, an unlock threshold and a
 * tutorial flag read from MapPlanetData. Its stars earned and play count come from the saved
 * LevelUserData for its id. Its lock state compares the threshold against the player's total stars
 * held by InventoryManager.
 */
using RSG;
using UnityEngine;
using AssetSystem;
using ResourceSystem;
using MapSystem;
using Interfaces;

namespace BellaLix {
	public class MapPlanetResource : MapNodeResource {
		public MapPlanetResource (MapPlanetData data) {
			Deserialize(data);
		}
		
		public int difficulty { get; protected set; }
		public int starsToUnlock { get; protected set; }
		public bool tutorial { get; protected set; }
		
		public override bool GetLocked () {
			// A planet stays locked while any stars are still needed, so it unlocks once the
			// inventory total reaches starsToUnlock.
			return GetStarsToUnlock() > 0;
		}
		
		public override string GetNodeType () {
			return "Planet";
		}
		
		public int GetPlays () {
			LevelUserData userData = LevelUserData.Get(id);
			
			// A missing record counts as 0 plays; GetStarsEarned treats it the same way.
			if(userData == null) {
				return 0;
			}
			
			return userData.plays;
		}
		
		public override int GetStarsEarnable () {
			// Every planet offers a fixed 5 stars, so a solar system with 3 planets has 15 stars
			// earnable.
			return 5;
		}
		
		public override int GetStarsEarned () {
			LevelUserData userData = LevelUserData.Get(id);
			
			if(userData == null) {
				return 0;
			}
			
			return userData.starsEarned;
		}
		
		public override int GetStarsToUnlock () {
			int starsEarned = InventoryManager.instance.starsEarned;
			
			// Stars still missing, clamped at 0: with starsToUnlock at 12, 9 stars earned gives 3
			// and 15 stars earned gives 0.
			return Mathf.Max(starsToUnlock - starsEarned, 0);
		}
		
		protected override void DeserializeFromAsset (Asset asset) {
			base.DeserializeFromAsset<MapPlanetData>(asset);
		}
		
		public override void Deserialize (SerializedData rawData) {
			base.Deserialize(rawData);
			
			MapPlanetData data = rawData as MapPlanetData;
			
			difficulty = data.difficulty;
			starsToUnlock = data.starsToUnlock;
			tutorial = data.tutorial;
		}
		
		public override SerializedData Serialize () {
			MapNodeData baseData = base.Serialize() as MapNodeData;
			// base.Serialize returns the plain base type, so its fields are copied into a new
			// MapPlanetData.
			MapPlanetData data = new MapPlanetData {
				id = baseData.id,
				name = baseData.name,
				color1 = baseData.color1,
				color2 = baseData.color2
			};
			
			data.difficulty = difficulty;
			data.starsToUnlock = starsToUnlock;
			data.tutorial = tutorial;
			
			return data;
		}
	}
	
	public class MapPlanetData : MapNodeData {
		public int difficulty;
		public int starsToUnlock;
		public bool tutorial;
	}
}
