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
			PlayerLoop.RegisterScene(sceneName, Array.ConvertAll(rootComponentTypes, type => new[] { type }));
		}

		// The same, where a root GameObject holds several components (as one object of the scene holds the scripts that
		// GetComponent each other); it is named after its first type.
		public static void RegisterScene(string sceneName, params Type[][] roots)
		{
			PlayerLoop.RegisterScene(sceneName, roots);
		}

		// The number of places that the scenes give an inspector list of a component (seats, card places): an empty
		// List field of that name gets that many slots, filled as the inspector fills them, when the component is added.
		public static void RegisterListSlots(Type componentType, string fieldName, int count)
		{
			Inspector.RegisterListSlots(componentType, fieldName, count);
		}

		// The components that the scene's object behind an inspector field holds (a popup or panel): the inspector gives
		// the field a child holding them, inactive as the scene has it, so their OnEnable runs when the code opens it;
		// beside: the object sits beside the panels under the component's root object, not under the component; closed:
		// an object behind a component-typed field that the scene keeps inactive too.
		public static void RegisterFieldObject(Type componentType, string fieldName, bool beside, bool closed, params Type[] components)
		{
			Inspector.RegisterFieldObject(componentType, fieldName, beside, closed, components);
		}

		// A value that the scene gives a component's inspector field (a number the code reads).
		public static void RegisterFieldValue(Type componentType, string fieldName, object value)
		{
			Inspector.RegisterFieldValue(componentType, fieldName, value);
		}

		// A field that the scene points at the same object as another (registered) field.
		public static void RegisterSameObject(Type componentType, string fieldName, Type sameComponentType, string sameFieldName)
		{
			Inspector.RegisterSameObject(componentType, fieldName, sameComponentType, sameFieldName);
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

		// The user presses a key (the device's Back key is Escape): Input.GetKeyDown reads it as down during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.s_PressedKey = key;
			Input.s_PressedFrame = Time.frameCount + 1;
		}

		// The user's finger (the pointer) is at that screen position, as a drag moves it.
		public static void MoveMouse(float x, float y)
		{
			Input.s_MousePosition = new Vector3(x, y, 0f);
		}

		// The finger touches the screen (Input.GetMouseButton reads it as held from the next frame) or leaves it
		// (GetMouseButtonUp reads it as released during the next frame).
		public static void PressPointer(bool down)
		{
			Input.s_PointerHeld = down;
			if (!down)
				Input.s_ReleasedFrame = Time.frameCount + 1;
		}

		// The address that every Ping reaches instead of the one the code names (a setting of the run: this machine).
		public static string PingAddress = "127.0.0.1";

		// Set by Application.Quit (after OnApplicationQuit and PlayerPrefs.Save).
		public static bool QuitRequested { get { return PlayerLoop.s_QuitRequested; } }

		// The player is closed: the same as Application.Quit.
		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		// Live GameObjects, each root followed by its children (depth first).
		public static IEnumerable<GameObject> AllGameObjects { get { return PlayerLoop.HierarchyOrder(); } }

		// For tests: forgets every object (DontDestroyOnLoad ones too; no OnDestroy is called), the scenes, list slots and field objects,
		// the loaded level, time and the quit flag.
		public static void Reset()
		{
			Input.s_PressedFrame = -1;
			Input.s_MousePosition = Vector3.zero;
			Input.s_PointerHeld = false;
			Input.s_ReleasedFrame = -1;
			PlayerLoop.Reset();
		}
	}
}
