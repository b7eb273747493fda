/*
 * A mode button that shows a locked state, a best score as text and a radial meter, and an
 * animated highlight. Setting highlighted tweens the text colour and background alpha through the
 * backgroundAlpha and foregroundColor setters, which write straight to the image and texts.
 * Setting locked swaps the label and score for a lock image. Durations, the highlight alpha and
 * the score format come from config in AwakeBehavior.
 */
using ConfigSystem;
using DG.Tweening;
using InBetween;
using Meters;
using AdvancedInspector;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace BellaLix
{
  public class LevelGameModeButton : Behavior
  {
    #region Exposed Properties

    [Inspect]
    public bool highlighted
    {
      get
      {
        return _highlighted;
      }
      set
      {
        _highlighted = value;

        AnimateHighlighted();
      }
    }

    [Inspect]
    public bool locked
    {
      get
      {
        return _locked;
      }
      set
      {
        _locked = value;

        UpdateLockedState();
      }
    }

    [Inspect]
    public float score
    {
      get
      {
        return _score;
      }
      set
      {
        // The score is clamped to 0..1 and shown as a percentage: 0.756 gives 75.6, which the
        // default format "{0:0.}" rounds to a whole number, and 1.3 shows 100. ApplyConfig must
        // have loaded the format first.
        _score = Mathf.Clamp01(value);

        _scoreText.text = string.Format(_scoreTextFormat, (score * 100));

        _radialMeter.percentage = score;
      }
    }

    public float backgroundAlpha
    {
      get
      {
        return _backgroundAlpha;
      }
      protected set
      {
        _backgroundAlpha = value;

        _backgroundImage.color = _backgroundImage.color.SetA(backgroundAlpha);
      }
    }

    public Color foregroundColor
    {
      get
      {
        return _foregroundColor;
      }
      protected set
      {
        _foregroundColor = value;

        // Only the RGB comes from foregroundColor; each text keeps its own alpha.
        _labelText.color = foregroundColor.SetA(_labelText.color.a);
        _scoreText.color = foregroundColor.SetA(_scoreText.color.a);
      }
    }

    #endregion

    #region Exposed Fields

    [SerializeField, NotNull] protected Image _backgroundImage;
    [SerializeField, NotNull] protected Text _labelText;
    [SerializeField, NotNull] protected Image _lockImage;
    [SerializeField, NotNull] protected UIRadialMeter _radialMeter;
    [SerializeField, NotNull] protected Text _scoreText;

    #endregion

    #region Shared Fields

    protected float _backgroundAlpha;
    protected Color _foregroundColor;
    protected bool _highlighted;
    protected bool _locked;
    protected float _score;

    //---

    protected float _highlightAnimationDuration;
    protected float _maxBackgroundAlpha;
    protected string _scoreTextFormat;
    protected Between _tween = new Between(true);

    #endregion

    #region Protected Methods

    protected void AnimateHighlighted()
    {
      // Highlighted means black text on a background at _maxBackgroundAlpha (0.7 by default);
      // unhighlighted means white text on a fully transparent background.
      Color targetForegroundColor = highlighted ? Color.black : Color.white;
      float targetBackgroundAlpha = highlighted ? _maxBackgroundAlpha : 0.0f;

      // The getters supply the current values as start points, so a toggle during an animation
      // continues from wherever the colours are; both fades use _highlightAnimationDuration.
      _tween.KillAndReset().
        Append(DOTween.To(() => foregroundColor, (x) => foregroundColor = x, targetForegroundColor, _highlightAnimationDuration)).
        Join(DOTween.To(() => backgroundAlpha, (x) => backgroundAlpha = x, targetBackgroundAlpha, _highlightAnimationDuration));
    }

    protected void UpdateLockedState()
    {
      // Locked hides the label and score and shows only the lock image.
      _labelText.gameObject.SetActive(!locked);
      _scoreText.gameObject.SetActive(!locked);
      _lockImage.gameObject.SetActive(locked);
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

      _highlightAnimationDuration = ConfigManager.instance.Float("levelGameModeButton.highlightAnimationDuration", 0.2f);
      _maxBackgroundAlpha = ConfigManager.instance.Float("levelGameModeButton.maxBackgroundAlpha", 0.7f);
      _scoreTextFormat = ConfigManager.instance.String("levelGameModeButton.scoreTextFormat", "{0:0.}");
    }

    #endregion
  }
}
