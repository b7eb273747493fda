using UserInterface_Old;

namespace BellaLix
{
    /// <summary>
    /// The sandbox window: completes the open level as a win (LevelManager.CompleteCurrentLevel),
    /// or closes.
    /// </summary>
    public class SandboxMenu : Behavior
    {
        public void OnCompleteLevelClicked()
        {
            UIManager.instance.CloseUI();
            LevelManager.instance.CompleteCurrentLevel();
        }

        public void OnCloseClicked()
        {
            UIManager.instance.CloseUI();
        }
    }
}
