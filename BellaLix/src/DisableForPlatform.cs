using UnityEngine;

/// <summary>
/// Deactivates this object when enabled, by platform flag.
/// </summary>
public class DisableForPlatform : Behavior
{
    public bool _disableOnAndroid;
    public bool _disableOnIOS;

    public DisableForPlatform()
    {

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Each flag holds only on its own platform; once inactive, OnEnable will not run again by itself.
        if ((_disableOnAndroid && Application.platform == RuntimePlatform.Android) || (_disableOnIOS && Application.platform == RuntimePlatform.IPhonePlayer))
        {
            gameObject.SetActive(false);
        }
    }
}
