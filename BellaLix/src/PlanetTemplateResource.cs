/*
 * Builds a planet template from embedded data. Surface and atmosphere resources are created from
 * their nested data at construction, and Serialize nests their serialized forms again.
 */
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// What a planet is made of: its surface and its atmosphere.
    /// </summary>
    public class PlanetTemplateResource : SerializableResource
    {
        public PlanetTemplateResource(PlanetTemplateData data)
        {
            Deserialize(data);
        }

        public PlanetSurfaceResource surface { get; protected set; }

        public PlanetAtmosphereResource atmosphere { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<PlanetTemplateData>();
            // Each part is built as a new object, so deserializing again replaces the previous
            // parts instead of updating them.
            surface = new PlanetSurfaceResource(data.surface);
            atmosphere = new PlanetAtmosphereResource(data.atmosphere);
        }

        public override SerializedData Serialize()
        {
            return new PlanetTemplateData()
            {
                surface = surface.Serialize().Cast<PlanetSurfaceData>(),
                atmosphere = atmosphere.Serialize().Cast<PlanetAtmosphereData>(),
            };
        }
    }
}
