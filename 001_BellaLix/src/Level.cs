namespace BellaLix
{
    /// <summary>
    /// The level being played: its resource, planet and song, and the planet's atmosphere shown by
    /// the PlanetAtmosphere beside it.
    /// </summary>
    public class Level : PooledBehavior
    {
        public LevelResource resource { get; protected set; }

        public PathPlanetResource planetResource { get; protected set; }

        public SinglePlayerGameSong song { get; protected set; }

        public void Initialize(LevelResource level, PathPlanetResource planetResource, SinglePlayerGameSong song)
        {
            resource = level;
            this.planetResource = planetResource;
            this.song = song;
            GetComponent<PlanetAtmosphere>().resource = level.planet.template.atmosphere;
        }
    }
}
