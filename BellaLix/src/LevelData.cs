/*
 * Serialized form of a level, holding its planet data and song data.
 */
using Interfaces;

namespace BellaLix
{
    public class LevelData : SerializedData
    {
        public PlanetData planet;

        public SongData song;
    }
}
