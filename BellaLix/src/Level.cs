namespace BellaLix
{
    /// <summary>
    /// The level being played: its resource and planet, and the planet's atmosphere shown by the
    /// PlanetAtmosphere beside it.
    /// </summary>
    public class Level : PooledBehavior
    {
        public LevelResource resource { get; protected set; }

        public PathPlanetResource planetResource { get; protected set; }

        public void Initialize(LevelResource level, PathPlanetResource planetResource, SinglePlayerGameSong song)
        {
            resource = level;
            this.planetResource = planetResource;
            GetComponent<PlanetAtmosphere>().resource = level.planet.template.atmosphere;
        }
    }
}
