using AssetSystem;
using Interfaces;
using ResourceSystem;
using RSG;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// A one-shot sound played by lead channels; its clip is the asset "clip." + its id.
    /// </summary>
    public class SampleResource : SerializableResource
    {
        public AudioClip clip { get; protected set; }

        public override IPromise LoadDependencies()
        {
            clip = AssetManager.instance.Load<AudioClip>("clip." + id);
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
