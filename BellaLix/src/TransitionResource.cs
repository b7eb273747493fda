/*
 * Resource wrapper for TransitionData. On deserialize it assigns the data's measure length and
 * loop group list to its own properties, and on serialize it builds a new TransitionData from
 * them. It can be constructed empty or filled directly from a data object.
 */
using AssetSystem;
using Interfaces;
using ResourceSystem;
using System.Collections.Generic;

namespace BellaLix
{
    public class TransitionResource : SerializableResource
    {
        public TransitionResource(TransitionData data)
        {
            Deserialize(data);
        }
        public TransitionResource()
        {
        }

        public int lengthInMeasures { get; protected set; }

        public List<int> loopGroups { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            DeserializeFromAsset<TransitionData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            TransitionData data = rawData.Cast<TransitionData>();
            lengthInMeasures = data.lengthInMeasures;
            loopGroups = data.loopGroups;
        }

        public override SerializedData Serialize()
        {
            // The new data object holds the same loopGroups list instance as this resource, not a
            // new list, so changing the list through either one shows in both.
            return new TransitionData()
            {
                lengthInMeasures = lengthInMeasures,
                loopGroups = loopGroups
            };
        }
    }
}
