using PathSystem;

namespace BellaLix
{
    /// <summary>
    /// The path the game shows: the odyssey of planets in "path.odyssey".
    /// </summary>
    public class OdysseyPathManager : PathManager
    {
        protected override string resourceId
        {
            get { return "path.odyssey"; }
        }
    }
}
