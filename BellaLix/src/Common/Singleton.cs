using UnityEngine;

/// <summary>
/// One live instance of T: the one that woke last, else one found in the scene, else a new object holding a T.
/// </summary>
public class Singleton<T> : Behavior where T : Behavior
{
    protected static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    protected override void AwakeBehavior()
    {
        base.AwakeBehavior();
        _instance = this as T;
    }
}
