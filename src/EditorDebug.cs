/*
 * Wraps Unity's Debug logging behind one static switch; while Enabled is false every call does
 * nothing, and the object overloads call ToString and forward to the string overloads.
 */
using UnityEngine;

public class EditorDebug
{
    public static bool Enabled = true;

    public static void Log(string log)
    {
        if (Enabled)
            Debug.Log(log);
    }

    /// <summary>
    /// With Enabled true, a null argument throws when ToString is called on it.
    /// </summary>
    public static void Log(object log)
    {
        if (Enabled)
            Log(log.ToString());
    }

    public static void LogWarning(string log)
    {
        if (Enabled)
            Debug.LogWarning(log);
    }

    public static void LogWarning(object log)
    {
        if (Enabled)
            LogWarning(log.ToString());
    }

    public static void LogError(string log)
    {
        if (Enabled)
            Debug.LogError(log);
    }

    public static void LogError(object log)
    {
        if (Enabled)
            LogError(log.ToString());
    }
}
