/*
 * Shows the results of a finished run. It sets counts and meter fractions for perfect, imperfect,
 * missed and extra hits, then counts the score up from zero and moves the star progress.
 * Initialize must run before AnimateStats, because the stats read the gameplay object it stores
 * and the count-up starts from the zero it sets. The continue button may first send the player to
 * a rating or notification prompt; only when neither opens does it hide the screen and finish the
 * level. Thresholds and animation timings are read from config by ApplyConfig, which Awake runs.
 */
using System;
using TMPro;
using Meters;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using DG.Tweening;
using AdvancedInspector;
using InBetween;
using UserInterface;
using MaterialUI;
using ConfigSystem;
using AnalyticsSystem;

namespace BellaLix
{
    public class LevelEndUI : LevelUI
    {
        [SerializeField, NotNull]
        protected UIRadialMeter _extraMeter;

        [SerializeField, NotNull]
        protected Text _extraText;

        [SerializeField, NotNull]
        protected UIRadialMeter _imperfectMeter;

        [SerializeField, NotNull]
        protected Text _imperfectText;

        [SerializeField, NotNull]
        protected UIRadialMeter _missedMeter;

        [SerializeField, NotNull]
        protected Text _missedText;

        [SerializeField, NotNull]
        protected Text _numNotesText;

        [SerializeField, NotNull]
        protected UIRadialMeter _perfectMeter;

        [SerializeField, NotNull]
        protected Text _perfectText;

        [SerializeField, NotNull]
        protected UIRadialMeter _scoreMeter;

        [SerializeField, NotNull]
        protected Text _scoreText;

        /// <summary>
        /// A single tween sequence that AnimateStats resets with KillAndReset before appending new
        /// steps.
        /// </summary>
        protected InBetween.Between _tween = new InBetween.Between(true);

        protected SinglePlayerGameplay _gameplay;

        /// <summary>
        /// Backing value for score, kept within 0..1 by the setter.
        /// </summary>
        protected float _score;

        // animation time for text go
        //
        protected float _animationDelay;

        // text for notes count
        //
        protected string _numNotesTextFormat;

        // animations
        protected float _scoreAnimationDuration;

        // amount of time for star 'rattle'
        protected float _starsAnimationDuration = 1f;


        // RATING VARIABLES

        protected float _ratingRequestConditionHoursSinceInstall;
        protected float _ratingRequestConditionMinScore;

        // NOTIFICATION REQUEST VARIABLES

        protected float _notificationRequestConditionHoursSinceInstall;
        protected float _notificationRequestConditionMinScore;

        // score is the current visible score
        //
        [Inspect]
        protected float score
        {
            get { return _score; }
            set {
                // Each set also redraws the text and the meter, so every tween step updates the
                // UI. For example, 0.874 shows as "87" because {0:0.} rounds 87.4 to a whole
                // number, and 1.2 is clamped to 1 and shows as "100".
                _score = Mathf.Clamp01(value);
                _scoreText.text = string.Format("{0:0.}", score * 100f);
                _scoreMeter.percentage = score;
            }
        }

        // resets and animates all stats to show of a level run
        //
        [Inspect]
        public void AnimateStats()
        {
            // This is read fresh from stored data, so it reflects the stars that
            // CompleteCurrentLevel saved before it spawned this screen.
            var levelUserData = LevelUserData.Get(planetResource.id);

            // notes UI
            _numNotesText.text = string.Format(_numNotesTextFormat, _gameplay.numNotesEncountered);

            // perfect notes UI
            _perfectText.text = _gameplay.numNotesHitPerfect.ToString();
            // Each meter is a count divided by the notes encountered. For example, 45 perfect hits
            // out of 60 notes fill the meter to 0.75.
            _perfectMeter.percentage = (float)_gameplay.numNotesHitPerfect / _gameplay.numNotesEncountered;

            // imperfect notes UI
            _imperfectText.text = _gameplay.numNotesHitImperfect.ToString();
            _imperfectMeter.percentage = (float)_gameplay.numNotesHitImperfect / _gameplay.numNotesEncountered;

            // missed notes UI
            _missedText.text = _gameplay.numNotesMissed.ToString();
            _missedMeter.percentage = (float)_gameplay.numNotesMissed / _gameplay.numNotesEncountered;

            // extra hits UI
            _extraText.text = _gameplay.numExtraHits.ToString();
            // Extra hits use the same divisor. The tween that follows waits _animationDelay, moves
            // score from its current value (0 after Initialize) to the run's score over
            // _scoreAnimationDuration, then moves starProgress to the stored star count.
            _extraMeter.percentage = (float)_gameplay.numExtraHits / _gameplay.numNotesEncountered;

            // animate score and stars
            _tween.KillAndReset(forwards: true)
                  .AppendInterval(_animationDelay)
                  .Append(DOTween.To(() => score, x => score = x, _gameplay.score, _scoreAnimationDuration))
                  .Append(DOTween.To(() => starProgress, x => starProgress = x, levelUserData.starsEarned, _starsAnimationDuration));
        }

