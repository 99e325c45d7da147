// Stand-in for Unity's UnityEngine.UI.Dropdown: the options are kept (the engine can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;
		}

		private List<OptionData> m_Options = new List<OptionData>();

		public List<OptionData> options
		{
			get { return m_Options; }
			set { m_Options = value ?? new List<OptionData>(); }
		}
	}
}
