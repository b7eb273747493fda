using UnityEngine;

/// <summary>
/// Logging through Debug as "[ContextType] message parts joined by spaces".
/// </summary>
public static class LogE
{
    public static void Log(object context, params object[] message)
    {
        Debug.Log(Format(context, message));
    }

    public static void Error(object context, params object[] message)
    {
        Debug.LogError(Format(context, message));
    }

    static string Format(object context, params object[] message)
    {
        return "[" + context.GetType().Name + "] " + string.Join(" ", message);
    }
}

/// <summary>
/// Logging extensions on any object; the message names its own source, as the game's messages do.
/// </summary>
public static class ObjectLogE
{
    public static void Log(this object context, params object[] message)
    {
        Debug.Log(string.Join(" ", message));
    }

    public static void Error(this object context, params object[] message)
    {
        Debug.LogError(string.Join(" ", message));
    }

    public static void MessageFormat(this object context, string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }
}
