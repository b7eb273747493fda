/*
 * Builds a lead channel from embedded data, keeping the sample id and the step list.
 * LoadDependencies later fetches the shared SampleResource by that id, and that resource's own
 * dependency step loads its clip.
 */
using System.Collections.Generic;
using Interfaces;
using ResourceSystem;
using RSG;

namespace BellaLix
{
    /// <summary>
    /// One channel of a lead section: the sample it plays and its steps (1 plays a note, 0 rests).
    /// </summary>
    public class SongChannelResource : SerializableResource
    {
        protected string _sampleId;

        public SongChannelResource(SongChannelData data)
        {
            Deserialize(data);
        }

        public SampleResource sample { get; protected set; }

        public List<int> sequence { get; protected set; }

        public override IPromise LoadDependencies()
        {
            return ResourceManager.instance.Load<SampleResource>(_sampleId).Then(loaded => { sample = loaded; });
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongChannelData>();
            _sampleId = data.sample;
            // The list is kept by reference rather than copied, so Serialize hands back the same
            // list and a change to one shows in the other.
            sequence = data.sequence;
        }

        public override SerializedData Serialize()
        {
            return new SongChannelData() { sample = _sampleId, sequence = sequence };
        }
    }
}
