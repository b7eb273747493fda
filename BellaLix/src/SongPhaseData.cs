/*
 * Plain fields for one phase. loopGroups holds ints rather than ids, and the two transitions stay
 * in serialized form until SongPhaseResource wraps them.
 */
using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    /// <summary>
    /// Serialized form of SongPhaseResource.
    /// </summary>
    public class SongPhaseData : SerializedData
    {
        public string name;

        public bool freeplay;

        public int layer;

        public int lengthInMeasures;

        public List<int> loopGroups;

        public int section;

        public TransitionData enterTransition;

        public TransitionData exitTransition;
    }
}
