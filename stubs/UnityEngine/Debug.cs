// Stand-in for the game engine's UnityEngine API: Debug logging (written to standard error).
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message)
    {
        Write("[Log] ", message);
    }

    public static void LogFormat(string format, params object[] args)
    {
        Write("[Log] ", string.Format(format, args));
    }

    public static void LogError(object message)
    {
        Write("[Error] ", message);
    }

    public static void LogException(Exception exception)
    {
        Write("[Exception] ", exception);
    }

    private static void Write(string prefix, object message)
    {
        // The bracketed prefix is this stub's; Unity's console marks levels separately.
        Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
    }
}
