/*
 * Runs a level's life cycle as a singleton. OpenLevel spends one stamina and moves through loading
 * to the preflight screen. StartLevel spawns song, level and gameplay from the pool, sets colors
 * and viewport, counts the play and starts gameplay. CompleteCurrentLevel records best scores and
 * stars, then spawns the end screen after a delay; FinishLevel, ReplayCurrentLevel and ExitLevel
 * return to the odyssey path, and CloseCurrentLevel reclaims everything. _current, _gameplay and
 * _gameSong are set in StartLevel and cleared in CloseCurrentLevel, and most methods need them
 * set.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using AnalyticsSystem;
using ColorSystem;
using ConductorSystem;
using ConfigSystem;
using UnityEngine;
using Object = UnityEngine.Object;
using StaminaSystem;
using TemporalSystem;
using ViewportSystem;
using RSG;
using DG.Tweening;
using InputSystem;
using UserInterface;

namespace BellaLix
{
    public class LevelManager : Singleton<LevelManager>
    {
        public delegate void CurrentLevelChanged();

        public delegate void LevelCompleted(string levelId, SinglePlayerGameplay.GameMode gameMode);

        // OnCurrentLevelChanged is invoked when the current Level is changed
        //
        public event CurrentLevelChanged OnCurrentLevelChanged;

        // OnLevelCompleted is invoked when the current Level is completed
        //
        public event LevelCompleted OnLevelCompleted;

        // current is the current level that the player is currently playing,
        // or null if the player is at the main menu
        //
        public Level current
        {
            get { return _current; }
            // Setting this raises OnCurrentLevelChanged, on opening and on closing a level.
            protected set
            {
                // Handlers run synchronously after the field is written. In StartLevel they run
                // before the new level's Initialize call.
                _current = value;
                var handler = OnCurrentLevelChanged;
                if (handler != null) handler();
            }
        }

        // gameplay is the current level gameplay, or null if the player is
        // at the main menu
        //
        public SinglePlayerGameplay gameplay { get { return _gameplay; } }

        // isFrozen is whether ot not the level is frozen
        //
        public bool isFrozen { get; protected set; }

        /// <summary>
        /// Built anew on each read, and it needs an open level, gameplay and song because it reads
        /// all three. The level's stored data is loaded again every time. Audio latency is rounded
        /// to three decimals, so 0.04567 becomes 0.046.
        /// </summary>
        protected List<Parameter> analyticsSharedParameters
        {
            get
            {
                var levelUserData = LevelUserData.Get(current.resource.id);
                var sharedParameters = new List<Parameter>();
                sharedParameters.Add(new Parameter("level_id", current.resource.id));
                sharedParameters.Add(new Parameter("level_odyssey_index", OdysseyPathManager.instance.GetIndexOfNode(current.planetResource.id)));
                sharedParameters.Add(new Parameter("level_name", current.planetResource.name));
                sharedParameters.Add(new Parameter("gameplay_mode", _gameplay.gameMode.ToString()));
                sharedParameters.Add(new Parameter("song_progressPercent", _gameSong.progressPercent));
                sharedParameters.Add(new Parameter("gameplay_score", _gameplay.score));
                sharedParameters.Add(new Parameter("audio_latency_setting", Math.Round(Conductor.instance.audioLatency, 3)));
                sharedParameters.Add(new Parameter("level_plays", levelUserData.plays));
                sharedParameters.Add(new Parameter("level_plays_in_day", levelUserData.playsInDay));
                sharedParameters.Add(new Parameter("level_plays_in_night", levelUserData.playsInNight));
                sharedParameters.Add(new Parameter("total_stars_earned", InventoryManager.instance.starsEarned));
                sharedParameters.Add(new Parameter("framerate", _fpsMonitor.avgFPS));
                return sharedParameters;
            }
        }

        // closes the current level that the player is playing, or does nothing
        // if the player is at the main menu
        //
        [Inspect]
        public void CloseCurrentLevel()
        {
            // The end UI goes first, then the pooled gameplay, level and song are reclaimed and
            // cleared. Each has its own null check, so at the main menu only the hide, the
            // unsubscribe and the view reset take effect. The hide promise is not awaited.
            HideCurrentLevelEndUI();

            if (_gameplay != null)
            {
                PoolManager.instance.Reclaim(_gameplay);
                _gameplay = null;
            }

            if (current != null)
            {
                PoolManager.instance.Reclaim(current);
                current = null;
            }

            if (_gameSong != null)
            {
                PoolManager.instance.Reclaim(_gameSong);
                _gameSong = null;
            }

            // Pairs with the subscription in StartLevel. In C#, removing a handler that isn't
            // attached does nothing.
            InputEventStream.instance.OnRaised -= OnInputEventRaised;

            ViewportManager.instance.ResetView();
        }

        // completes the current level that the player is playing and
        // transitions it to the level complete screen; mostly for debugging
        // purposes and used to simulate winning a level
        //
        [Inspect]
        public void CompleteCurrentLevel()
        {
            if (current == null)
            {
                LogE.Error(this, "no level open");
                return;
            }

            // The best score for the played mode can only rise. Stars are then derived from both
            // best scores, checking Mastery thresholds first.
            _gameplay.Goodbye();

            var levelUserData = LevelUserData.Get(current.resource.id);
            if (_gameplay.gameMode == SinglePlayerGameplay.GameMode.Casual)
                levelUserData.bestScoreCasual = Mathf.Max(levelUserData.bestScoreCasual, _gameplay.score);
            if (_gameplay.gameMode == SinglePlayerGameplay.GameMode.Mastery)
                levelUserData.bestScoreMastery = Mathf.Max(levelUserData.bestScoreMastery, _gameplay.score);
            levelUserData.previousStarsEarned = levelUserData.starsEarned;
            // Worked example: a best Casual of 0.8 with a best Mastery of 0 gives 2 stars, and a
            // best Mastery of 0.76 gives 4 whatever the Casual score is. Comparisons are
            // inclusive, so exactly 0.9 earns the higher tier.
            if      (levelUserData.bestScoreMastery >= 0.90f) levelUserData.starsEarned = 5;
            else if (levelUserData.bestScoreMastery >= 0.75f) levelUserData.starsEarned = 4;
            else if (levelUserData.bestScoreCasual  >= 0.90f) levelUserData.starsEarned = 3;
            else if (levelUserData.bestScoreCasual  >= 0.75f) levelUserData.starsEarned = 2;
            else if (levelUserData.bestScoreCasual  >= 0.50f) levelUserData.starsEarned = 1;
            else                                              levelUserData.starsEarned = 0;
            
            // Tutorial planets grant 5 stars regardless of score.
            if (current.planetResource.tutorial)
            {
                levelUserData.starsEarned = 5;
            }

            // Stars never drop below the earlier count. If the player had 3 and this run computes
            // 2, the count stays at 3.
            levelUserData.starsEarned = Mathf.Max(levelUserData.starsEarned, levelUserData.previousStarsEarned);
            levelUserData.Save();

            // Only the gain is added to the total, so replays never count a level's stars twice.
            // Going from 2 to 4 adds 2, and staying at 3 adds 0.
            InventoryManager.instance.starsEarned += levelUserData.starsEarned - levelUserData.previousStarsEarned;

            // The end UI comes after _completeLevelDelay seconds; if the level is closed in that
            // time, none is shown.
            DOVirtual.DelayedCall(_completeLevelDelay, () =>
            {
                if (current == null)
                {
                    return;
                }

                // show UI directly, skip transitions
                UserInterface.UIManager.instance.Show();

                // Any earlier end screen is removed first, so _currentLevelEndUIBlock tracks a
                // single block.
                HideCurrentLevelEndUI();

                // spawn level end UI, the tutorial variant for tutorial planets
                var levelEndUIBlock = UIBlock.SpawnAndShow<UIBlock>(current.planetResource.tutorial ? "Level/UI/LevelTutorialEnd" : "Level/UI/LevelEnd", UIBlock.State.Shown, false, false);
                var levelEndUI = levelEndUIBlock.GetComponent<LevelEndUI>();
                // Initialize followed by AnimateStats is the order LevelEndUI needs. _gameplay is
                // still set here, because CloseCurrentLevel clears it together with current.
                levelEndUI.Initialize(current.planetResource, _gameplay);
                levelEndUI.AnimateStats();

                // sit on it cause it hasn't been confirmed yet
                _currentLevelEndUIBlock = levelEndUIBlock;
            });

            // Listeners and analytics fire immediately, before the delayed end screen appears.
            var handler = OnLevelCompleted;
            if (handler != null) handler(current.resource.id, _gameplay.gameMode);

            LogLevelAnalyticsEvent("level_complete");

            // plays is incremented in StartLevel, so a value of 1 means this completion came from
            // the level's first play.
            if (levelUserData.plays == 1)
            {
                LogLevelAnalyticsEvent("level_complete_first");
            }
        }

        public void FinishLevel()
        {
            LogLevelAnalyticsEvent("level_finish");

            // The id is read before Show, so the callback does not depend on current when the
            // promise resolves. A missing node logs an error and skips the progress animation.
            var currentPlanetId = current.planetResource.id;
            OdysseyPathManager.instance.Show().Then(() => {
                var currentNode = (PathPlanetNode)OdysseyPathManager.instance.GetNode(currentPlanetId);
                if (currentNode == null) {
                    LogE.Error(this, "Could not animate progress for planet, node not found. Planet ID: " + currentPlanetId);
                    return;
                }
                currentNode.AnimateProgress();
            });
        }

        public void ExitLevel()
        {
            // Logging happens while the level is still current, because the shared parameters read
            // it. This method does not close the level.
            LogLevelAnalyticsEvent("level_exit");
            OdysseyPathManager.instance.Show();
        }

        [Inspect]
        public IPromise HideCurrentLevelEndUI()
        {
            if (_currentLevelEndUIBlock == null)
            {
                return Promise.Resolved();
            }
            var levelEndUIBlock = _currentLevelEndUIBlock;
            // The field is cleared before hiding, so a second call during the hide resolves at
            // once instead of removing the same block twice.
            _currentLevelEndUIBlock = null;
            return levelEndUIBlock.HideAndRemove();
        }

        [Inspect]
        public IPromise HideCurrentLevelStartUI()
        {
            if (_currentLevelStartUIBlock == null)
            {
                return Promise.Resolved();
            }
            var levelStartUIBlock = _currentLevelStartUIBlock;
            // Follows the same clear-then-hide pattern as the end screen.
            _currentLevelStartUIBlock = null;
            return levelStartUIBlock.HideAndRemove();
        }

        /// <summary>
        /// Requires an open level, since it reads analyticsSharedParameters.
        /// </summary>
        public void LogLevelAnalyticsEvent(string levelEventName)
        {
            AnalyticsManager.instance.LogEvent(levelEventName, analyticsSharedParameters);
        }

        // opens a new level that the player will begin playing, or does nothing
        // if the player does not have enough stamina
        public IPromise OpenLevel(PathPlanetResource planetResource,
                                  SinglePlayerGameplay.GameMode gameMode)
        {
            // With no stamina, the stamina UI expands and is set to collapse automatically, and
            // the out-of-stamina message may appear. The returned promise is already resolved, so
            // the caller gets the same result as a successful open.
            if (StaminaManager.instance.staminaAvailable == 0)
            {
                StaminaUIManager.instance.Expand();
                StaminaUIManager.instance.collapseAutomatically = true;
                CheckShowOutOfStaminaMessage();

                AnalyticsManager.instance.LogEvent("stamina_empty_attemptOpenLevel");
                return Promise.Resolved();
            }

            // One stamina is spent before any loading starts. Going from 1 to 0 also logs the
            // afterOpenLevel event.
            StaminaManager.instance.Decrement(1);

            if (StaminaManager.instance.staminaAvailable == 0)
            {
                AnalyticsManager.instance.LogEvent("stamina_empty_afterOpenLevel");
            }

            // The steps run in order: remove the start panel, remove the end screen, show loading
            // with no delay, show preflight for the planet and mode, then hide loading.
            return HideCurrentLevelStartUI().Then(() =>
            {
                // The inner chain is returned, so failures in the loading or preflight steps reach
                // the Catch below.
                return HideCurrentLevelEndUI().Then(() => {
                    return LoadingManager.instance.Show(afterDelay: 0f).Then(() =>
                    {
                        PreflightManager.instance.Show(planetResource, gameMode);
                        return LoadingManager.instance.Hide();
                    });
                });
            }).Catch(error =>
            {
                StartCoroutine("HandleError", error);
            });
        }

        [Inspect]
        public void PauseLevel()
        {
            // A pause while already frozen does nothing, which also keeps OnUIClosed from being
            // subscribed twice.
            if (isFrozen)
            {
                return;
            }

            FreezeLevel();

            var uiWindow = UserInterface_Old.UIManager.instance.CreateAndShowWindow("Level/LevelPauseUI");
            // OnUIClosed undoes the freeze and unsubscribes itself, so the level stays frozen
            // until the old UI manager raises its close event.
            UserInterface_Old.UIManager.instance.OnUIClosed += OnUIClosed;

            LogLevelAnalyticsEvent("level_pause");
        }

        public void ReplayCurrentLevel()
        {
            // Uses the mode of the run that just ended, so gameplay must still be open.
            ReplayCurrentLevel(_gameplay.gameMode);
        }

        public void ReplayCurrentLevel(SinglePlayerGameplay.GameMode gameMode)
        {
            LogLevelAnalyticsEvent("level_replay");

            // Replay does not restart the level directly. It shows the odyssey path and focuses
            // the planet's node there.
            var currentPlanetId = current.planetResource.id;
            OdysseyPathManager.instance.Show().Then(() => {
                OdysseyPathManager.instance.FocusAndSelectNodeAnimated(currentPlanetId);
            });
        }

        [Inspect]
        public void ResumeLevel()
        {
            // Only the pause window is closed here; unfreezing is left to OnUIClosed.
            UserInterface_Old.UIManager.instance.CloseUI();

            LogLevelAnalyticsEvent("level_resume");
        }

        [Inspect]
        public LevelStartUI ShowCurrentLevelStartUI()
        {
            return ShowLevelStartUI(current.planetResource);
        }

        public LevelStartUI ShowLevelStartUI(PathPlanetResource planetResource)
        {
            var prefabName = planetResource.tutorial ? "Level/UI/LevelTutorialStart" : "Level/UI/LevelDefaultStart";
            // An open start panel is hidden first, as the end screen is.
            HideCurrentLevelStartUI();
            var levelStartUIBlock = UIBlock.SpawnAndShow<UIBlock>(prefabName, UIBlock.State.Shown, false, true);
            var levelStartUI = levelStartUIBlock.GetComponent<LevelStartUI>();
            levelStartUI.Initialize(planetResource);

            // Stored so that HideCurrentLevelStartUI and OpenLevel can remove it later.
            _currentLevelStartUIBlock = levelStartUIBlock;

            return levelStartUI;
        }

        // starts the current level that the player will begin playing
        //
        public void StartLevel(PathPlanetResource planetResource, LevelResource level,
                               SinglePlayerGameplay.GameMode gameMode)
        {
            // change to level screen
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Level);
            // Input is listened to only while a level is open; CloseCurrentLevel removes the
            // handler.
            InputEventStream.instance.OnRaised += OnInputEventRaised;

            Conductor.instance.Restart();

            // spawn song
            _gameSong = PoolManager.instance.SpawnAndAttach<SinglePlayerGameSong>("Song/SinglePlayerGameSong", gameObject, sendMessage: true);
            // The song is spawned first because both level and gameplay are initialized with it.
            // Blindness is turned on only in Mastery.
            _gameSong.Initialize(level.song);
            _gameSong.blindnessEnabled = (gameMode == SinglePlayerGameplay.GameMode.Mastery);

            // spawn level
            current = PoolManager.instance.SpawnAndAttach<Level>("Level/Level", gameObject, sendMessage: true);
            // The backing field is used here because the property setter has already stored the
            // new level.
            _current.Initialize(level, planetResource, _gameSong);

            // spawn gameplay
            _gameplay = PoolManager.instance.SpawnAndAttach<SinglePlayerGameplay>("Gameplay/SinglePlayerGameplay", gameObject, sendMessage: true);
            // Gameplay is spawned last because it needs both the level and the song.
            _gameplay.Initialize(_current, _gameSong, gameMode);

            // set environment and ui colors
            TemporalManager.instance.dayScale = 0f;
            // Both day and night scales are reset to 0 on every level start.
            TemporalManager.instance.nightScale = 0f;
            ColorManager.instance.primaryColor1 = planetResource.color1;
            ColorManager.instance.primaryColor2 = planetResource.color2;
            // In Mastery with swapping enabled, the two planet colors trade places: color1 red and
            // color2 blue become blue and red.
            if (gameMode == SinglePlayerGameplay.GameMode.Mastery && _swapColorsInBlind)
            {
                var primaryColor1 = ColorManager.instance.primaryColor1;
                var primaryColor2 = ColorManager.instance.primaryColor2;
                ColorManager.instance.primaryColor1 = primaryColor2;
                ColorManager.instance.primaryColor2 = primaryColor1;
            }

            // set viewport location/rotation
            ViewportManager.instance.position = _viewportPosition;
            ViewportManager.instance.rotation = _viewportRotation;

            // hide ui menus
            UserInterface.UIManager.instance.Hide();

            // add a play
            var levelUserData = LevelUserData.Get(_current.resource.id);
            // plays counts every start, Casual also counts playsInDay, and Mastery counts
            // playsInNight. Saving comes before the start event because the analytics parameters
            // reload this record.
            levelUserData.plays++;
            if (gameMode == SinglePlayerGameplay.GameMode.Casual)
                levelUserData.playsInDay++;
            if (gameMode == SinglePlayerGameplay.GameMode.Mastery)
                levelUserData.playsInNight++;
            levelUserData.Save();

            // Loading is hidden here as well as at the end of OpenLevel's chain.
            LoadingManager.instance.Hide();

            // start the gameplay and song
            _gameplay.Welcome();

            LogLevelAnalyticsEvent("level_start");

            if (levelUserData.plays == 1)
            {
                LogLevelAnalyticsEvent("level_start_first");
            }

            // reset FPS counters
            _fpsMonitor.ResetCounters();
        }

        protected void CheckShowOutOfStaminaMessage()
        {
            // Returns early while any stamina is left.
            if (StaminaManager.instance.staminaAvailable > 0)
            {
                return;
            }

            // an open level could have used our last bit of stamina
            // for convenience, show message that we're out
            if (!TutorialManager.instance.outOfStaminaMessageSeen)
            {
                // The message is shown only while the tutorial flag says it hasn't been seen.
                TutorialManager.instance.ShowOutOfStaminaMessage();
            }
        }

        [Inspect]
        protected void FreezeLevel()
        {
            // Time.timeScale 0 stops scaled time and AudioListener.pause halts audio. isFrozen is
            // what guards PauseLevel.
            isFrozen = true;
            Time.timeScale = 0f;
            AudioListener.pause = true;
        }

        [Inspect]
        protected void UnfreezeLevel()
        {
            // Restores timeScale to 1, not to any earlier value.
            Time.timeScale = 1f;
            AudioListener.pause = false;
            isFrozen = false;
        }

        protected void HandleError(Exception error)
        {
            // Logs the error, shows a snackbar, returns to the home screen and hides loading.
            LogE.Error(this, error);

            MaterialUI.SnackbarManager.Show("<b>Couldn't load level.</b>\nPlease try again later.");
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Home);
            LoadingManager.instance.Hide();
        }

        protected void OnUIClosed()
        {
            UnfreezeLevel();
            // Unsubscribing here means each pause handles exactly one close event.
            UserInterface_Old.UIManager.instance.OnUIClosed -= OnUIClosed;
        }
    
        protected void OnInputEventRaised(InputEvent inputEvent, object sender)
        {
            // treat back button like pause button
            if (inputEvent is BackButtonInputEvent)
            {
                // PauseLevel ignores repeats while frozen, so pressing back again during a pause
                // adds no window.
                PauseLevel();
            }
        }

        /// <summary>
        /// Backing field for current. StartLevel writes it through the property, which raises the
        /// change event, and then reads it directly.
        /// </summary>
        protected Level _current;

        /// <summary>
        /// The end screen block waiting for the player's choice. It is set by
        /// CompleteCurrentLevel's delayed call and cleared by HideCurrentLevelEndUI.
        /// </summary>
        protected UserInterface.UIBlock _currentLevelEndUIBlock;

        protected UserInterface.UIBlock _currentLevelStartUIBlock;

        protected SinglePlayerGameplay _gameplay;

        protected SinglePlayerGameSong _gameSong;

        // level id for list of levels
        protected string _levelsListId = "levels";

        /// <summary>
        /// Its average feeds the framerate analytics parameter, and its counters are reset at the
        /// end of each StartLevel.
        /// </summary>
        [SerializeField, NotNull]
        protected FPSMonitor _fpsMonitor;

        #region AwakeBehavior

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            // apply config now if necessary
            ApplyConfig();
        }
#endregion

        #region ApplyConfig

        /// <summary>
        /// Seconds between completing a level and spawning the end screen.
        /// </summary>
        protected float _completeLevelDelay;

        protected float _startDelay;

        protected bool _swapColorsInBlind;

        protected Vector3 _viewportPosition;

        protected Vector3 _viewportRotation;

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            // Defaults are a 1 second end-screen delay, no color swap, and a viewport at (0, 2,
            // -4) rotated by (4.5, 0, 0).
            _completeLevelDelay = ConfigManager.instance.Float("level.completeLevelDelay", 1f);
            _startDelay = ConfigManager.instance.Float("song.startDelay.numLoops", 1f);
            _swapColorsInBlind = ConfigManager.instance.Bool("level.swapColorsInBlind", false);
            _viewportPosition = ConfigManager.instance.Vector3("level.viewport.transform.position", new Vector3(0f, 2f, -4f));
            _viewportRotation = ConfigManager.instance.Vector3("level.viewport.transform.rotation", new Vector3(4.5f, 0f, 0f));
        }
        #endregion

        
        /// <summary>
        /// Inspector hook that reads and overwrites the inventory's total stars directly.
        /// </summary>
        [Inspect]
        private int debugStarsEarned
        {
            get { return InventoryManager.instance.starsEarned; }
            set { InventoryManager.instance.starsEarned = value; }
        }
    }
}
