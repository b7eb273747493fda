namespace AssetSystem
{
    /// <summary>
    /// A place assets are found in by id; null when it has none.
    /// </summary>
    public abstract class AssetSource
    {
        public abstract T Load<T>(string id) where T : UnityEngine.Object;
    }
}
