using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns off one behaviour on start depending on the platform flags.
/// </summary>
public class DisableComponentForPlatform : Behavior
{
    [SerializeField]
    [NotNull]
    protected Behavior _componentToDisable;

    [SerializeField]
    [NotNull]
    protected bool _disableOnAndroid;

    [SerializeField]
    [NotNull]
    protected bool _disableOnIOS;

    public DisableComponentForPlatform()
    {
    }

    protected override void AwakeBehavior()
    {
        base.AwakeBehavior();

        // Only the Android flag is checked here; the iOS flag is not read.
        if (_disableOnAndroid)
        {
            _componentToDisable.enabled = false;
        }
    }
}
