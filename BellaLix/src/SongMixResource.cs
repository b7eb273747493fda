/*
 * Builds a playable mix from SongMixData. The constructor runs Deserialize, which copies the name,
 * tempo and beats per measure and wraps each lead's data in a SongLeadResource. Serialize reverses
 * this by asking each lead to serialize itself, so a round trip keeps the leads in order.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// One way to play a song (e.g. "Easy"): its tempo, measure and leads.
    /// </summary>
    public class SongMixResource : SerializableResource
    {
        public SongMixResource(SongMixData data)
        {
            Deserialize(data);
        }

        public string name { get; protected set; }

        public float tempo { get; protected set; }

        public int beatsPerMeasure { get; protected set; }

        public List<SongLeadResource> leads { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongMixData>();
            name = data.name;
            tempo = data.tempo;
            beatsPerMeasure = data.beatsPerMeasure;
            // Leads become resources here, not in a load step. A null leads list in the data
            // throws at Select.
            leads = data.leads.Select(lead => new SongLeadResource(lead)).ToList();
        }

        public override SerializedData Serialize()
        {
            return new SongMixData()
            {
                name = name,
                tempo = tempo,
                beatsPerMeasure = beatsPerMeasure,
                leads = leads.Select(lead => lead.Serialize().Cast<SongLeadData>()).ToList(),
            };
        }
    }
}
