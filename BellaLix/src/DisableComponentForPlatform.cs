/*
 * At awake, turns off one chosen component when running on Android or iOS and that platform's flag
 * is set. On any other platform nothing changes.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;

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

        // Each flag holds only on its own platform.
        if ((_disableOnAndroid && Application.platform == RuntimePlatform.Android) || (_disableOnIOS && Application.platform == RuntimePlatform.IPhonePlayer))
        {
            // Only enabled is cleared; the component and its game object stay in place and can be
            // enabled again.
            _componentToDisable.enabled = false;
        }
    }
}
