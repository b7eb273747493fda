/*
 * Start panel for a tutorial level. It always unlocks mastery, highlights its single mode button
 * and shows the best mastery score with earned stars. It opens the level in Mastery mode and
 * re-enables the play button when the open promise resolves.
 */
using RSG;
using UnityEngine;

namespace BellaLix
{
  public class LevelTutorialStartUI : LevelStartUI
  {
    #region Exposed Fields

    [SerializeField, NotNull] protected LevelGameModeButton _tutorialModeButton;

    #endregion

    #region Methods

    public override void Initialize(PathPlanetResource planetResource)
    {
      base.Initialize(planetResource);

      // Set after base initialization so it overrides the lock computed from the star count.
      masteryLocked = false;

      _tutorialModeButton.highlighted = true;
    }

    public override void OnPlayButtonClicked()
    {
      base.OnPlayButtonClicked();

      DisablePlayButton();

      LevelManager.instance.OpenLevel(planetResource, SinglePlayerGameplay.GameMode.Mastery).Then(() =>
      {
        EnablePlayButton();
      });
    }

    #region Protected

    protected override LevelUserData InitFromUserInfo()
    {
      LevelUserData userData = base.InitFromUserInfo();

      _tutorialModeButton.score = userData.bestScoreMastery;

      starProgress = userData.starsEarned;

      return userData;
    }

    #endregion

    #endregion
  }
}
