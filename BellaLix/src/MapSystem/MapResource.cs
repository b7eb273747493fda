/*
 * Loads and saves the galaxy map. Each serialized galaxy becomes a MapGalaxyResource, and
 * serializing turns each one back into MapGalaxyData.
 */
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using BellaLix;
using Interfaces;
using ResourceSystem;

namespace MapSystem
{
    /// <summary>
    /// The galaxy map: its galaxies, each with its solar systems and planets.
    /// </summary>
    public class MapResource : SerializableResource
    {
        public List<MapGalaxyResource> galaxies { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            // The asset text is read as MapData and then handed to Deserialize.
            base.DeserializeFromAsset<MapData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            // The cast throws InvalidCastException if the data is not MapData. This replaces the
            // whole galaxy list.
            galaxies = ((MapData)rawData).galaxies.Select(data => new MapGalaxyResource(data)).ToList();
        }

        public override SerializedData Serialize()
        {
            // galaxies is null until Deserialize has run, and Select then throws
            // ArgumentNullException.
            return new MapData { galaxies = galaxies.Select(galaxy => (MapGalaxyData)galaxy.Serialize()).ToList() };
        }
    }

    /// <summary>
    /// Serialized galaxy map.
    /// </summary>
    public class MapData : SerializedData
    {
        public List<MapGalaxyData> galaxies;
    }
}
