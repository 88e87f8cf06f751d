// Stand-in for the Unity engine (UnityEngine): Debug logging, always to standard error (never standard output).
using System;

namespace UnityEngine
{
	public enum LogType { Error, Warning = 2, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get; set; }

		static readonly object gate = new object();

		static void Write(LogType type, string message, string stackTrace = "")
		{
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			lock (gate) Console.Error.WriteLine(prefix + message);
			Application.RaiseLog(message, stackTrace, type);
		}

		static string Str(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => Write(LogType.Log, Str(message));
		public static void Log(object message, Object context) => Write(LogType.Log, Str(message));
		public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, Str(message));
		public static void LogError(object message) => Write(LogType.Error, Str(message));
		public static void LogError(object message, Object context) => Write(LogType.Error, Str(message));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception == null ? "Null" : exception.ToString(), exception?.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
	}
}
