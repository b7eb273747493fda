using UnityEngine;

/// <summary>
/// Logging through Debug as "[ContextType] message parts joined by spaces"; also extensions on any object.
/// </summary>
public static class LogE
{
    public static void Log(this object context, params object[] message)
    {
        Debug.Log(Format(context, message));
    }

    public static void Error(this object context, params object[] message)
    {
        Debug.LogError(Format(context, message));
    }

    public static void MessageFormat(this object context, string format, params object[] args)
    {
        Debug.Log(Format(context, string.Format(format, args)));
    }

    static string Format(object context, params object[] message)
    {
        return "[" + context.GetType().Name + "] " + string.Join(" ", message);
    }
}
