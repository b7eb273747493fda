namespace MapSystem
{
    /// <summary>
    /// Pooled node of the galaxy map.
    /// </summary>
    public class MapNode : PooledBehavior
    {
    }
}
