using UserInterface_Old;

namespace BellaLix
{
    /// <summary>
    /// Opens the sandbox (developer) menu.
    /// </summary>
    public class SandboxManager : Singleton<SandboxManager>
    {
        public void ShowMenu()
        {
            UIManager.instance.CreateAndShowWindow("Sandbox/SandboxMenu");
        }
    }
}
