/*
 * Holds one planet's path settings loaded from PathPlanetData, and answers how many stars the
 * planet offers and whether it is locked. Lock state is not stored; it is computed on each call
 * from InventoryManager's total stars and the previous node in PathManager.
 */
namespace BellaLix {
	using AssetSystem;
	using ConfigSystem;
	using Interfaces;
	using PathSystem;
	using ResourceSystem;
	using UnityEngine;

	public class PathPlanetResource : PathNodeResource {
		public PathPlanetResource(PathPlanetData data) {
			Deserialize(data);
		}

		public string name { get; protected set; }
		public Color color1 { get; protected set; }
		public Color color2 { get; protected set; }
		public int difficulty { get; protected set; }
		public int starsToUnlock { get; protected set; }
		public bool tutorial { get; protected set; }
		public bool giant { get; protected set; }

		public int GetStarsEarnable() {
			// Every planet offers a fixed five stars.
			return 5;
		}

		public int GetStarsToUnlock() {
			var starsEarned = Singleton<InventoryManager>.instance.starsEarned;
			// Stars still needed, floored at zero: needing 10 with 7 earned gives 3, and with 12
			// earned gives 0.
			return Mathf.Max(starsToUnlock - starsEarned, 0);
		}

		public bool GetLocked() {
			var index = Singleton<PathManager>.instance.GetIndexOfNode(id);
			var previousNode = Singleton<PathManager>.instance.GetNode(index - 1);
			var previousPlanetNode = (PathPlanetNode)previousNode;

			// A previous planet with no stars locks this one whatever the total. Without a
			// previous planet node, only the star requirement decides.
			if (previousPlanetNode != null && previousPlanetNode.starsEarned == 0) {
				return true;
			}

			return GetStarsToUnlock() > 0;
		}

		protected override void DeserializeFromAsset(Asset asset) {
			base.DeserializeFromAsset<PathPlanetData>(asset);
		}

		public override void Deserialize(SerializedData rawData) {
			base.Deserialize(rawData);

			var data = rawData as PathPlanetData;

			name = data.name;
			// Colors are stored as HTML strings and converted here; Serialize converts them back
			// with ToHTML.
			color1 = ColorE.FromHTML(data.color1);
			color2 = ColorE.FromHTML(data.color2);
			difficulty = data.difficulty;
			starsToUnlock = data.starsToUnlock;
			tutorial = data.tutorial;
			giant = data.giant;
		}

		public override SerializedData Serialize() {
			// The planet fields are written onto the data object returned by the base serializer.
			var data = base.Serialize() as PathPlanetData;

			data.name = name;
			data.color1 = color1.ToHTML();
			data.color2 = color2.ToHTML();
			data.difficulty = difficulty;
			data.starsToUnlock = starsToUnlock;
			data.tutorial = tutorial;
			data.giant = giant;

			return data;
		}
	}
}
