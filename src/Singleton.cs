/*
 * Holds one shared instance per type T built with Activator.CreateInstance, so T needs a public
 * parameterless constructor; the instance is created when the class is first initialized.
 */
using UnityEngine;

public class Singleton<T>
{ 
    static object _lock = new object();            
    static T _instance = (T)System.Activator.CreateInstance(typeof(T));

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {                    
                    _instance = (T)System.Activator.CreateInstance(typeof(T));
                }
            }

            return _instance;
        }
    }       
}
