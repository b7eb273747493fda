namespace UserInterface_Old
{
    /// <summary>
    /// Owns the menu button that is always on screen; its callback is set by whoever owns the menu.
    /// </summary>
    public class UIMenuButtonManager : Singleton<UIMenuButtonManager>
    {
        public UIButton button;
    }
}
