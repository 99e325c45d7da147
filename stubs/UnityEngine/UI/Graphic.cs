// Stand-in for Unity's UnityEngine.UI.Graphic: colour and settings are kept, nothing is drawn (the engine can't be had here).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		private Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
}
