/*
 * Builds a lead part from embedded data: the three counts are copied, and each section becomes a
 * SongSectionResource in order. Serialize reverses this, nesting each section's data again.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// A lead part of a mix: numNotes steps at notesPerBeat, on numChannels channels, for each song section.
    /// </summary>
    public class SongLeadResource : SerializableResource
    {
        public SongLeadResource(SongLeadData data)
        {
            Deserialize(data);
        }

        public int numChannels { get; protected set; }

        public int notesPerBeat { get; protected set; }

        public int numNotes { get; protected set; }

        public List<SongSectionResource> sections { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongLeadData>();
            numChannels = data.numChannels;
            notesPerBeat = data.notesPerBeat;
            numNotes = data.numNotes;
            // A null sections list in the data makes Select throw, so every lead needs a sections
            // entry, even an empty one.
            sections = data.sections.Select(section => new SongSectionResource(section)).ToList();
        }

        public override SerializedData Serialize()
        {
            // Sections are serialized one by one and cast back to SongSectionData, keeping their
            // order.
            return new SongLeadData()
            {
                numChannels = numChannels,
                notesPerBeat = notesPerBeat,
                numNotes = numNotes,
                sections = sections.Select(section => section.Serialize().Cast<SongSectionData>()).ToList(),
            };
        }
    }
}
