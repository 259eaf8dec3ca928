// Stand-in for the game engine's UnityEngine API: Debug logging (written to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write("[Log] ", message);
        }

        public static void Log(object message, Object context)
        {
            Write("[Log] ", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("[Log] ", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("[Warning] ", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("[Warning] ", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("[Error] ", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("[Error] ", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("[Exception] ", exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("[Exception] ", exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write("[Assert] ", "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write("[Assert] ", message);
            }
        }

        private static void Write(string prefix, object message)
        {
            Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
