/*
 * Drives the start panel of a regular level, which offers a Casual and a Mastery mode. The base
 * Initialize chain calls the overridden InitFromUserInfo, which loads both best scores, shows
 * earned stars and selects Mastery when it is unlocked, otherwise Casual. Selecting a mode
 * highlights its button, copies config-loaded texts into the info and play labels, and stores
 * _selectedMode, which OnPlayButtonClicked passes to LevelManager.
 */
using Common;
using ConfigSystem;
using DG.Tweening;
using RSG;
using ResourceSystem;
using UnityEngine;
using UnityEngine.UI;

namespace BellaLix
{
  public class LevelDefaultStartUI : LevelStartUI
  {
    #region Exposed Objects

    [SerializeField, NotNull] protected LevelGameModeButton _casualModeButton;
    [SerializeField, NotNull] protected LevelGameModeButton _masteryModeButton;
    [SerializeField, NotNull] protected Text _modeInfoText;

    #endregion

    #region Methods

    public override void Initialize(PathPlanetResource planetResource)
    {
      base.Initialize(planetResource);

      // Runs after base.Initialize, so _selectedMode already holds the choice made in
      // InitFromUserInfo; the night-unlocked message appears only while TutorialManager reports it
      // unseen.
      if (_selectedMode == SinglePlayerGameplay.GameMode.Mastery && !TutorialManager.instance.nightUnlockedMessageSeen)
      {
        TutorialManager.instance.ShowNightUnlockedMessage();
      }
    }

    public void OnCasualModeButtonClicked()
    {
      SelectCasual();
    }

    public void OnMasteryButtonClicked()
    {
      SelectMastery();
    }

    public override void OnPlayButtonClicked()
    {
      base.OnPlayButtonClicked();

      DisablePlayButton();

      // The play button stays non-interactable until the OpenLevel promise resolves, which blocks
      // repeated clicks in the meantime.
      LevelManager.instance.OpenLevel(planetResource, _selectedMode).Then(() =>
      {
        EnablePlayButton();
      });
    }

    #region Protected

    protected override LevelUserData InitFromUserInfo()
    {
      LevelUserData userData = base.InitFromUserInfo();

      _casualModeButton.score = userData.bestScoreCasual;
      _masteryModeButton.score = userData.bestScoreMastery;

      // Replaces the previousStarsEarned value set by the base with the current starsEarned.
      starProgress = userData.starsEarned;

      // Example: 3 stars unlock and select Mastery, while 2 keep it locked and select Casual. The
      // lock must be cleared first because SelectMastery returns early while locked.
      if (starProgress >= 3)
      {
        masteryLocked = false;

        SelectMastery();
      }
      else
      {
        masteryLocked = true;

        SelectCasual();
      }

      return userData;
    }

    protected void SelectCasual()
    {
      _casualModeButton.highlighted = true;
      _masteryModeButton.highlighted = false;

      _modeInfoText.text = _modeInfoCasualText;
      _playButtonText.text = _playButtonCasualText;

      _selectedMode = SinglePlayerGameplay.GameMode.Casual;
    }

    protected void SelectMastery()
    {
      // A click on a locked Mastery button leaves the current selection and texts unchanged.
      if (masteryLocked)
      {
        return;
      }

      _masteryModeButton.highlighted = true;
      _casualModeButton.highlighted = false;

      _modeInfoText.text = _modeInfoMasteryText;
      _playButtonText.text = _playButtonMasteryText;

      _selectedMode = SinglePlayerGameplay.GameMode.Mastery;
    }

    protected override void UpdateMasteryLock()
    {
      base.UpdateMasteryLock();

      // Mirrors the lock onto the mastery button, which swaps its label and score for a lock
      // image.
      _masteryModeButton.locked = masteryLocked;
    }

    #endregion

    #region Behavior Methods

    protected override void AwakeBehavior()
    {
      base.AwakeBehavior();

      ApplyConfig();
    }

    protected override void ApplyConfig()
    {
      base.ApplyConfig();

      // Loaded once here and copied into the labels on each selection; the defaults use Unity
      // rich-text colour tags.
      _modeInfoCasualText = ConfigManager.instance.String("levelStartUI.modeInfoCasualText", "<color=#FFFFFF55>/</color> all notes <color=#FFFFFFFF>visible</color>\n<color=#FFFFFF55>/</color> each section plays <color=#FFFFFFFF>once</color>");
      _modeInfoMasteryText = ConfigManager.instance.String("levelStartUI.modeInfoMasteryText", "<color=#FFFFFF55>/</color> notes become <color=#FFFFFFFF>invisible</color>\n<color=#FFFFFF55>/</color> sections <color=#FFFFFFFF>repeat</color> until mastered");

      _playButtonCasualText = ConfigManager.instance.String("levelStartUI.playButtonCasualText", "<color=#FFFFFF88>PLAY</color> DAY");
      _playButtonMasteryText = ConfigManager.instance.String("levelStartUI.playButtonMasteryText", "<color=#FFFFFF88>PLAY</color> NIGHT");
    }

    #endregion

    #endregion

    #region Shared Fields

    protected string _modeInfoCasualText;
    protected string _modeInfoMasteryText;
    protected string _playButtonCasualText;
    protected string _playButtonMasteryText;
    protected SinglePlayerGameplay.GameMode _selectedMode;

    #endregion
  }
}
