/*
 * Tests for the odyssey path screen and its navigation block. Each test starts a game through the
 * shared helpers, saves level progress, runs frames and then reads the rendered screen as text.
 * The path tests check the planet overlay labels and which planets open when clicked. They also
 * check the lock hint, which depends on the previous planet's stars and the star inventory. The
 * navigation tests check the NEXT suggestion text, folding and unfolding, and the saved suggestion
 * index, which moves forward only when the suggested level is finished in the suggested mode.
 */
using UnityEngine;
using UserInterface;
using Xunit;
using Mode = BellaLix.SinglePlayerGameplay.GameMode;
using Object = UnityEngine.Object;

namespace BellaLix.Tests
{
    /// <summary>
    /// The odyssey path with its planet overlays and lock rules, and the navigation suggestions
    /// that point the player to the next level.
    /// </summary>
    public class PathAndNavigationTests
    {
        [Fact]
        public void PathShowsPlanetOverlaysAndOpensAnUnlockedPlanet()
        {
            Game.Start();
            OdysseyPathManager.instance.Show();
            // One frame is run before reading the screen, so the assertions see whatever the path
            // has drawn by then.
            Player.RunFrames(1);
            Assert.Equal(ScreenManager.Screen.Path, ScreenManager.instance.current);
            var lumen = Flow.Shown("Lumen");
            Assert.Contains("nameLabel \"Lumen\"", lumen);
            // In a fresh game Lumen has no stars saved yet, so its count reads 0/5.
            Assert.Contains("progressLabel \"0/5\"", lumen);
            Assert.Contains("numberLabel \"1\"", lumen);
            Assert.Contains("lockedLabel \"PLAY PREVIOUS\"", Flow.Shown("Aurelia"));
            // planet.02 is still locked, so clicking its overlay must not bring up a start panel.
            Flow.Node("planet.02").overlay.OnClick();
            Assert.DoesNotContain("Start(Clone)", Player.Screen());
            // planet.01 is open from the start, and clicking it shows the tutorial start panel
            // titled Lumen.
            Flow.Node("planet.01").overlay.OnClick();
            Assert.Contains("titleText \"Lumen\"", Flow.Shown("LevelTutorialStart"));
            // Leaving for the home screen must remove the start panel, and thirty frames give it
            // time to go.
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Home);
            Player.RunFrames(30);
            Assert.DoesNotContain("LevelTutorialStart", Player.Screen());
        }

        [Fact]
        public void NavigationBlockNamesTheSuggestionAndFolds()
        {
            Game.Start();
            OdysseyPathManager.instance.Show();
            Player.RunFrames(1);
            Assert.Contains("\"NEXT: Lumen (NIGHT)\"", Flow.Shown("Navigation(Clone)"));
            // Right after the path opens, Collapse is expected to leave the block expanded, unlike
            // the later Collapse once progress is saved.
            NavigationManager.instance.Collapse();
            Player.RunFrames(30);
            Assert.Contains("state Expanded", Flow.Shown("Navigation(Clone)"));

            // Five stars saved on planet.01 must move the suggestion on to Aurelia.
            Flow.Save("planet.01", 5, 0f, 1f);
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Home);
            Player.RunFrames(30);
            // The navigation block is only present on the path screen.
            Assert.DoesNotContain("Navigation(Clone)", Player.Screen());
            OdysseyPathManager.instance.Show();
            Player.RunFrames(30);
            Assert.Contains("\"NEXT: Aurelia (DAY)\"", Flow.Shown("Navigation(Clone)"));
            // Once the suggestion has moved on, Collapse and Expand do switch the state.
            NavigationManager.instance.Collapse();
            Player.RunFrames(30);
            Assert.Contains("state Collapsed", Flow.Shown("Navigation(Clone)"));
            NavigationManager.instance.Expand();
            Player.RunFrames(30);
            Assert.Contains("state Expanded", Flow.Shown("Navigation(Clone)"));
        }

        /// <summary>
        /// With 0 stars on the previous planet the hint is PLAY PREVIOUS even with 9 in the
        /// inventory. With 5 stars there and 5 in the inventory it reads EARN 1 MORE, and 6 opens
        /// the planet and shows its unlocked group at full alpha.
        /// </summary>
        [Theory]
        [InlineData("planet.03", 0, 9, "PLAY PREVIOUS")]
        [InlineData("planet.03", 5, 5, "EARN 1 MORE")]
        [InlineData("planet.03", 5, 6, null)]
        public void PlanetIsLockedWhileThePreviousHasNoStarsOrStarsAreShort(string id, int previousStars, int inventory, string hint)
        {
            Game.Start();
            var node = Flow.Node(id);
            // The previous planet is found by path index (node.index - 1), so the stars go to
            // whichever planet comes before id on the path.
            Flow.Save(OdysseyPathManager.instance.GetNode(node.index - 1).resource.id, previousStars);
            InventoryManager.instance.starsEarned = inventory;
            OdysseyPathManager.instance.Show();
            Player.RunFrames(1);
            Assert.Equal(hint != null, node.planetResource.GetLocked());
            Assert.Contains(hint == null ? "unlockedGroup alpha=1" : "lockedLabel \"" + hint + "\"", Flow.Shown(node.planetResource.name));
        }

        /// <summary>
        /// With nothing played and index 0, the suggestion is Lumen Mastery. With Lumen done,
        /// planet.02 Casual at 0.8 and 9 stars in stock, it skips to planet.03 Casual. With saved
        /// index 1 and nothing played, it still lands on planet.01 Mastery.
        /// </summary>
        [Theory]
        [InlineData(0, 0f, 0f, 0f, 0, "planet.01 Mastery")]
        [InlineData(0, 1f, 0.8f, 0f, 9, "planet.03 Casual")]
        [InlineData(1, 0f, 0f, 0f, 0, "planet.01 Mastery")]
        public void SuggestionSkipsCompletedAndLockedLevelsAndWraps(int saved, float lumen, float casual, float mastery, int inventory, string expected)
        {
            Game.Empty();
            // The saved stars follow from the fractions: 5 for a played Lumen, 4 for planet.02
            // with mastery, 2 with casual only, and 0 otherwise.
            Flow.Save("planet.01", lumen > 0f ? 5 : 0, 0f, lumen);
            Flow.Save("planet.02", mastery > 0f ? 4 : casual > 0f ? 2 : 0, casual, mastery);
            InventoryManager.instance.starsEarned = inventory;
            // The index is saved before the main scene loads, so it is there when the load
            // happens.
            new NavigationUserData { currentSuggestionIndex = saved }.Save();
            Host.MainScene.Load();
            Player.RunFrames(1);
            Assert.Equal(expected, Flow.Suggestion());
        }

        [Fact]
        public void SuggestionAdvancesOnlyOnTheSuggestedLevelAndMode()
        {
            // Finishing planet.02 Casual and then planet.01 Casual leaves the index at 0. Only
            // planet.01 in Mastery, the first suggestion, moves it to 1.
            Game.Start();
            Flow.Open("planet.02", Mode.Casual);
            Flow.Complete(0.9f);
            Flow.Open("planet.01", Mode.Casual);
            Flow.Complete(0.9f);
            Assert.Equal(0, NavigationUserData.Get().currentSuggestionIndex);
            Flow.Open("planet.01", Mode.Mastery);
            Flow.Complete(0.9f);
            Assert.Equal(1, NavigationUserData.Get().currentSuggestionIndex);
        }
    }
}
