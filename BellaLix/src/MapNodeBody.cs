/*
 * Stores two colours for a pooled map node body. The properties are virtual and here only hold the
 * value, so derived bodies can override them to apply the colours.
 */
using AdvancedInspector;
using Common;
using UnityEngine;

namespace BellaLix
{
  public class MapNodeBody : PooledBehavior
  {
    #region Properties

    [Inspect]
    public virtual Color color1
    {
      get
      {
        return _color1;
      }
      set
      {
        _color1 = value;
      }
    }

    [Inspect]
    public virtual Color color2
    {
      get
      {
        return _color2;
      }
      set
      {
        _color2 = value;
      }
    }

    #endregion

    #region Shared Fields

    protected Color _color1;
    protected Color _color2;

    #endregion
  }
}
