// Stand-in for Unity's UnityEngine.UI.Selectable (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		private bool m_Interactable = true;
		private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		// As Unity sets it up: the object's own Image when none is given.
		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null)
				{
					m_TargetGraphic = GetComponent<Image>();
				}
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}
	}
}
