/*
 * Drives a full-screen loading overlay made of a gradient background, whose alpha scale is
 * tweened, and a pulsing loading text. Show fades the background in, unloads unused assets and
 * forces a garbage collection while the screen is covered, then fades the text in and pulses it
 * without end. Hide fades the text out, then the background, and deactivates the background
 * object. Background and text each have their own Between tween, which Show and Hide restart.
 */
using ConfigSystem;
using InBetween;
using DG.Tweening;
using AdvancedInspector;
using RendererSystem;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Common;
using System;

namespace BellaLix
{
  public class LoadingManager : Singleton<LoadingManager>
  {
    #region Properties

    [Inspect]
    public float backgroundAlpha
    {
      get
      {
        return _backgroundRenderer.alphaScale;
      }
      set
      {
        _backgroundRenderer.alphaScale = value;
      }
    }

    [Inspect]
    public float loadingTextAlpha
    {
      get
      {
        return _loadingText.color.a;
      }
      set
      {
        // Values outside 0..1 are clamped before they reach the text colour.
        _loadingText.color = _loadingText.color.SetA(Mathf.Clamp01(value));
      }
    }

    #endregion

    #region Exposed Objects

    [SerializeField, NotNull] protected LinearGradientRenderer _backgroundRenderer;
    [SerializeField, NotNull] protected Text _loadingText;

    #endregion

    #region Shared Fields

    protected float _hideDuration;
    protected float _showDuration;
    protected float _textMaxAlpha;
    protected float _textMinAlpha;
    protected float _textPulseAnimationDelay;
    protected float _textPulseAnimationDuration;
    protected float _textShowHideDuration;

    //---

    protected Between _backgroundAlphaTween = new Between();
    protected Between _loadingTextAlphaTween = new Between();

    #endregion

    #region Methods

    [Inspect]
    public IPromise Show(float afterDelay = 0)
    {
      // Activated before fading in, since Hide leaves the background inactive.
      _backgroundRenderer.gameObject.SetActive(true);

      // The returned promise settles after the background reaches full alpha and the cleanup below
      // has run; it does not wait for the text animation.
      return _backgroundAlphaTween.KillAndReset().
        AppendInterval(afterDelay).
        Append(DOTween.To(() => backgroundAlpha, (x) => backgroundAlpha = x, 1, _showDuration)).
        Promise().Then(() =>
        {
          // Dividing the byte count by 1048576 gives whole megabytes; for example, 157286400 bytes
          // logs 150.
          LogE.Log(this, "Triggering resources unloading... Total memory (mb):", GC.GetTotalMemory(false) / 1048576);
          Resources.UnloadUnusedAssets();
          LogE.Log(this, "Resources unloaded. Total memory (mb):", GC.GetTotalMemory(false) / 1048576);

          LogE.Log(this, "Triggering garbage collection... Total memory (mb):", GC.GetTotalMemory(false) / 1048576);
          GC.Collect();
          LogE.Log(this, "Garbage collected. Total memory (mb):", GC.GetTotalMemory(false) / 1048576);

          _loadingTextAlphaTween.KillAndReset().AppendInterval(_textPulseAnimationDelay).
            Append(DOTween.To(() => loadingTextAlpha, (x) => loadingTextAlpha = x, _textMaxAlpha, _textShowHideDuration)).
            Promise().Then(() =>
            {
              // Each yoyo leg takes half the pulse duration, so with the defaults the text swings
              // from 0.75 to 0.35 and back once per second; a loop count of -1 repeats until Hide
              // restarts this tween.
              float duration = _textPulseAnimationDuration / 2;

              _loadingTextAlphaTween.KillAndReset().
                Append(DOTween.To(() => loadingTextAlpha, (x) => loadingTextAlpha = x, _textMinAlpha, duration)).SetLoops(-1, LoopType.Yoyo);
            });
        });
    }

    [Inspect]
    public IPromise Hide()
    {
      // Lerp clamps its factor to 0..1, so the further the alpha is below its maximum, the shorter
      // the fade. With the defaults, fading from 0.75 takes 0.5 s, from the pulse low of 0.35
      // takes 0.3 s, and from 0 takes 0.125 s.
      float duration = Mathf.Lerp(_textShowHideDuration, 0, _textMaxAlpha - loadingTextAlpha);

      return _loadingTextAlphaTween.KillAndReset(false).
        Append(DOTween.To(() => loadingTextAlpha, (x) => loadingTextAlpha = x, 0, duration)).Promise().Then(() =>
        {
          // Starts only after the text has faded; the returned promise resolves once this fade has
          // started, not when the background reaches zero.
          _backgroundAlphaTween.KillAndReset().
            Append(DOTween.To(() => backgroundAlpha, (x) => backgroundAlpha = x, 0, _hideDuration)).Promise().Then(() =>
            {
              // Deactivated only once fully transparent, matching the activation in Show.
              _backgroundRenderer.gameObject.SetActive(false);
            });
        });
    }

    #region Behavior Methods

    protected override void AwakeBehavior()
    {
      base.AwakeBehavior();

      ApplyConfig();
    }

    protected override void ApplyConfig()
    {
      base.ApplyConfig();

      //---

      _hideDuration = ConfigManager.instance.Float("loading.hideDuration", 1.0f);
      _showDuration = ConfigManager.instance.Float("loading.showDuration", 0.5f);
      _textMaxAlpha = ConfigManager.instance.Float("loading.textMaxAlpha", 0.75f);
      _textMinAlpha = ConfigManager.instance.Float("loading.textMinAlpha", 0.35f);
      _textPulseAnimationDelay = ConfigManager.instance.Float("loading.textPulseAnimationDelay", 0.5f);
      _textPulseAnimationDuration = ConfigManager.instance.Float("loading.textPulseAnimationDuration", 1.0f);
      _textShowHideDuration = ConfigManager.instance.Float("loading.textShowHideDuration", 0.5f);
    }

    #endregion

    #endregion
  }
}
