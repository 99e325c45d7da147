// Stand-in for Unity's UnityEngine.UI.Dropdown: options and the chosen index are kept; value raises onValueChanged when it changes (the engine can't be had here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}

			public OptionData(string text, Sprite image)
			{
				this.text = text;
				this.image = image;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		private List<OptionData> m_Options = new List<OptionData>();
		private int m_Value;
		private DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options
		{
			get { return m_Options; }
			set { m_Options = value ?? new List<OptionData>(); }
		}

		public DropdownEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		// Kept within the options, as Unity does.
		public int value
		{
			get { return m_Value; }
			set
			{
				int newValue = Math.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
				if (m_Value == newValue)
				{
					return;
				}
				m_Value = newValue;
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void AddOptions(List<OptionData> newOptions)
		{
			m_Options.AddRange(newOptions);
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
		}
	}
}
