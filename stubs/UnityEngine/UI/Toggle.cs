// Stand-in for Unity's UnityEngine.UI.Toggle: a group keeps one on (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		private bool m_IsOn;
		private ToggleGroup m_Group;

		// As in Unity: in a group that may not be all off, the last one on stays on;
		// turning one on turns the others of its group off.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				if (m_Group != null && isActiveAndEnabled)
				{
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
				{
					m_Group.UnregisterToggle(this);
				}
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn && isActiveAndEnabled)
					{
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}
	}
}
