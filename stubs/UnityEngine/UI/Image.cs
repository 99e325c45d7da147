// Stand-in for Unity's UnityEngine.UI.Image: the sprite and fill are kept, nothing is drawn (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		private Sprite m_Sprite;
		private float m_FillAmount = 1f;
		private bool m_PreserveAspect;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		// 0 to 1, as Unity clamps it.
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set { m_PreserveAspect = value; }
		}

		// Takes the size of the sprite.
		public void SetNativeSize()
		{
			if (m_Sprite != null)
			{
				rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
			}
		}
	}
}
