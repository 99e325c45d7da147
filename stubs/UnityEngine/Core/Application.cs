// Stand-in for Unity's UnityEngine.Application (the engine can't be had here). The host sets persistentDataPath;
// OpenURL prints the address; Quit ends the stand-in's player loop; this is not a mobile platform.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_PersistentDataPath;

		internal static string s_LoadedLevelName = string.Empty;
		internal static int s_LoadedLevel;

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		public static bool isMobilePlatform { get { return false; } }

		public static bool runInBackground { get; set; }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		public static int loadedLevel { get { return s_LoadedLevel; } }

		// As in Unity the scene is loaded at the end of the frame (see EngineHost).
		public static void LoadLevel(string name)
		{
			PlayerLoop.RequestLoad(name);
		}

		public static void LoadLevel(int index)
		{
			PlayerLoop.RequestLoad(PlayerLoop.SceneName(index));
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("open url " + url);
		}

		public static void Quit()
		{
			PlayerLoop.Quit();
		}
	}
}
