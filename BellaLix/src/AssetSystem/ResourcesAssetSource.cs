using UnityEngine;

namespace AssetSystem
{
    /// <summary>
    /// Finds assets in the Resources folders, by id as path.
    /// </summary>
    public class ResourcesAssetSource : AssetSource
    {
        public override T Load<T>(string id)
        {
            return Resources.Load<T>(id);
        }
    }
}
