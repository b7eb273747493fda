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

        // Only the Android flag is read; once inactive, OnEnable will not run again by itself.
        if (_disableOnAndroid)
        {
            gameObject.SetActive(false);
        }
    }
}
