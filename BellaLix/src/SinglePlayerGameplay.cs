// Stands in for the note-judging gameplay, which would outgrow all its callers.
using ConductorSystem;

namespace BellaLix
{
    /// <summary>
    /// Stands in for the note-judging gameplay, which would outgrow all its callers: Initialize
    /// keeps the mode and clears the run; Welcome starts the conductor and Goodbye
    /// stops it. The score (0 to 1) and note counts are set by whoever plays the run.
    /// </summary>
    public class SinglePlayerGameplay : PooledBehavior
    {
        public enum GameMode
        {
            Casual,
            Mastery
        }

        public GameMode gameMode { get; protected set; }

        public float score;
        public int numNotesEncountered;
        public int numNotesHitPerfect;
        public int numNotesHitImperfect;
        public int numNotesMissed;
        public int numExtraHits;

        public void Initialize(Level level, SinglePlayerGameSong song, GameMode gameMode)
        {
            this.gameMode = gameMode;
            score = 0f;
            numNotesEncountered = numNotesHitPerfect = numNotesHitImperfect = numNotesMissed = numExtraHits = 0;
        }

        public void Welcome()
        {
            Conductor.instance.Restart();
        }

        public void Goodbye()
        {
            Conductor.instance.Stop();
        }
    }
}
