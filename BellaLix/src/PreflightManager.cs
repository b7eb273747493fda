using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// Gets a level ready to play: loads the level of the planet and starts it; a level that cannot
    /// load ends in LevelManager's error handling.
    /// </summary>
    public class PreflightManager : Singleton<PreflightManager>
    {
        public void Show(PathPlanetResource planet, SinglePlayerGameplay.GameMode gameMode)
        {
            ResourceManager.instance.Load<LevelResource>(planet.id)
                .Then(level => LevelManager.instance.StartLevel(planet, level, gameMode))
                .Catch(error => LevelManager.instance.StartCoroutine("HandleError", error));
        }
    }
}
