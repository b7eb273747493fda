/*
 * Plain fields that SongMixResource copies in Deserialize and writes back in Serialize, with each
 * lead kept in its serialized form.
 */
using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongMixResource.
    /// </summary>
    public class SongMixData : SerializedData
    {
        public string name;

        public float tempo;

        public int beatsPerMeasure;

        public List<SongLeadData> leads;
    }
}
