using UnityEngine;

/// <summary>
/// Base of the game's components: Awake calls AwakeBehavior; the other hooks are there to override.
/// </summary>
public class Behavior : MonoBehaviour
{
    protected void Awake()
    {
        AwakeBehavior();
    }

    protected virtual void AwakeBehavior()
    {
    }

    protected virtual void ApplyConfig()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
