/*
 * Adds a play button and a difficulty label to the level panel; the label's text and colour come
 * from one of five config-loaded bands. Initialize re-enables the play button and copies the
 * planet's difficulty into the difficulty property, whose setter repaints the label. Subclasses
 * override OnPlayButtonClicked to open the level.
 */
using AdvancedInspector;
using ConfigSystem;
using Common;
using ResourceSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BellaLix
{
  public class LevelStartUI : LevelUI
  {
    #region Properties

    [Inspect]
    public int difficulty
    {
      get
      {
        return _difficulty;
      }
      protected set
      {
        _difficulty = value;

        // Each assignment repaints the label; nothing is clamped, so any int falls into one of the
        // five bands.
        UpdateDifficultyIndicator();
      }
    }

    #endregion

    #region Exposed Objects

    [SerializeField, NotNull] protected Text _difficultyText;
    [SerializeField, NotNull] protected TextMeshProUGUI _playButtonText;
    [SerializeField, NotNull] protected Button _playButton;

    #endregion

    #region Shared Fields

    protected int _difficulty = 1;

    //---

    protected Color _difficultyColor1;
    protected Color _difficultyColor2;
    protected Color _difficultyColor3;
    protected Color _difficultyColor4;
    protected Color _difficultyColor5;
    protected string _difficultyText1;
    protected string _difficultyText2;
    protected string _difficultyText3;
    protected string _difficultyText4;
    protected string _difficultyText5;

    #endregion

    #region Methods

    public override void Initialize(PathPlanetResource planetResource)
    {
      base.Initialize(planetResource);

      EnablePlayButton();

      // Read after base.Initialize so planetResource is assigned; going through the property runs
      // UpdateDifficultyIndicator.
      difficulty = this.planetResource.difficulty;
    }

    /// <summary>
    /// Empty here; both subclasses call it first, then disable the play button and open the level.
    /// </summary>
    public virtual void OnPlayButtonClicked()
    {
      
    }

    public void EnablePlayButton()
    {
      _playButton.interactable = true;
    }

    public void DisablePlayButton()
    {
      _playButton.interactable = false;
    }

    #region Protected

    protected void UpdateDifficultyIndicator()
    {
      // Bands: below 30 is band 1, 30 to 40 band 2, 41 to 60 band 3, 61 to 80 band 4, and above 80
      // band 5. For example, 35 shows EASY and 81 shows VERY HARD with the default texts.
      string text = _difficultyText1;

      if (difficulty < 30)
      {
        text = _difficultyText1;
      }
      else if (difficulty <= 40)
      {
        text = _difficultyText2;
      }
      else if (difficulty <= 60)
      {
        text = _difficultyText3;
      }
      else if (difficulty <= 80)
      {
        text = _difficultyText4;
      }
      else
      {
        text = _difficultyText5;
      }

      _difficultyText.text = text;

      // The colour uses the same bands as the text, so a difficulty of 35 gets _difficultyColor2.
      Color color = _difficultyColor1;

      if (difficulty < 30)
      {
        color = _difficultyColor1;
      }
      else if (difficulty <= 40)
      {
        color = _difficultyColor2;
      }
      else if (difficulty <= 60)
      {
        color = _difficultyColor3;
      }
      else if (difficulty <= 80)
      {
        color = _difficultyColor4;
      }
      else
      {
        color = _difficultyColor5;
      }

      _difficultyText.color = color;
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
      // The five colours and five texts are picked by the same bands in UpdateDifficultyIndicator,
      // so keep each numbered pair aligned when editing keys.
      base.ApplyConfig();

      //---

      _difficultyColor1 = ConfigManager.instance.Color("levelStartUI.difficultyColor1", "#5BA5D9");
      _difficultyColor2 = ConfigManager.instance.Color("levelStartUI.difficultyColor2", "#5BD999");
      _difficultyColor3 = ConfigManager.instance.Color("levelStartUI.difficultyColor3", "#B8D95B");
      _difficultyColor4 = ConfigManager.instance.Color("levelStartUI.difficultyColor4", "#D9925B");
      _difficultyColor5 = ConfigManager.instance.Color("levelStartUI.difficultyColor5", "#E73636");

      //---

      _difficultyText1 = ConfigManager.instance.String("levelStartUI.difficultyText1", "VERY EASY");
      _difficultyText2 = ConfigManager.instance.String("levelStartUI.difficultyText2", "EASY");
      _difficultyText3 = ConfigManager.instance.String("levelStartUI.difficultyText3", "MEDIUM");
      _difficultyText4 = ConfigManager.instance.String("levelStartUI.difficultyText4", "HARD");
      _difficultyText5 = ConfigManager.instance.String("levelStartUI.difficultyText5", "VERY HARD");
    }

    #endregion

    #endregion
  }
}
