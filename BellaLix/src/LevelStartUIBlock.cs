using UnityEngine;
using UnityEngine.UI;
using UserInterface;

namespace BellaLix
{
  /// <summary>
  /// This block should control the "Play Level" UI visibility
  /// </summary>
  public class LevelStartUIBlock : BasicUIBlock
  {
    #region Event Handling Methods

    /// <summary>
    /// Closing the block also hides the level start panel and clears the selected map node, so the
    /// next open starts with nothing selected.
    /// </summary>
    protected override void OnWillCollapse()
    {
      base.OnWillCollapse();

      LevelManager.instance.HideCurrentLevelStartUI();

      PathSystem.PathManager.instance.UnselectNode();
    }

    #endregion
  }
}
