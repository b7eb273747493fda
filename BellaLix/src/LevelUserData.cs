/*
 * Stored progress for one level, keyed by its id: best score per mode, play counts, stars and a
 * seen flag. Get creates and loads an instance, and callers change its properties and then call
 * Save. Serialize and Deserialize copy the eight values to and from LevelUserDataData. levelId is
 * not among them; it comes from the constructor.
 */
using Interfaces;
using UserDataSystem;

namespace BellaLix
{
    public class LevelUserData : UserData
    {
        /* life cycle */

        public LevelUserData(string levelId)
        {
            this.levelId = levelId;
            // The id also serves as the storage key, which gives each level its own record.
            base.key = levelId;
        }

        /* public */

        public float bestScoreCasual { get; set; }

        public float bestScoreMastery { get; set; }

        public bool isSeen { get; set; }

        public int plays { get; set; }

        public int playsInDay { get; set; }

        public int playsInNight { get; set; }

        public int previousStarsEarned { get; set; }

        public int starsEarned { get; set; }

        public string levelId { get; protected set; }

        public static LevelUserData Get(string levelId)
        {
            // popular factory method to create and load the user data at the same time!
            var newUserData = new LevelUserData(levelId);
            // Each call builds a separate instance, so callers never share one object, and changes
            // made to one instance are not seen by another that is already loaded.
            newUserData.Load();

            return newUserData;
        }

        /* UserData overrides */

        public override SerializedData Serialize()
        {
            return new LevelUserDataData()
            {
                bestScoreCasual = bestScoreCasual,
                bestScoreMastery = bestScoreMastery,
                isSeen = isSeen,
                plays = plays,
                playsInDay = playsInDay,
                playsInNight = playsInNight,
                previousStarsEarned = previousStarsEarned,
                starsEarned = starsEarned,
            };
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<LevelUserDataData>();
            bestScoreCasual = data.bestScoreCasual;
            bestScoreMastery = data.bestScoreMastery;
            isSeen = data.isSeen;
            plays = data.plays;
            playsInDay = data.playsInDay;
            playsInNight = data.playsInNight;
            previousStarsEarned = data.previousStarsEarned;
            starsEarned = data.starsEarned;
        }
    }
}
