/*
 * Holds a loop group as a list of loop ids until LoadDependencies turns them into loaded
 * LoopResources. Deserialize, which the constructor runs, stores the id list, and Serialize hands
 * that same list back, so the ids survive a round trip whether or not loading has happened.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;
using RSG;

namespace BellaLix
{
    /// <summary>
    /// Loops that play together, loaded by id as dependencies.
    /// </summary>
    public class SongLoopGroupResource : SerializableResource
    {
        protected List<string> _loopIds;

        public SongLoopGroupResource(SongLoopGroupData data)
        {
            Deserialize(data);
        }

        public List<LoopResource> loops { get; protected set; }

        public override IPromise LoadDependencies()
        {
            // The list is pre-sized with nulls so each load writes its own slot by index, and the
            // loops keep the order of the ids whatever order the loads finish in.
            loops = new LoopResource[_loopIds.Count].ToList();
            return Promise.All(_loopIds.Select((loopId, index) =>
                ResourceManager.instance.Load<LoopResource>(loopId).Then(loaded => { loops[index] = loaded; })));
        }

        public override void Deserialize(SerializedData rawData)
        {
            _loopIds = rawData.Cast<SongLoopGroupData>().loops;
        }

        public override SerializedData Serialize()
        {
            return new SongLoopGroupData() { loops = _loopIds };
        }
    }
}
