// Stand-in for Unity's UnityEngine.UI.Scrollbar: value (0 to 1) raises onValueChanged when it changes (the engine can't be had here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		private float m_Value;
		private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp01(value);
				if (m_Value == newValue)
				{
					return;
				}
				m_Value = newValue;
				m_OnValueChanged.Invoke(m_Value);
			}
		}
	}
}
