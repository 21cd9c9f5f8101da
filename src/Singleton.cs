using UnityEngine;

/// <summary>
/// Base of the game's single managers and screens: Instance is the newest one that has woken.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
