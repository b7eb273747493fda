/*
 * Turns SongPhaseData into a phase the game can read. The constructor runs Deserialize, which
 * copies the scalar fields and builds a new TransitionResource for both the enter and the exit
 * transition. Serialize rebuilds the data and serializes both transitions again. loopGroups is
 * passed by reference in both directions, so the resource and its data share one list.
 */
using System.Collections.Generic;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// One phase of a song: its length, the section and layer it plays, the loop groups (by index) under
    /// it, and the transitions into and out of it.
    /// </summary>
    public class SongPhaseResource : SerializableResource
    {
        public SongPhaseResource(SongPhaseData data)
        {
            Deserialize(data);
        }

        public string name { get; protected set; }

        public bool freeplay { get; protected set; }

        public int layer { get; protected set; }

        public int lengthInMeasures { get; protected set; }

        public List<int> loopGroups { get; protected set; }

        public int section { get; protected set; }

        public TransitionResource enterTransition { get; protected set; }

        public TransitionResource exitTransition { get; protected set; }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongPhaseData>();
            name = data.name;
            freeplay = data.freeplay;
            layer = data.layer;
            lengthInMeasures = data.lengthInMeasures;
            // The list is shared with the data object, not copied, so changing either one changes
            // the other.
            loopGroups = data.loopGroups;
            section = data.section;
            // Each phase builds its own transition objects, so no two phases share one, even when
            // their data matches.
            enterTransition = new TransitionResource(data.enterTransition);
            exitTransition = new TransitionResource(data.exitTransition);
        }

        public override SerializedData Serialize()
        {
            // The transitions are serialized through their own Serialize, so a transition that was
            // changed after loading is saved as it is now.
            return new SongPhaseData()
            {
                name = name,
                freeplay = freeplay,
                layer = layer,
                lengthInMeasures = lengthInMeasures,
                loopGroups = loopGroups,
                section = section,
                enterTransition = enterTransition.Serialize().Cast<TransitionData>(),
                exitTransition = exitTransition.Serialize().Cast<TransitionData>(),
            };
        }
    }
}
