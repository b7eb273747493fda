using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongChannelResource; sample is the sample's id.
    /// </summary>
    public class SongChannelData : SerializedData
    {
        public string sample;

        public List<int> sequence;
    }
}
