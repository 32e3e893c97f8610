/*
 * Wraps UnityEngine.Debug under the same class name. Because isDebugBuild returns false, the log,
 * warning, error and Break methods do nothing, while both DrawLine overloads always forward to
 * Unity.
 */
using UnityEngine;

public static class Debug
{

    private const int MAX_DEBUG_LENGTH = 16000;

    private static bool MyDebugFlg = true;
    public static bool hasDebugFlg { set { MyDebugFlg = value; } }

    public static bool isDebugBuild
    {
        get
        {
        	// A constant false turns off every guarded method below in every build, so this getter
        	// is the single switch for all of them.
        	return false;
        }
    }

    static void _Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }
    public static void Break()
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Break();
        }
    }
    public static void Log(object message)
    {
        if (isDebugBuild)
        {
            _Log(message);
        }
    }
    public static void Log(object message, Object context)
    {
        if (isDebugBuild)
        {
            // The message text is used as a format string with the context as its only argument,
            // so a {0} in the message becomes the context's text.
            _Log(string.Format(message.ToString(), context));
        }
    }
    public static void LogError(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
    public static void LogError(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }
    public static void LogWarning(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message);
        }
    }
    public static void LogWarning(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }
    public static void DrawLine(Vector3 start, Vector3 end)
    {
        UnityEngine.Debug.DrawLine(start, end);
    }
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        UnityEngine.Debug.DrawLine(start, end, color);
    }
}
