using UserInterface_Old;

namespace BellaLix
{
    /// <summary>
    /// Opens the settings window.
    /// </summary>
    public class SettingsManager : Singleton<SettingsManager>
    {
        public void ShowUI()
        {
            UIManager.instance.CreateAndShowWindow("Settings/SettingsUI");
        }
    }
}