        /// <summary>
        /// Must run before AnimateStats. It passes the planet to the base class and keeps gameplay
        /// for the stat reads.
        /// </summary>
        public void Initialize(PathPlanetResource planetResource, SinglePlayerGameplay gameplay)
        {
            base.Initialize(planetResource);

            _gameplay = gameplay;

            // start score at zero
            score = 0f;
        }

        public void OnContinueClicked()
        {
            // don't go to the next screen yet if we're showing a message
            bool willWeShowWindow = CheckShowRatingRequest();
            // A prompt keeps the player on this screen. The rating check runs first, and the
            // notification check runs only when no rating prompt was shown, so at most one opens
            // per click.
            if (willWeShowWindow)
                return;

            bool willWeShowModal = CheckShowNotificationRequest();
            if (willWeShowModal)
                return;


            // FinishLevel runs only after the hide promise resolves. Hiding the end UI does not
            // close the level, so FinishLevel can still read the current planet.
            LevelManager.instance.HideCurrentLevelEndUI().Then(() => {
                LevelManager.instance.FinishLevel();
            });
        }
        public void OnReplayClicked()
        {
            // Replay also waits until the end UI has been removed.
            LevelManager.instance.HideCurrentLevelEndUI().Then(() => {
                LevelManager.instance.ReplayCurrentLevel();
            });
        }

        /// <summary>
        /// Shows the rating prompt only when all four gates pass: not seen yet, at least the
        /// configured hours since install, Casual mode, and a score at or above the minimum. With
        /// the defaults, a Casual run scoring 0.92 thirty hours after install shows it, while the
        /// same run at 20 hours does not. The gameplay is read from LevelManager, not from
        /// _gameplay.
        /// </summary>
        protected bool CheckShowRatingRequest()
        {
            if (TutorialManager.instance.ratingRequestSeen)
            {
                return false;
            }

            if (AnalyticsManager.instance.hoursSinceInstall < _ratingRequestConditionHoursSinceInstall)
            {
                return false;
            }

            if (LevelManager.instance.gameplay.gameMode != SinglePlayerGameplay.GameMode.Casual)
            {
                return false;
            }

            if (LevelManager.instance.gameplay.score < _ratingRequestConditionMinScore)
            {
                return false;
            }

            TutorialManager.instance.ShowRatingRequest();
            return true;
        }

        /// <summary>
        /// Uses the same gates as the rating check but with its own thresholds (defaults 48 hours
        /// and 0.9). It returns whatever ShowNotificationRequest returns, so a false result lets
        /// continue proceed.
        /// </summary>
        protected bool CheckShowNotificationRequest()
        {
            if (TutorialManager.instance.notificationRequestSeen)
            {
                return false;
            }

            if (AnalyticsManager.instance.hoursSinceInstall < _notificationRequestConditionHoursSinceInstall)
            {
                return false;
            }

            if (LevelManager.instance.gameplay.gameMode != SinglePlayerGameplay.GameMode.Casual)
            {
                return false;
            }

            if (LevelManager.instance.gameplay.score < _notificationRequestConditionMinScore)
            {
                return false;
            }

            return TutorialManager.instance.ShowNotificationRequest();
        }

        #region AwakeBehavior

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            // apply config now if necessary
            ApplyConfig();
        }
        #endregion

        #region ApplyConfig

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            // The second argument of each read is the default given to ConfigManager, for example
            // 0.5 seconds for the delay before the score count-up.
            _animationDelay = ConfigManager.instance.Float("levelEndUI.animationDelay", 0.5f);
            _numNotesTextFormat = ConfigManager.instance.String("levelEndUI.numNotesTextFormat", "<color=#FFFFFF55>NOTES:</color> {0:0.}");
            _scoreAnimationDuration = ConfigManager.instance.Float("levelEndUI.scoreAnimationDuration", 1.5f);
            _starsAnimationDuration = ConfigManager.instance.Float("levelEndUI.starsAnimationDuration", 1f);

            // Minimum scores use the same 0..1 scale as gameplay score, so 0.9 corresponds to 90
            // as shown on this screen.
            _ratingRequestConditionHoursSinceInstall = ConfigManager.instance.Float("ratingRequest.condition.hoursSinceInstall", 24f);
            _ratingRequestConditionMinScore = ConfigManager.instance.Float("ratingRequest.condition.minScore", 0.9f);

            _notificationRequestConditionHoursSinceInstall = ConfigManager.instance.Float("notificationRequest.condition.hoursSinceInstall", 48f);
            _notificationRequestConditionMinScore = ConfigManager.instance.Float("notificationRequest.condition.minScore", 0.9f);
        }
        #endregion
    }
}
