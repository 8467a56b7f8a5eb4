// Stand-in for UnityEngine.Debug, lets the project's code run here: messages go to standard output.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Log = 3, Exception }

	public static class Debug
	{
		static readonly object sLock = new object();

		// every message as it is logged (the Player prints them; tests may listen)
		public static event Action<string, LogType> logged;

		static void Write(string text, LogType type)
		{
			lock (sLock)
			{
				string prefix = type == LogType.Log ? "" : type + ": ";
				Console.Out.WriteLine(prefix + text);
				Console.Out.Flush();
			}
			Action<string, LogType> h = logged;
			if (h != null) h(text, type);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) { Write(Text(message), LogType.Log); }
		public static void LogError(object message) { Write(Text(message), LogType.Error); }
		public static void LogException(Exception e) { Write(e.ToString(), LogType.Exception); }
	}
}
