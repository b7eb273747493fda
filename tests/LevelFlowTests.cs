/*
 * Drives a level from the main scene through the Flow helpers. These select a planet on the path,
 * open or play its level, complete it with a chosen score and save level records, and each is
 * followed by a fixed number of frames. The tests then read manager state and the text dump of the
 * screen, either whole or cut to one object's block by Flow.Shown. Worked values pin the star and
 * best-score rules, stamina spending, difficulty bands, the pause window, the loading cover and
 * the end screen's chain of prompts. Each test begins with Game.Start, so scene and saved data are
 * fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ColorSystem;
using MaterialUI;
using StaminaSystem;
using UnityEngine;
using Xunit;
using Mode = BellaLix.SinglePlayerGameplay.GameMode;
using Object = UnityEngine.Object;

namespace BellaLix.Tests
{
    /// <summary>
    /// A level from its start panel to its end screen: opening, playing, completing, pausing and
    /// the loading cover, with the star, stamina and difficulty rules they rest on.
    /// </summary>
    public class LevelFlowTests
    {
        [Fact]
        public void StartPanelShowsThePlanetAndPlays()
        {
            Game.Start();
            // Five stars are saved on the first planet before the second is selected. The panel is
            // then expected to show Aurelia at medium difficulty, with casual open and mastery
            // locked.
            Flow.Save("planet.01", 5);
            Flow.Select("planet.02");
            var panel = Flow.Shown("LevelDefaultStart");
            Assert.Contains("titleText \"Aurelia\"", panel);
            Assert.Contains("difficultyText \"MEDIUM\"", panel);
            Assert.Contains("playButtonText \"PLAY DAY\"", panel);
            Assert.Contains("placeholderStar4LockImage", panel);
            Assert.DoesNotContain("lockImage", Flow.Shown("casualModeButton"));
            Assert.Contains("lockImage", Flow.Shown("masteryModeButton"));
            // Mastery is still locked, so clicking it must not change the mode: the level that
            // opens after Play is expected in Casual.
            Object.FindObjectOfType<LevelDefaultStartUI>().OnMasteryButtonClicked();
            Object.FindObjectOfType<LevelDefaultStartUI>().OnPlayButtonClicked();
            // The play button is expected to turn non-interactable at once, before any frame runs.
            Assert.Contains("playButton not interactable", Flow.Shown("LevelDefaultStart"));
            Player.RunFrames(120);
            Assert.Equal(Mode.Casual, LevelManager.instance.gameplay.gameMode);
        }

        [Fact]
        public void OpeningALevelSpendsStaminaUnderTheCoverAndStartsIt()
        {
            Game.Start();
            Flow.Save("planet.01", 5);
            Flow.Select("planet.02");
            // This opens through the start panel's play button rather than through Flow.Play, so
            // the state partway through the opening can be checked.
            Object.FindObjectOfType<LevelStartUI>().OnPlayButtonClicked();
            Player.RunFrames(30);
            // From fresh data one open leaves 4 stamina. The stamina test below likewise reaches 0
            // after spending 4 and opening once.
            Assert.Equal(4, StaminaManager.instance.staminaAvailable);
            // Thirty frames in, the level is not yet current while the cover's alpha is between
            // 0.1 and 0.9. So the stamina is spent under a half-faded cover, before the level
            // exists.
            Assert.Null(LevelManager.instance.current);
            Assert.InRange(LoadingManager.instance.backgroundAlpha, 0.1f, 0.9f);
            // After 150 more frames the level is current and the screen is Level. The primary
            // colour is taken from the planet's resource, the camera sits at (0, 2, -4) and one
            // play in the day is recorded.
            Player.RunFrames(150);
            Assert.Equal("planet.02", LevelManager.instance.current.resource.id);
            Assert.Equal(ScreenManager.Screen.Level, ScreenManager.instance.current);
            Assert.Equal(Flow.Node("planet.02").planetResource.color1, ColorManager.instance.primaryColor1);
            Assert.Equal(new Vector3(0f, 2f, -4f), Camera.main.transform.position);
            Assert.Equal(1, LevelUserData.Get("planet.02").playsInDay);
            var screen = Player.Screen();
            Assert.Contains("SinglePlayerGameSong(Clone)", screen);
            Assert.Contains("SinglePlayerGameplay(Clone)", screen);
            // Once the level runs, the cover's background and the start panel are both gone from
            // the screen.
            Assert.DoesNotContain("backgroundRenderer", screen);
            Assert.DoesNotContain("LevelDefaultStart", screen);
        }

        [Fact]
        public void CompletingALevelSavesStarsAndShowsItsStats()
        {
            Game.Start();
            // Casual best 0 and mastery best 1 are saved on the first planet; only planet.02 is
            // scored here.
            Flow.Save("planet.01", 5, 0f, 1f);
            // The inventory total is set directly so that the gain can be read. It is 5 before and
            // 7 after, because 0.8 in casual earns planet.02 its 2 stars.
            InventoryManager.instance.starsEarned = 5;
            Flow.Play("planet.02");
            var gameplay = LevelManager.instance.gameplay;
            // The note counts are set before completion, and the end screen shows them as NOTES:
            // 100 and 70 perfect, with 0.8 shown as score 80.
            gameplay.numNotesEncountered = 100;
            gameplay.numNotesHitPerfect = 70;
            Flow.Complete(0.8f);
            var record = LevelUserData.Get("planet.02");
            Assert.Equal(0.8f, record.bestScoreCasual);
            Assert.Equal(2, record.starsEarned);
            Assert.Equal(7, InventoryManager.instance.starsEarned);
            var end = Flow.Shown("LevelEnd(Clone)");
            Assert.Contains("numNotesText \"NOTES: 100\"", end);
            Assert.Contains("perfectText \"70\"", end);
            Assert.Contains("scoreText \"80\"", end);
            // Completing also moves the navigation suggestion; index 2 is expected afterwards.
            Assert.Equal(2, NavigationUserData.Get().currentSuggestionIndex);
        }

        [Fact]
        public void EndScreenContinuesThroughPromptsToThePathOrReplays()
        {
            Game.Start();
            // With consent accepted and the install time backdated three days, the first Continue
            // is expected to show the rating request instead of leaving the end screen.
            Object.FindObjectOfType<PrivacySystem.ConsentUI>().OnAcceptClicked();
            PlayerPrefs.SetString(AnalyticsSystem.AnalyticsManager.InstallTimeKey, DateTime.UtcNow.AddDays(-3).Ticks.ToString());
            Flow.Save("planet.01", 5);
            Flow.Play("planet.02");
            Flow.Complete(0.9f);
            // Each Continue shows the next prompt: first the rating request, then the notification
            // request. Only the third Continue goes to the path.
            Object.FindObjectOfType<LevelEndUI>().OnContinueClicked();
            Assert.Contains("RatingRequestMessage(Clone)", Player.Screen());
            Object.FindObjectOfType<RatingRequest>().OnReviewNoClicked();
            Object.FindObjectOfType<LevelEndUI>().OnContinueClicked();
            Assert.Contains("NotificationRequestMessage(Clone)", Player.Screen());
            Object.FindObjectOfType<NotificationRequestUI>().OnDismissClicked();
            Object.FindObjectOfType<LevelEndUI>().OnContinueClicked();
            Player.RunFrames(40);
            Assert.Equal(ScreenManager.Screen.Path, ScreenManager.instance.current);
            Assert.DoesNotContain("LevelEnd(Clone)", Player.Screen());
            // The planet's meter on the path does not show 60% on arrival, but only after 120 more
            // frames, so its fill moves over frames.
            Assert.DoesNotContain("fill 60%", Flow.Shown("Aurelia"));
            Player.RunFrames(120);
            Assert.Contains("progressMeter fill 60%", Flow.Shown("Aurelia"));

            // Completing a second time and pressing Replay is expected to close the level and,
            // within 30 frames, show the same planet's start panel again.
            Flow.Play("planet.02");
            Flow.Complete(0.9f);
            Object.FindObjectOfType<LevelEndUI>().OnReplayClicked();
            Player.RunFrames(30);
            Assert.Null(LevelManager.instance.current);
            Assert.Contains("titleText \"Aurelia\"", Flow.Shown("LevelDefaultStart"));
        }

        [Fact]
        public void EscapePausesAndThePauseWindowResumesRestartsExitsOrOpensTheMenu()
        {
            Game.Start();
            Flow.Play("planet.01");
            // The key press is read during a frame, so one frame runs before the pause is checked.
            // Resume, by contrast, restores the time scale with no frame.
            Player.PressKey(KeyCode.Escape);
            Player.RunFrames(1);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("LevelPauseUI", Player.Screen());
            Object.FindObjectOfType<LevelPauseUI>().OnResumePressed();
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("LevelPauseUI", Player.Screen());

            // PauseLevel opens the same pause window without the key.
            LevelManager.instance.PauseLevel();
            // Restart returns the time scale to 1 and closes the level. It shows the planet.01
            // start panel, which for this planet is the tutorial panel titled Lumen.
            Object.FindObjectOfType<LevelPauseUI>().OnRestartPressed();
            Player.RunFrames(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(LevelManager.instance.current);
            Assert.Contains("titleText \"Lumen\"", Flow.Shown("LevelTutorialStart"));

            Flow.Play("planet.01");
            LevelManager.instance.PauseLevel();
            // Menu is expected to bring up the main menu straight away, while the level is still
            // paused.
            Object.FindObjectOfType<LevelPauseUI>().OnMenuPressed();
            Assert.Contains("MainMenuUI", Player.Screen());
            var menu = Object.FindObjectOfType<MainMenuUI>();
            menu.ShowPath();
            // Right after ShowPath the credits button is expected to be disabled, before the frame
            // that switches to the path, resets the time scale and drops the level.
            Assert.False(Game.Field<UIButton>(menu, "_creditsButton").interactable);
            Player.RunFrames(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(ScreenManager.Screen.Path, ScreenManager.instance.current);
            Assert.Null(LevelManager.instance.current);
            Assert.DoesNotContain("LevelPauseUI", Player.Screen());
        }

        [Fact]
        public void LoadingCoverShowsPulsesAndHides()
        {
            Game.Start();
            // Ninety frames after Hide, the cover's background is gone from the screen. After
            // Show, 100 frames bring it to full alpha.
            LoadingManager.instance.Hide();
            Player.RunFrames(90);
            Assert.DoesNotContain("backgroundRenderer", Player.Screen());
            LoadingManager.instance.Show();
            Player.RunFrames(100);
            Assert.Contains("backgroundRenderer gradient alpha 1", Player.Screen());
            var alphas = new List<float>();
            // Sixty single-frame samples of the loading text alpha are taken. The lowest is
            // expected near 0.35 and the highest near 0.74, so the text pulses without ever fading
            // out while the cover is up.
            for (int i = 0; i < 60; i++)
            {
                Player.RunFrames(1);
                alphas.Add(LoadingManager.instance.loadingTextAlpha);
            }
            Assert.InRange(alphas.Min(), 0.34f, 0.37f);
            Assert.InRange(alphas.Max(), 0.72f, 0.76f);
            LoadingManager.instance.Hide();
            Player.RunFrames(90);
            // After Hide the text alpha ends at 0, together with the background.
            Assert.Equal(0f, LoadingManager.instance.loadingTextAlpha);
            Assert.DoesNotContain("backgroundRenderer", Player.Screen());
        }

        /// <summary>
        /// Each row gives the planet, the mode, the saved best in that mode, the saved stars, the
        /// completion score and the stars expected afterwards. In casual from 0 stars, 0.49 gives
        /// 0, 0.5 gives 1 and 0.75 gives 2, and 0.9 with 1 saved gives 3. In mastery with 3 saved,
        /// 0.75 gives 4 and 0.9 gives 5. A lower score keeps the saved stars, and planet.01 in
        /// mastery reaches 5 even at 0.1.
        /// </summary>
        [Theory]
        [InlineData("planet.02", Mode.Casual, 0f, 0, 0.49f, 0)]
        [InlineData("planet.02", Mode.Casual, 0f, 0, 0.5f, 1)]
        [InlineData("planet.02", Mode.Casual, 0f, 0, 0.75f, 2)]
        [InlineData("planet.02", Mode.Casual, 0f, 1, 0.9f, 3)]
        [InlineData("planet.02", Mode.Mastery, 0f, 3, 0.75f, 4)]
        [InlineData("planet.02", Mode.Mastery, 0f, 3, 0.9f, 5)]
        [InlineData("planet.02", Mode.Casual, 0.9f, 3, 0.6f, 3)]
        [InlineData("planet.02", Mode.Mastery, 0.8f, 5, 0.5f, 5)]
        [InlineData("planet.01", Mode.Mastery, 0f, 0, 0.1f, 5)]
        public void CompletionKeepsTheBestScoreAndAddsNewStars(string id, Mode mode, float best, int stars, float score, int expected)
        {
            Game.Start();
            // The saved best goes only into the slot of the chosen mode; the other mode's slot is
            // saved as 0.
            Flow.Save(id, stars, mode == Mode.Casual ? best : 0f, mode == Mode.Mastery ? best : 0f);
            InventoryManager.instance.starsEarned = 10;
            Flow.Open(id, mode);
            Flow.Complete(score);
            var record = LevelUserData.Get(id);
            Assert.Equal(expected, record.starsEarned);
            // The kept best is the larger of the saved and the new score. For example, 0.9 saved
            // and 0.6 scored keeps 0.9.
            Assert.Equal(Mathf.Max(best, score), mode == Mode.Casual ? record.bestScoreCasual : record.bestScoreMastery);
            // The inventory gains only the stars that are new. From 10, a row with 3 saved that
            // ends at 5 leaves 12, and a row that ends at its saved count leaves 10.
            Assert.Equal(10 + expected - stars, InventoryManager.instance.starsEarned);
        }

        [Fact]
        public void StaminaIsSpentOnOpenAndItsLackExpandsThePanelAndWarnsOnce()
        {
            Game.Start();
            // Four stamina are spent first, so the opening on the next line uses the last one.
            StaminaManager.instance.Decrement(4);
            Flow.Open("planet.02", Mode.Casual);
            Assert.Equal(0, StaminaManager.instance.staminaAvailable);
            // At zero stamina the second open is refused, so the planet's play count stays at 1.
            // The stamina panel shows 0 and expands, and the out-of-stamina message appears.
            Flow.Open("planet.02", Mode.Casual);
            Assert.Equal(1, LevelUserData.Get("planet.02").plays);
            Assert.Contains("\"STAMINA 0", Flow.Shown("StaminaUI(Clone)"));
            Assert.Contains("state Expanded", Flow.Shown("StaminaUI(Clone)"));
            Assert.Contains("OutOfStaminaMessage", Player.Screen());
            Object.FindObjectOfType<OutOfStaminaMessage>().OnContinueClicked();
            Player.RunFrames(30);
            // A third open at zero stamina, after the message was dismissed, does not show it
            // again.
            Flow.Open("planet.02", Mode.Casual);
            Assert.DoesNotContain("OutOfStaminaMessage", Player.Screen());
            // Decrementing at zero is expected to leave the stamina at 0 rather than below it.
            StaminaManager.instance.Decrement(1);
            Assert.Equal(0, StaminaManager.instance.staminaAvailable);
        }

        /// <summary>
        /// Rows take 29, 40, 60, 80 and 81 from five bands, from very easy to very hard. The screen
        /// line carries the band's text followed by its colour.
        /// </summary>
        [Theory]
        [InlineData(29, "VERY EASY", "#5BA5D9FF")]
        [InlineData(40, "EASY", "#5BD999FF")]
        [InlineData(60, "MEDIUM", "#B8D95BFF")]
        [InlineData(80, "HARD", "#D9925BFF")]
        [InlineData(81, "VERY HARD", "#E73636FF")]
        public void DifficultyBandsGiveTextAndColour(int difficulty, string text, string colour)
        {
            Game.Start();
            var data = new PathPlanetData { id = "planet.02", name = "Aurelia", color1 = "#FFFFFF", color2 = "#000000", difficulty = difficulty };
            // The start panel is shown directly from a resource built in code, so neither path
            // selection nor saved stars play a part.
            LevelManager.instance.ShowLevelStartUI(new PathPlanetResource(data));
            Assert.Contains("difficultyText \"" + text + "\" " + colour, Player.Screen());
        }

        [Fact]
        public void OpenLevelSettlesOnceTheLevelIsOpenOrItsLoadErrorShows()
        {
            Game.Start();
            OdysseyPathManager.instance.Show();
            Level opened = null;
            // The promise of OpenLevel is expected to settle once the level is current, so the
            // callback captures planet.02.
            LevelManager.instance.OpenLevel(Flow.Node("planet.02").planetResource, Mode.Casual).Then(() => opened = LevelManager.instance.current);
            Player.RunFrames(120);
            Assert.Equal("planet.02", opened.resource.id);

            OdysseyPathManager.instance.Show();
            var data = new PathPlanetData { id = "planet.missing", name = "Nowhere", color1 = "#FFFFFF", color2 = "#000000" };
            var shown = "";
            // A planet whose id has no level data still settles the promise. By then the error
            // snackbar is already on the screen, which is why the screen is captured inside the
            // callback.
            LevelManager.instance.OpenLevel(new PathPlanetResource(data), Mode.Casual).Then(() => shown = Player.Screen());
            Player.RunFrames(120);
            Assert.Contains("Snackbar \"Couldn't load level. Please try again later.\"", shown);
            // After the failure the player is on the home screen and the loading cover is gone.
            Assert.Equal(ScreenManager.Screen.Home, ScreenManager.instance.current);
            Assert.DoesNotContain("backgroundRenderer", Player.Screen());
        }

        [Fact]
        public void OpeningALevelRaisesCurrentLevelChanged()
        {
            Game.Start();
            Level opened = null;
            // opened keeps only the first current level it sees, so a later raise of the event
            // cannot overwrite it.
            LevelManager.instance.OnCurrentLevelChanged += () => opened = opened ?? LevelManager.instance.current;
            Flow.Open("planet.02", Mode.Casual);
            Assert.Equal("planet.02", opened.resource.id);
        }

        [Fact]
        public void AnOlderStartPanelIsHiddenWhenANewOneOpens()
        {
            Game.Start();
            Flow.Save("planet.01", 5);
            Flow.Select("planet.01");
            // Selecting a second planet within the first one's 30 frames leaves only the newer,
            // default panel. The tutorial panel of planet.01 is not kept.
            Flow.Select("planet.02");
            Player.RunFrames(30);
            Assert.DoesNotContain("LevelTutorialStart", Player.Screen());
            Assert.Contains("titleText \"Aurelia\"", Flow.Shown("LevelDefaultStart"));
        }

        [Fact]
        public void TutorialPlanetEndsOnTheTutorialEndScreenWhoseStarsKeepTheirColours()
        {
            Game.Start();
            Flow.Play("planet.01");
            // CompleteCurrentLevel is called directly, not through Flow.Complete, so the star
            // colour can be changed between the end screen appearing and its later frames.
            LevelManager.instance.CompleteCurrentLevel();
            Player.RunFrames(70);
            var end = Object.FindObjectOfType<LevelTutorialEndUI>();
            // The star gets its colour with zero alpha. After 200 frames the same RGB is shown at
            // full alpha, so the end screen restores the alpha but keeps the colour it was given.
            Game.Field<VectorImage>(end, "_star4Image").color = new Color(1f, 0.8f, 0f, 0f);
            Player.RunFrames(200);
            var screen = Flow.Shown("LevelTutorialEnd(Clone)");
            Assert.Contains("titleText \"Lumen\"", screen);
            Assert.Contains("star1Image #FFFFFFFF", screen);
            Assert.Contains("star4Image #FFCC00FF", screen);
        }

        [Fact]
        public void PlayButtonNamesTheSelectedDayOrNightMode()
        {
            Game.Start();
            Flow.Save("planet.01", 5);
            // With 3 stars and a 0.9 casual best saved, the panel is expected to preselect the
            // other mode, labelled NIGHT. Choosing casual turns the label back to DAY.
            Flow.Save("planet.02", 3, 0.9f);
            Flow.Select("planet.02");
            Assert.Contains("playButtonText \"PLAY NIGHT\"", Player.Screen());
            Object.FindObjectOfType<LevelDefaultStartUI>().OnCasualModeButtonClicked();
            Assert.Contains("playButtonText \"PLAY DAY\"", Player.Screen());
        }
    }

    /// <summary>
    /// Steps a player takes on the path and in a level, and the saved records they start from.
    /// </summary>
    static class Flow
    {
        /// <summary>
        /// The cast expects the node for the id to be a planet node.
        /// </summary>
        public static PathPlanetNode Node(string id)
        {
            return (PathPlanetNode)OdysseyPathManager.instance.GetNode(id);
        }

        /// <summary>
        /// Shows the path, clicks the planet's overlay as a tap would, and runs 30 frames before
        /// callers read the start panel.
        /// </summary>
        public static void Select(string id)
        {
            OdysseyPathManager.instance.Show();
            Node(id).overlay.OnClick();
            Player.RunFrames(30);
        }

        /// <summary>
        /// Goes through the start panel's play button and runs 120 frames. The tests expect the
        /// level to be current when this returns.
        /// </summary>
        public static void Play(string id)
        {
            Select(id);
            Object.FindObjectOfType<LevelStartUI>().OnPlayButtonClicked();
            Player.RunFrames(120);
        }

        /// <summary>
        /// Skips the start panel: it calls OpenLevel with the chosen mode, ignores the returned
        /// promise and runs 120 frames.
        /// </summary>
        public static void Open(string id, Mode mode)
        {
            OdysseyPathManager.instance.Show();
            LevelManager.instance.OpenLevel(Node(id).planetResource, mode);
            Player.RunFrames(120);
        }

        /// <summary>
        /// The score is set on the gameplay before completion, and 240 frames pass before callers
        /// read the saved record and the end screen.
        /// </summary>
        public static void Complete(float score)
        {
            LevelManager.instance.gameplay.score = score;
            LevelManager.instance.CompleteCurrentLevel();
            Player.RunFrames(240);
        }

        /// <summary>
        /// Overwrites the stars and both best scores, so a score that is left out resets to 0
        /// instead of keeping the saved value.
        /// </summary>
        public static void Save(string id, int stars, float casual = 0f, float mastery = 0f)
        {
            var record = LevelUserData.Get(id);
            record.starsEarned = stars;
            record.bestScoreCasual = casual;
            record.bestScoreMastery = mastery;
            record.Save();
        }

        /// <summary>
        /// Gives the suggested level id and mode joined by one space, or null when there is no
        /// suggestion.
        /// </summary>
        public static string Suggestion()
        {
            var suggestion = NavigationManager.instance.GetCurrentSuggestion();
            return suggestion == null ? null : suggestion.levelId + " " + suggestion.gameMode;
        }

        /// <summary>The screen lines of the first shown object whose name starts so, with its children.</summary>
        public static string Shown(string name)
        {
            var lines = Player.Screen().Split('\n');
            var start = Array.FindIndex(lines, line => line.TrimStart().StartsWith(name));
            if (start < 0)
            {
                // With no match the text is empty, so Contains asserts on it fail and
                // DoesNotContain asserts pass.
                return "";
            }
            // The screen dump indents children deeper than their parent. The block runs on until
            // the first line indented no deeper than the match. For example, a match at indent 2
            // keeps the following lines at indent 4 and stops at the next line at indent 2.
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = start + 1;
            while (end < lines.Length && lines[end].Length - lines[end].TrimStart().Length > indent)
            {
                end++;
            }
            return string.Join("\n", lines, start, end - start);
        }
    }
}
