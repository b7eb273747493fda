using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of PlanetSurfaceResource.
    /// </summary>
    public class PlanetSurfaceData : SerializedData
    {
        public string layer;
    }
}
