/*
 * Wraps UnityEngine.Debug so that logging, line drawing and asserts can be stripped from builds.
 * Every method except isDebugBuild is marked Conditional on ENABLE_LOG, so the compiler drops each
 * call, including evaluation of its arguments, unless the calling file defines that symbol.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class CLogManager : MonoBehaviour
{
    /// <summary>
    /// Not conditional, so it can be read in any build; it reports Unity's development-build flag.
    /// </summary>
    public static bool isDebugBuild
    {
        get { return (UnityEngine.Debug.isDebugBuild); }
    }

    [Conditional("ENABLE_LOG")]
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void Log(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.Log(message, context);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogError(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogError(message, context);
    }

    /// <summary>
    /// Converts the message to a string before logging, so a null message throws here, while Log
    /// and LogError pass it on as an object.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message.ToString());
    }

    [Conditional("ENABLE_LOG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogWarning(message.ToString(), context);
    }

    /// <summary>
    /// Lines and rays drawn here appear in the Scene view for duration seconds; the default of 0
    /// shows them for one frame.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    [Conditional("ENABLE_LOG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    /// <summary>
    /// Throws a plain Exception with no message when the condition is false; like the other
    /// methods, the call disappears unless the caller defines ENABLE_LOG.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void Assert(bool condition)
    {
        if (!condition)
            throw new Exception();
    }
}
