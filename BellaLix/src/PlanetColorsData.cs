using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of PlanetColorsResource: HTML colours.
    /// </summary>
    public class PlanetColorsData : SerializedData
    {
        public string primary1;

        public string primary2;
    }
}
