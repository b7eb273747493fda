namespace InputSystem
{
    /// <summary>
    /// The back button (Escape) was pressed.
    /// </summary>
    public class BackButtonInputEvent : InputEvent
    {
    }
}
