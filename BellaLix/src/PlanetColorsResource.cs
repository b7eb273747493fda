/*
 * Loads a planet's two colours from their own asset. Deserialize parses each HTML colour string
 * into a Color, and Serialize formats the colours back to HTML strings.
 */
using AssetSystem;
using Interfaces;
using ResourceSystem;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// A planet's two primary colours, a resource of its own that planets share by id.
    /// </summary>
    public class PlanetColorsResource : SerializableResource
    {
        public Color primary1 { get; protected set; }

        public Color primary2 { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            // Without this override the base hook does nothing, and a load through ResourceManager
            // would leave both colours unset.
            DeserializeFromAsset<PlanetColorsData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<PlanetColorsData>();
            primary1 = data.primary1.FromHTML();
            primary2 = data.primary2.FromHTML();
        }

        public override SerializedData Serialize()
        {
            return new PlanetColorsData() { primary1 = primary1.ToHTML(), primary2 = primary2.ToHTML() };
        }
    }
}
