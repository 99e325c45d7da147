// Stand-in for Unity's UnityEngine.UI.InputField: the text is kept; setting it raises onValueChanged (the engine can't be had here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string m_Text = "";
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		// Raised when the player leaves the field (the host's typing ends with it).
		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? "";
				if (m_Text == newText)
				{
					return;
				}
				m_Text = newText;
				m_OnValueChanged.Invoke(m_Text);
			}
		}
	}
}
