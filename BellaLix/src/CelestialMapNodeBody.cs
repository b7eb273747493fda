/*
 * Extends the pooled map node body with a required TrailRenderer reference and width limits for
 * that trail, on top of the two inherited colours.
 */
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;

namespace BellaLix
{
  public class CelestialMapNodeBody : MapNodeBody
  {
    #region Exposed Objects

    [SerializeField, NotNull] protected TrailRenderer _trail;

    #endregion

    #region Shared Fields

    protected float _minTrailWidth = 0.5f;
    protected float _maxTrailWidth = 3;

    #endregion

    #region Protected Methods

    protected void UpdateTrailWidth()
    {
      
    }

    #endregion
  }
}
