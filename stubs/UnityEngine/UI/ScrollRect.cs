// Stand-in for Unity's UnityEngine.UI.ScrollRect: the scroll positions are kept, nothing moves (the engine can't be had here).
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		private RectTransform m_Content;
		private float m_HorizontalNormalizedPosition;
		private float m_VerticalNormalizedPosition = 1f;

		// The scene's "Content" child, made on first use when the scene that held it is not written.
		public RectTransform content
		{
			get
			{
				if (m_Content == null)
				{
					m_Content = transform.Find("Content") as RectTransform;
				}
				return m_Content;
			}
			set { m_Content = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return m_HorizontalNormalizedPosition; }
			set { m_HorizontalNormalizedPosition = value; }
		}

		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = value; }
		}
	}
}
