// Stand-in for Unity's UnityEngine.UI.InputField: the text is kept (the engine can't be had here).
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		private string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
}
