// Stand-in for Unity's UnityEngine.UI.Text: the text and its settings are kept, nothing is drawn (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		private string m_Text = "";
		private Font m_Font;
		private int m_FontSize = 14;
		private bool m_BestFit;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public bool resizeTextForBestFit
		{
			get { return m_BestFit; }
			set { m_BestFit = value; }
		}
	}
}
