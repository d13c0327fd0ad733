// Stand-in for UnityEngine.Debug (Unity engine): log lines go to standard output (warnings and errors prefixed) and to
// Application.logMessageReceived; drawing debug lines does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), "");
        }

        public static void LogException(Exception exception)
        {
            if (exception == null)
            {
                Write(LogType.Exception, "Exception: null", "");
                return;
            }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Write(LogType type, string condition, string stackTrace)
        {
            string prefix;
            switch (type)
            {
                case LogType.Warning:
                    prefix = "Warning: ";
                    break;
                case LogType.Error:
                case LogType.Assert:
                    prefix = "Error: ";
                    break;
                case LogType.Exception:
                    prefix = "Exception: ";
                    break;
                default:
                    prefix = "";
                    break;
            }
            Console.Out.WriteLine(prefix + condition);
            if (type == LogType.Exception && stackTrace.Length > 0)
            {
                Console.Out.WriteLine(stackTrace);
            }
            Application.RaiseLogMessage(condition, stackTrace, type);
        }
    }
}
