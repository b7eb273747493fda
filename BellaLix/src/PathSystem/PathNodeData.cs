using Interfaces;

namespace PathSystem
{
    /// <summary>
    /// Serialized fields shared by every path node.
    /// </summary>
    public class PathNodeData : SerializedData
    {
        public string id;
    }
}
