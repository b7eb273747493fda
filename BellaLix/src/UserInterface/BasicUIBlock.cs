namespace UserInterface
{
    /// <summary>
    /// A UIBlock with no content of its own; the components beside it on the prefab give it content.
    /// </summary>
    public class BasicUIBlock : UIBlock
    {
    }
}
