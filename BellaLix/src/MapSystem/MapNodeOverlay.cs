namespace MapSystem
{
    /// <summary>
    /// Pooled screen-space overlay of one map node.
    /// </summary>
    public class MapNodeOverlay : PooledBehavior
    {
        protected MapNode _node;

        public virtual void Initialize(MapNode node)
        {
            _node = node;
        }
    }
}
