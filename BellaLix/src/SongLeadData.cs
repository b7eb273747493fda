/*
 * Plain data form of a lead part, with its sections nested as their own data.
 */
using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongLeadResource.
    /// </summary>
    public class SongLeadData : SerializedData
    {
        public int numChannels;

        public int notesPerBeat;

        public int numNotes;

        public List<SongSectionData> sections;
    }
}
