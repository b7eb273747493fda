using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// One suggestion: play a level in a game mode. It is completed once that mode has a best
    /// score, and locked while its planet or, for Mastery, its night mode is.
    /// </summary>
    public class NavigationSuggestionResource : SerializableResource
    {
        public NavigationSuggestionResource(NavigationSuggestionData data)
        {
            Deserialize(data);
        }

        public string levelId { get; protected set; }
        public SinglePlayerGameplay.GameMode gameMode { get; protected set; }

        public PathPlanetNode planet
        {
            get { return (PathPlanetNode)OdysseyPathManager.instance.GetNode(levelId); }
        }

        public bool completed
        {
            get
            {
                var userData = LevelUserData.Get(levelId);
                var bestScore = gameMode == SinglePlayerGameplay.GameMode.Mastery ? userData.bestScoreMastery : userData.bestScoreCasual;
                return bestScore > 0f;
            }
        }

        /// <summary>
        /// A Mastery suggestion is also locked while the default start panel keeps night locked:
        /// fewer than 3 stars on a planet that is not a tutorial.
        /// </summary>
        public bool locked
        {
            get
            {
                var planetResource = planet.planetResource;
                return planetResource.GetLocked() || gameMode == SinglePlayerGameplay.GameMode.Mastery
                    && !planetResource.tutorial && LevelUserData.Get(levelId).starsEarned < 3;
            }
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = (NavigationSuggestionData)rawData;
            levelId = data.levelId;
            gameMode = data.gameMode;
        }

        public override SerializedData Serialize()
        {
            return new NavigationSuggestionData { levelId = levelId, gameMode = gameMode };
        }
    }

    /// <summary>
    /// Serialized suggestion; the game mode is read by name or number.
    /// </summary>
    public class NavigationSuggestionData : SerializedData
    {
        public string levelId;
        public SinglePlayerGameplay.GameMode gameMode;
    }
}
