namespace InputSystem
{
    /// <summary>
    /// Something the player did, raised through InputEventStream.
    /// </summary>
    public class InputEvent
    {
    }
}
