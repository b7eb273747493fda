/*
 * Serialized form of a transition: its length in measures and a list of loop group integers.
 */
using System.Collections.Generic;
using Interfaces;

namespace BellaLix
{
    public class TransitionData : SerializedData
    {
        public int lengthInMeasures;
        public List<int> loopGroups;
    }
}
