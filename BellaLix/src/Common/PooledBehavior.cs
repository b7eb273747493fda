/// <summary>
/// A component of a pooled object; PoolManager calls its hooks when the object is spawned and reclaimed.
/// </summary>
public class PooledBehavior : Behavior
{
    public virtual void OnFirstSpawn()
    {
    }

    public virtual void OnSpawn()
    {
    }

    public virtual void OnReclaim()
    {
    }
}
