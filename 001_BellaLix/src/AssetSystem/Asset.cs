namespace AssetSystem
{
    /// <summary>
    /// A text asset by id, as resources are deserialized from.
    /// </summary>
    public class Asset
    {
        public Asset(string id, string text)
        {
            this.id = id;
            this.text = text;
        }

        public string id { get; protected set; }

        public string text { get; protected set; }
    }
}
