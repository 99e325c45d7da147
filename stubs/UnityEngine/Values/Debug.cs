// Stand-in for Unity's UnityEngine.Debug: the console is standard output (the engine can't be had here).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// As in the editor and development builds, where this game was run.
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Console.Out.WriteLine(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + exception);
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
