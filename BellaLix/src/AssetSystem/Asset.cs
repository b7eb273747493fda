namespace AssetSystem
{
    /// <summary>
    /// A text asset by id, as resources are deserialized from.
    /// </summary>
    public class Asset
    {
        public Asset(string text)
        {
            this.text = text;
        }

        public string text { get; protected set; }
    }
}
