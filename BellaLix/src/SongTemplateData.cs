/*
 * Plain fields for a template. Phases keep their serialized form, and SongTemplateResource wraps
 * each one in a SongPhaseResource.
 */
using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongTemplateResource.
    /// </summary>
    public class SongTemplateData : SerializedData
    {
        public string name;

        public int numSections;

        public int numLayers;

        public List<SongPhaseData> phases;
    }
}
