using ConductorSystem;
using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// The song of the level being played, with its beat grid; progressPercent is the conductor's
    /// beat over the song's length in beats.
    /// </summary>
    public class SinglePlayerGameSong : PooledBehavior
    {
        [SerializeField] protected Grid _grid;

        protected SongResource _song;

        public bool blindnessEnabled { get; set; }

        public float progressPercent
        {
            get
            {
                var measures = 0;
                foreach (var phase in _song.template.phases)
                {
                    measures += phase.lengthInMeasures;
                }
                return (float)(Conductor.instance.beat / (measures * _song.mixes[0].beatsPerMeasure));
            }
        }

        public void Initialize(SongResource song)
        {
            _song = song;
            _grid.beatsPerMeasure = song.mixes[0].beatsPerMeasure;
        }

        public override void OnReclaim()
        {
            base.OnReclaim();

            _grid.OnOwnerReclaim();
        }
    }
}
