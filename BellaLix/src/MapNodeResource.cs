/*
 * Abstract base for map nodes. It holds an id, a name and two colors, and declares the star and
 * lock queries that every node answers. Deserialize and Serialize convert between these properties
 * and MapNodeData, where colors are stored as HTML color strings. Subclasses call the base
 * versions and then add their own fields.
 */
using RSG;
using UnityEngine;
using AssetSystem;
using ResourceSystem;
using MapSystem;
using Interfaces;

namespace BellaLix {
	public abstract class MapNodeResource : SerializableResource {
		protected MapNodeResource () {
		}
		
		public string name { get; protected set; }
		public Color color1 { get; protected set; }
		public Color color2 { get; protected set; }
		
		/// <summary>
		/// In the shown subclasses these queries are computed on every call from child nodes or
		/// user data, so they reflect the latest progress.
		/// </summary>
		public abstract bool GetLocked ();
		
		public abstract string GetNodeType ();
		
		public abstract int GetStarsEarnable ();
		
		public abstract int GetStarsEarned ();
		
		public abstract int GetStarsToUnlock ();
		
		/// <summary>
		/// Loads the asset as MapNodeData; each subclass overrides this to use its own data type.
		/// </summary>
		protected override void DeserializeFromAsset (Asset asset) {
			base.DeserializeFromAsset<MapNodeData>(asset);
		}
		
		public override void Deserialize (SerializedData rawData) {
			MapNodeData data = rawData as MapNodeData;
			
			id = data.id;
			name = data.name;
			color1 = data.color1.FromHTML();
			color2 = data.color2.FromHTML();
		}
		
		public override SerializedData Serialize () {
			return new MapNodeData {
				id = id,
				name = name,
				color1 = color1.ToHTML(),
				color2 = color2.ToHTML()
			};
		}
	}
	
	public class MapNodeData : SerializedData {
		public string id;
		public string name;
		public string color1;
		public string color2;
	}
}
