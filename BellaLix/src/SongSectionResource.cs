/*
 * Wraps a section's channel data. The constructor runs Deserialize, which builds one
 * SongChannelResource for each SongChannelData in order, and Serialize turns each channel back
 * into its data. SongResource loads the channels' own dependencies by gathering the channels of
 * every section.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// A lead's notes for one song section, one channel each.
    /// </summary>
    public class SongSectionResource : SerializableResource
    {
        public SongSectionResource(SongSectionData data)
        {
            Deserialize(data);
        }

        public List<SongChannelResource> channels { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            channels = rawData.Cast<SongSectionData>().channels.Select(channel => new SongChannelResource(channel)).ToList();
        }

        public override SerializedData Serialize()
        {
            return new SongSectionData()
            {
                channels = channels.Select(channel => channel.Serialize().Cast<SongChannelData>()).ToList(),
            };
        }
    }
}
