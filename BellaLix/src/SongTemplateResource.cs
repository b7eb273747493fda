/*
 * Turns SongTemplateData into a template. The constructor runs Deserialize, which copies the name
 * and the section and layer counts and builds one SongPhaseResource for each phase, keeping their
 * order. Serialize asks each phase to serialize itself, so a round trip rebuilds the same phase
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// A song's form: its name, how many sections and layers it has, and its phases in order.
    /// </summary>
    public class SongTemplateResource : SerializableResource
    {
        public SongTemplateResource(SongTemplateData data)
        {
            Deserialize(data);
        }

        public string name { get; protected set; }

        public int numSections { get; protected set; }

        public int numLayers { get; protected set; }

        public List<SongPhaseResource> phases { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongTemplateData>();
            name = data.name;
            numSections = data.numSections;
            numLayers = data.numLayers;
            // An empty phase list gives an empty template, and a null one throws at Select.
            phases = data.phases.Select(phase => new SongPhaseResource(phase)).ToList();
        }

        public override SerializedData Serialize()
        {
            return new SongTemplateData()
            {
                name = name,
                numSections = numSections,
                numLayers = numLayers,
                phases = phases.Select(phase => phase.Serialize().Cast<SongPhaseData>()).ToList(),
            };
        }
    }
}
