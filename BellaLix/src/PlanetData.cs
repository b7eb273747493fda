using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of PlanetResource: its template and the id of its colours.
    /// </summary>
    public class PlanetData : SerializedData
    {
        public PlanetTemplateData template;

        public string colors;
    }
}
