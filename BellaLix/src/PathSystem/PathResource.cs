/*
 * Reads a path from its asset's JSON as PathData and builds one PathPlanetResource per planet
 * entry, in stored order. Serialize maps each planet back to PathPlanetData the same way, so a
 * round trip keeps the order that PathManager uses for node indices and positions.
 */
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using BellaLix;
using Interfaces;
using ResourceSystem;

namespace PathSystem
{
    /// <summary>
    /// A path: its planets in path order.
    /// </summary>
    public class PathResource : SerializableResource
    {
        public List<PathPlanetResource> planets { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            base.DeserializeFromAsset<PathData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            planets = ((PathData)rawData).planets.Select(data => new PathPlanetResource(data)).ToList();
        }

        public override SerializedData Serialize()
        {
            return new PathData { planets = planets.Select(planet => (PathPlanetData)planet.Serialize()).ToList() };
        }
    }

    /// <summary>
    /// Serialized path: the planets' data in path order.
    /// </summary>
    public class PathData : SerializedData
    {
        public List<PathPlanetData> planets;
    }
}
