using System;
using Interfaces;
using ResourceSystem;

namespace PathSystem
{
    /// <summary>
    /// Runtime form of one path node. Serialize returns the data type the node was read from, so
    /// subclasses can cast it and add their own fields.
    /// </summary>
    public class PathNodeResource : SerializableResource
    {
        protected Type _dataType = typeof(PathNodeData);

        public override void Deserialize(SerializedData rawData)
        {
            _dataType = rawData.GetType();
            id = ((PathNodeData)rawData).id;
        }

        public override SerializedData Serialize()
        {
            var data = (PathNodeData)Activator.CreateInstance(_dataType);
            data.id = id;
            return data;
        }
    }
}
