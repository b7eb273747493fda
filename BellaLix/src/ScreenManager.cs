namespace BellaLix
{
    /// <summary>
    /// Which screen the game is on; ChangeScreen raises OnScreenChanged. The UI layer, hidden while
    /// a level plays, is shown again on every other screen.
    /// </summary>
    public class ScreenManager : Singleton<ScreenManager>
    {
        public enum Screen
        {
            Home,
            Map,
            Path,
            Level
        }

        public delegate void ScreenChanged(Screen current, Screen previous);

        public event ScreenChanged OnScreenChanged;

        public Screen current { get; protected set; }

        public void ChangeScreen(Screen screen)
        {
            var previous = current;
            current = screen;
            if (screen != Screen.Level)
            {
                UserInterface.UIManager.instance.Show();
            }

            var handler = OnScreenChanged;
            if (handler != null) handler(current, previous);
        }
    }
}
