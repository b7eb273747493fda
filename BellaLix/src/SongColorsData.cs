using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongColorsResource: HTML colours.
    /// </summary>
    public class SongColorsData : SerializedData
    {
        public List<string> channels;
    }
}
