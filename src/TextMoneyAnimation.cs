/*
 * Counts a Text's amount from one value to another over frameCount frames, and a restart cancels
 * any count in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextMoneyAnimation : MonoBehaviour
{
	public int frameCount = 20;

	public void AnimateText(long from, long to)
	{
		StopAllCoroutines();
		StartCoroutine(Animate(from, to));
	}

	IEnumerator Animate(long from, long to)
	{
		Text text = GetComponent<Text>();

		for (int i = 1; i <= frameCount; i++)
		{
			// Multiplying before dividing keeps the last frame exact. With from 0, to 100 and 20
			// frames, frame 1 shows 5 and frame 20 shows 100.
			text.text = GlobalUtility.CurrencyFormater(from + (to - from) * i / frameCount);
			yield return null;
		}
	}
}
