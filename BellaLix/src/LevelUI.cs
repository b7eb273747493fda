/*
 * Base for level panels: it shows the level title, the artist subtitle, up to five stars and the
 * lock state of stars four and five. Each property setter writes straight into its UI element, and
 * masteryLocked calls the virtual UpdateMasteryLock so subclasses can add their own lock visuals.
 * Initialize assigns the planet, then calls the virtual InitFromUserInfo, which reads the saved
 * LevelUserData by planet id.
 */
using AdvancedInspector;
using ResourceSystem;
using ConfigSystem;
using Common;
using MaterialUI;
using UnityEngine;
using UnityEngine.UI;

namespace BellaLix
{
  public class LevelUI : Behavior
  {
    #region Exposed Objects

    [SerializeField, NotNull] protected VectorImage _placeholderStar4LockImage;
    [SerializeField, NotNull] protected VectorImage _placeholderStar5LockImage;
    [SerializeField, NotNull] protected VectorImage _placeholderStar4Image;
    [SerializeField, NotNull] protected VectorImage _placeholderStar5Image;
    [SerializeField, NotNull] protected VectorImage _star1Image;
    [SerializeField, NotNull] protected VectorImage _star2Image;
    [SerializeField, NotNull] protected VectorImage _star3Image;
    [SerializeField, NotNull] protected VectorImage _star4Image;
    [SerializeField, NotNull] protected VectorImage _star5Image;
    [SerializeField, NotNull] protected Text _subTitleText;
    [SerializeField, NotNull] protected Text _titleText;

    #endregion

    #region Properties

    public PathPlanetResource planetResource
    {
      get
      {
        return _planetResource;
      }
      set
      {
        _planetResource = value;

        // Assigning a planet also sets the title from its name.
        levelName = planetResource.name;
      }
    }

    [Inspect]
    protected string artistName
    {
      get
      {
        return _artistName;
      }
      set
      {
        _artistName = value;

        _subTitleText.text = string.Format("by {0}", artistName);
        }
    }

    [Inspect]
    protected string levelName
    {
      get
      {
        return _levelName;
      }
      set
      {
        _levelName = value;

        _titleText.text = levelName;
      }
    }

    [Inspect]
    protected bool masteryLocked
    {
      get
      {
        return _masteryLocked;
      }
      set
      {
        _masteryLocked = value;

        // Subclass overrides of UpdateMasteryLock run on every assignment, including the one in
        // AwakeBehavior.
        UpdateMasteryLock();
      }
    }

    [Inspect]
    protected float starProgress
    {
      get
      {
        return _starProgress;
      }
      set
      {
        _starProgress = value;

        UpdateStars();
      }
    }

    #endregion

    #region Shared Fields

    protected string _artistName;
    protected string _levelName;
    /// <summary>
    /// Starts locked; AwakeBehavior sets it again through the property so the lock visuals match.
    /// </summary>
    protected bool _masteryLocked = true;
    protected PathPlanetResource _planetResource;
    protected float _starProgress;

    //---

    protected string _defaultArtistName;

    #endregion

    #region Methods

    public virtual void Initialize(PathPlanetResource planetResource)
    {
      // planetResource must be set first because InitFromUserInfo looks up saved data by its id.
      this.planetResource = planetResource;

      // Clears the stars before the saved value is applied; InitFromUserInfo then overwrites it,
      // and subclasses may replace it again with starsEarned.
      starProgress = 0;

      levelName = planetResource.name;

      InitFromUserInfo();
    }

    #region Protected

    /// <summary>
    /// Shows stars from the previous result and unlocks stars four and five once three or more
    /// stars are earned, locking them again below that.
    /// </summary>
    protected virtual LevelUserData InitFromUserInfo()
    {
      LevelUserData userData = LevelUserData.Get(planetResource.id);

      // Example: with previousStarsEarned 2 and starsEarned 4, this base version shows two stars
      // but unlocks stars four and five.
      starProgress = userData.previousStarsEarned;

      if (userData.starsEarned >= 3)
      {
        masteryLocked = false;
      }
      else
      {
        masteryLocked = true;
      }

      return userData;
    }

    protected virtual void UpdateMasteryLock()
    {
      _placeholderStar4Image.gameObject.SetActive(!masteryLocked);
      _placeholderStar5Image.gameObject.SetActive(!masteryLocked);
      _placeholderStar4LockImage.gameObject.SetActive(masteryLocked);
      _placeholderStar5LockImage.gameObject.SetActive(masteryLocked);
    }

    protected void UpdateStars()
    {
      // Star n gets alpha starProgress minus (n-1), so fractional progress fades stars in one at a
      // time: 2.5 gives 2.5, 1.5, 0.5, -0.5 and -1.5, leaving star three half visible.
      _star1Image.color = _star1Image.color.SetA(starProgress);
      // Each star keeps its own colour and changes only the alpha.
      _star2Image.color = _star2Image.color.SetA(starProgress - 1);
      _star3Image.color = _star3Image.color.SetA(starProgress - 2);
      _star4Image.color = _star4Image.color.SetA(starProgress - 3);
      _star5Image.color = _star5Image.color.SetA(starProgress - 4);
    }

    #endregion

    #region Behavior Methods

    protected override void AwakeBehavior()
    {
      base.AwakeBehavior();

      // ApplyConfig must run before the default artist name below is written into the subtitle.
      ApplyConfig();

      //---

      artistName = _defaultArtistName;
      masteryLocked = true;
    }

    protected override void ApplyConfig()
    {
      base.ApplyConfig();

      _defaultArtistName = ConfigManager.instance.String("levelMenu.defaultArtistName", "NOVA REEF");
    }

    #endregion

    #endregion
  }
}
