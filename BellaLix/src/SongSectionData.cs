using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongSectionResource.
    /// </summary>
    public class SongSectionData : SerializedData
    {
        public List<SongChannelData> channels;
    }
}
