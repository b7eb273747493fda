using AssetSystem;
using Interfaces;
using Newtonsoft.Json;
using RSG;

namespace ResourceSystem
{
    /// <summary>
    /// Game data with an id, read from its data (or its asset's JSON) and written back to data.
    /// </summary>
    public abstract class SerializableResource
    {
        public string id { get; protected internal set; }

        protected virtual void DeserializeFromAsset(Asset asset)
        {
        }

        protected void DeserializeFromAsset<T>(Asset asset) where T : SerializedData
        {
            Deserialize(JsonConvert.DeserializeObject<T>(asset.text));
        }

        internal void LoadFromAsset(Asset asset)
        {
            DeserializeFromAsset(asset);
        }

        public virtual IPromise LoadDependencies()
        {
            return Promise.Resolved();
        }

        public abstract SerializedData Serialize();

        public abstract void Deserialize(SerializedData rawData);
    }
}
