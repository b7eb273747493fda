using System;

/// <summary>
/// A button of the older UI: Click runs its callback while it is interactable.
/// </summary>
public class UIButton : Behavior
{
    public bool interactable = true;

    public Action callback;

    public void Click()
    {
        if (interactable && callback != null)
        {
            callback();
        }
    }

    public string ScreenText()
    {
        return interactable ? "interactable" : "not interactable";
    }
}
