// Stand-in for Unity's UnityEngine.UI.Scrollbar: value (0 to 1) is kept (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				m_Value = Mathf.Clamp01(value);
			}
		}
	}
}
