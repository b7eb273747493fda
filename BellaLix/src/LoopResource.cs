using AssetSystem;
using Interfaces;
using ResourceSystem;
using RSG;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// A looping sound of a loop group; its id is "loop." + the name of its clip.
    /// </summary>
    public class LoopResource : SerializableResource
    {
        public AudioClip clip { get; protected set; }

        public override IPromise LoadDependencies()
        {
            clip = AssetManager.instance.Load<AudioClip>(id.Substring("loop.".Length));
            return Promise.Resolved();
        }

        public override void Deserialize(SerializedData rawData)
        {
        }

        public override SerializedData Serialize()
        {
            return new SerializedData();
        }
    }
}
