using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of PlanetTemplateResource.
    /// </summary>
    public class PlanetTemplateData : SerializedData
    {
        public PlanetSurfaceData surface;

        public PlanetAtmosphereData atmosphere;
    }
}
