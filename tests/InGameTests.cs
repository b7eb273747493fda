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
    }
}
