/*
 * Plain serialized fields for one level's progress, copied to and from LevelUserData.
 */
using UserDataSystem;

namespace BellaLix
{
    public class LevelUserDataData : UserDataData
    {
        public float bestScoreCasual;

        public float bestScoreMastery;

        public bool isSeen;

        public int plays;

        public int playsInDay;

        public int playsInNight;

        public int previousStarsEarned;

        public int starsEarned;
    }
}
