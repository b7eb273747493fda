using System.Collections.Generic;
using UnityEngine;

namespace AssetSystem
{
    /// <summary>
    /// Finds assets by id, asking its sources in order; it starts with a ResourcesAssetSource.
    /// </summary>
    public class AssetManager : Singleton<AssetManager>
    {
        protected List<AssetSource> _sources = new List<AssetSource>();

        public void AddSource(AssetSource source)
        {
            _sources.Add(source);
        }

        /// <summary>
        /// The text asset with this id, or null.
        /// </summary>
        public Asset Load(string id)
        {
            var textAsset = Load<TextAsset>(id);
            return textAsset == null ? null : new Asset(textAsset.text);
        }

        public T Load<T>(string id) where T : UnityEngine.Object
        {
            foreach (var source in _sources)
            {
                var loaded = source.Load<T>(id);
                if (loaded != null)
                {
                    return loaded;
                }
            }
            return null;
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            AddSource(new ResourcesAssetSource());
        }
    }
}
