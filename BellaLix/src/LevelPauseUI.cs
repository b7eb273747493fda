/*
 * Button handlers for the pause window, each forwarding to a manager.
 */
using UserInterface_Old;

namespace BellaLix
{
    public class LevelPauseUI : Behavior
    {
        public void OnMenuPressed()
        {
            MenuManager.instance.ShowMainMenu();
        }

        public void OnSettingsPressed()
        {
            SettingsManager.instance.ShowUI();
        }

        public void OnExitPressed()
        {
            // Exit and restart close the pause window before handing over to LevelManager; resume
            // leaves the closing to ResumeLevel.
            UIManager.instance.CloseUI();
            LevelManager.instance.ExitLevel();
        }

        public void OnRestartPressed()
        {
            UIManager.instance.CloseUI();
            LevelManager.instance.ReplayCurrentLevel();
        }

        public void OnResumePressed()
        {
            LevelManager.instance.ResumeLevel();
        }
    }
}
