using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongLoopGroupResource: the ids of its loops.
    /// </summary>
    public class SongLoopGroupData : SerializedData
    {
        public List<string> loops;
    }
}
