/*
 * Level resource that holds a planet and a song, built from LevelData either by the constructor or
 * from an asset. Deserialize creates new planet and song resources from the data, and Serialize
 * converts them back. LoadDependencies loads the dependencies of both through a single promise.
 */
using AssetSystem;
using Interfaces;
using ResourceSystem;
using RSG;

namespace BellaLix
{
    public class LevelResource : SerializableResource
    {
        public LevelResource(LevelData data)
        {
            Deserialize(data);
        }

        /// <summary>
        /// Leaves planet and song null until Deserialize runs.
        /// </summary>
        public LevelResource()
        {
            // explicit empty constructor
        }

        public PlanetResource planet { get; protected set; }

        public SongResource song { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            base.DeserializeFromAsset<LevelData>(asset);
        }

        public override IPromise LoadDependencies()
        {
            return ResourceManager.instance.LoadDependenciesForResources(planet, song);
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<LevelData>();
            planet = new PlanetResource(data.planet);
            song = new SongResource(data.song);
        }

        public override SerializedData Serialize()
        {
            return new LevelData()
            {
                planet = planet.Serialize().Cast<PlanetData>(),
                song = song.Serialize().Cast<SongData>(),
            };
        }
    }
}
