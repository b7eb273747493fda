/*
 * Loads a song's channel colours from their own asset's JSON. Each HTML string becomes a Color in
 * list order, and Serialize turns them back into strings.
 */
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using Interfaces;
using ResourceSystem;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// A song's channel colours, a resource of its own that songs share by id.
    /// </summary>
    public class SongColorsResource : SerializableResource
    {
        public List<Color> channels { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            // Overrides the empty base hook so that a load through ResourceManager parses the
            // asset as SongColorsData.
            DeserializeFromAsset<SongColorsData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            channels = rawData.Cast<SongColorsData>().channels.Select(channel => channel.FromHTML()).ToList();
        }

        public override SerializedData Serialize()
        {
            return new SongColorsData() { channels = channels.Select(channel => channel.ToHTML()).ToList() };
        }
    }
}
