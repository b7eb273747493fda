using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongResource; colors is the id of the song's colours.
    /// </summary>
    public class SongData : SerializedData
    {
        public SongTemplateData template;

        public List<SongMixData> mixes;

        public List<SongLoopGroupData> loopGroups;

        public string colors;
    }
}
