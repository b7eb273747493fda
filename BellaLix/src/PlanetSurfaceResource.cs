/*
 * Wraps a surface's layer name, set by the constructor from embedded data and written back
 * unchanged by Serialize.
 */
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// A planet's surface: the name of its layer.
    /// </summary>
    public class PlanetSurfaceResource : SerializableResource
    {
        public PlanetSurfaceResource(PlanetSurfaceData data)
        {
            // With no parameterless constructor, it can't be loaded by id through ResourceManager
            // and is only built from its template's data.
            Deserialize(data);
        }

        public string layer { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            layer = rawData.Cast<PlanetSurfaceData>().layer;
        }

        public override SerializedData Serialize()
        {
            return new PlanetSurfaceData() { layer = layer };
        }
    }
}
