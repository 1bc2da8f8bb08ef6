/*
 * Gives ScriptableObject managers MonoBehaviour-style lifecycle hooks, which a scene object must
 * call by hand. It also adds a generic static Instance that finds the loaded asset of that type on
 * first access and caches it.
 */
using System.Linq;
using UnityEngine;

public abstract class VelbetixSingleton : ScriptableObject 
{
    public virtual void Start(){}
    public virtual void Awake(){}
    public virtual void Update(){}
    public virtual void OnApplicationPause(bool pauseStatus){}
    public virtual void OnApplicationFocus(bool focusStatus) {}
    public virtual void OnDisable() { }
    public virtual void OnApplicationQuit() { }
}

public abstract class SingletonScriptableObject<T> : VelbetixSingleton where T : ScriptableObject {
    private static T _instance = null;

    /// <summary>
    /// Application load state
    /// </summary>
    protected bool isLoaded = false;

    public static T Instance
    {
        get {
            if (_instance == null)
            {
                // Yields null when no asset of T is loaded, and a later access then searches
                // again.
                _instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
            }
            return _instance;
        }
    }
}
