// Stand-in for Unity's UnityEngine.UI.Selectable (the engine can't be had here).
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		private bool m_Interactable = true;
		private Image m_Image;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		// As Unity sets it up: the object's own Image when none is given.
		public Image image
		{
			get
			{
				if (m_Image == null)
				{
					m_Image = GetComponent<Image>();
				}
				return m_Image;
			}
			set { m_Image = value; }
		}
	}
}
