// Stand-in for Unity's UnityEngine.UI.LayoutElement: the sizes are kept, no layout runs (the engine can't be had here).
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		private float m_MinWidth = -1f;
		private float m_MinHeight = -1f;

		public float minWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; }
		}

		public float minHeight
		{
			get { return m_MinHeight; }
			set { m_MinHeight = value; }
		}
	}
}
