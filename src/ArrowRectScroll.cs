/*
 * Scrolls the assigned ScrollRect back to its left end, normalized position 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowRectScroll : MonoBehaviour
{
	public ScrollRect scrollRect;

	public void InitDirArrow()
	{
		scrollRect.horizontalNormalizedPosition = 0f;
	}
}
