using UnityEngine;

namespace PathSystem
{
    /// <summary>
    /// Pooled screen-space overlay of one path node; clicking it selects the node.
    /// </summary>
    public class PathNodeOverlay : PooledBehavior
    {
        [SerializeField] protected BoxCollider _collider;

        public PathNode node { get; protected set; }

        public virtual void Initialize(PathNode node)
        {
            this.node = node;
        }

        public virtual void OnOwnerDataChanged()
        {
        }

        public void OnClick()
        {
            PathManager.instance.SelectNode(node);
        }
    }
}
