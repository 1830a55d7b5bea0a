/*
 * Gives each MonoBehaviour subclass T one shared instance. Instance finds an existing scene object
 * on first read, Awake registers the first copy and destroys later ones, and a persistent flag
 * keeps the instance across scene loads.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public bool persistent;
    
    /// <summary>
    /// Static, so once any instance has set persistent, Instance also marks scene-found objects
    /// DontDestroyOnLoad.
    /// </summary>
    private static bool _persistent = false;

    private static T _instance;
    private static object _lock = new object();    


    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;

                    if (_persistent)
                    {
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }

                return _instance;
            }
        }
    }

    protected virtual void Awake()
    {
        // An instance found by an early Instance read keeps its place, and a destroyed instance
        // equals null, so the next scene's instance takes over.
        if (_instance == null || _instance == this)
        {
            AssignInstance();
        }

        else
        {
            EditorDebug.LogWarning("Only a single instance of " + name + " should exist!");
            // Destroys the whole duplicate GameObject, not only this component.
            GameObject.Destroy(gameObject);
        }
    }

    void AssignInstance()
    {
        _instance = GetComponent<T>();

        if (persistent)
        {
            _persistent = true;
            DontDestroyOnLoad(gameObject);
        }
    }
}
