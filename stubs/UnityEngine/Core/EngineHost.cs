// The host's side of the Unity engine stand-in (Unity's player does this part): the table of scenes, loading a scene,
// running frames of the player loop, the quit flag and the live objects. Not a Unity API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		// A scene holds one root GameObject per type, named after the type, holding a component of that type.
		// Build indexes (Application.LoadLevel(int), loadedLevel) follow the order of registration.
		public static void RegisterScene(string sceneName, params Type[] rootComponentTypes)
		{
			PlayerLoop.RegisterScene(sceneName, rootComponentTypes);
		}

		// Loads at once when called between frames (Awake/OnEnable run now, Start on the next frame; a load that the
		// game asked for earlier and that has not happened yet is dropped); from inside a frame it waits for the end
		// of the frame, as Application.LoadLevel does.
		public static void LoadScene(string sceneName)
		{
			if (PlayerLoop.InFrame)
				PlayerLoop.RequestLoad(sceneName);
			else
				PlayerLoop.LoadNowInstead(sceneName);
		}

		// One frame: a scene load or Destroy asked for between frames, Start, FixedUpdate, Update, Invoke,
		// coroutines, end-of-frame coroutines, Destroy, a scene load asked for during the frame. Does nothing after Quit.
		public static void RunFrame()
		{
			PlayerLoop.RunFrame();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				PlayerLoop.RunFrame();
		}

		// Set by Application.Quit (after OnApplicationQuit and PlayerPrefs.Save).
		public static bool QuitRequested { get { return PlayerLoop.s_QuitRequested; } }

		// The player is closed: the same as Application.Quit.
		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		// Live GameObjects, each root followed by its children (depth first).
		public static IEnumerable<GameObject> AllGameObjects { get { return PlayerLoop.HierarchyOrder(); } }

		// For tests: forgets every object (DontDestroyOnLoad ones too; no OnDestroy is called), the scenes,
		// the loaded level, time and the quit flag.
		public static void Reset()
		{
			PlayerLoop.Reset();
		}
	}
}
