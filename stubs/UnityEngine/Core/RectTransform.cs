// Stand-in for Unity's UnityEngine.RectTransform (the engine can't be had here). Anchors are taken as centred, so
// anchoredPosition is the x and y of localPosition.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		internal override void CopyValuesFrom(Transform other)
		{
			base.CopyValuesFrom(other);
			RectTransform rect = other as RectTransform;
			if (rect != null)
				m_SizeDelta = rect.m_SizeDelta;
		}
	}
}
