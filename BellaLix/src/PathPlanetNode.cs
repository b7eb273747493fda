using PathSystem;
using RSG;
using UserDataSystem;

namespace BellaLix
{
    /// <summary>
    /// Path node of one planet: its stars come from the level's saved record, and its overlay
    /// refreshes whenever user data changes.
    /// </summary>
    public class PathPlanetNode : PathNode
    {
        public PathPlanetResource planetResource
        {
            get { return (PathPlanetResource)resource; }
        }

        public int starsEarned
        {
            get { return LevelUserData.Get(resource.id).starsEarned; }
        }

        public IPromise AnimateProgress()
        {
            return ((PathPlanetNodeOverlay)overlay).AnimateProgress();
        }

        protected void OnUserDataChanged()
        {
            ((PathPlanetNodeOverlay)overlay).OnUserDataChanged();
        }

        public override void OnFirstSpawn()
        {
            base.OnFirstSpawn();

            UserDataManager.instance.OnChanged += OnUserDataChanged;
        }
    }
}
