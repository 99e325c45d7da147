using UnityEngine;
using UnityEngine.UI;

public class ArrowRectScroll : MonoBehaviour
{
	public ScrollRect scrollRect;
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public int visibleItemCount = 4;

	public void InitDirArrow()
	{
		scrollRect.horizontalNormalizedPosition = 0f;
		UpdateDirArrow();
	}

	void Update()
	{
		UpdateDirArrow();
	}

	void UpdateDirArrow()
	{
		bool isScrollable = scrollRect.content.childCount > visibleItemCount;

		arrowLeft.SetActive(isScrollable && scrollRect.horizontalNormalizedPosition > 0.01f);
		arrowRight.SetActive(isScrollable && scrollRect.horizontalNormalizedPosition < 0.99f);
	}
}
