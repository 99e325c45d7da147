// Stand-in for Unity's UnityEngine.UI.Button (the engine can't be had here): a tap is the host's `click` of the method its OnClick calls.
namespace UnityEngine.UI
{
	public class Button : Selectable
	{
	}
}
