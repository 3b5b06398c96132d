// Stand-in for the singleton base class of the third-party audio toolkit (the one behind
// AudioController), which the game uses for its own and other outside singletons.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    /// <summary>
    /// The instance that awoke first (while it lives), else the first one found among the loaded
    /// objects; null if there is none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<T>();
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null) instance = this as T;
    }
}
