// Stand-in for Unity's UnityEngine.Input: no keyboard, mouse or touch reaches the game here but a key that the host presses, where it puts the pointer and whether the finger is down (the engine can't be had here).
namespace UnityEngine
{
	public static class Input
	{
		// Where the host put the pointer (EngineHost.MoveMouse), the screen's corner until then.
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		internal static Vector3 s_MousePosition;

		// The key that the host pressed (EngineHost.PressKey) reads as down during the frame that it was pressed for.
		internal static KeyCode s_PressedKey;
		internal static int s_PressedFrame = -1;

		// The finger on the screen (EngineHost.PressPointer): held until released, released during the frame after.
		internal static bool s_PointerHeld;
		internal static int s_ReleasedFrame = -1;

		public static bool GetKeyDown(KeyCode key) { return key == s_PressedKey && Time.frameCount == s_PressedFrame; }
		/// <summary>
		/// Only button 0 is ever down in this stub. Unity reports the other buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_PointerHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == s_ReleasedFrame; }
	}
}
