/*
 * Runs the game's own TestBehavior checks inside xunit. Each one is added to a new object in an
 * empty scene, five frames are run, and then its passed and failed flags are asserted. A third
 * test loads a level resource, rebuilds a copy from its serialized data and loads the copy's
 * dependencies. It then expects the copy to serialize identically and to carry the same planet
 * colour and song sample.
 */
using Newtonsoft.Json;
using ResourceSystem;
using TestSystem;
using UnityEngine;
using Xunit;

namespace BellaLix.Tests
{
    /// <summary>
    /// The game's own in-game tests, run as the engine runs them.
    /// </summary>
    public class InGameTests
    {
        /// <summary>
        /// The behaviour is read after exactly five frames, so anything it would only record later
        /// counts as not passed.
        /// </summary>
        static TestBehavior Run<T>() where T : TestBehavior
        {
            Game.Empty();
            var test = new GameObject(typeof(T).Name).AddComponent<T>();
            Player.RunFrames(5);
            return test;
        }

        [Fact]
        public void SavedProgressRoundTrips()
        {
            var test = Run<UserDataTests>();
            Assert.True(test.passed);
            Assert.False(test.failed);
        }

        [Fact]
        public void LevelDataLoadsWithPlanetAndSong()
        {
            var test = Run<LevelResourceTests_Load>();
            Assert.True(test.passed);
            Assert.False(test.failed);
        }

        [Fact]
        public void LevelDataWrittenBackReadsTheSame()
        {
            Game.Empty();
            LevelResource level = null;
            // level is only assigned inside the Then callback, so a frame runs before level is
            // read on the next line.
            ResourceManager.instance.Load<LevelResource>("level.test").Then(resource => level = resource);
            Player.RunFrames(1);
            var copy = new LevelResource(level.Serialize().Cast<LevelData>());
            var loaded = false;
            copy.LoadDependencies().Then(() => loaded = true);
            Player.RunFrames(1);
            Assert.True(loaded);
            Assert.Equal(JsonConvert.SerializeObject(level.Serialize()), JsonConvert.SerializeObject(copy.Serialize()));
            Assert.Equal("#482FA8FF", copy.planet.colors.primary1.ToHTML());
            Assert.Equal("clip.sample.kit2.snare01", copy.song.mixes[0].leads[0].sections[0].channels[0].sample.clip.name);
        }
    }
}
