/*
 * Plays the sprite array once on this object's Image, one frame every frameTime seconds, then
 * shows the first frame again and calls the optional callback. Init stops any running playback
 * first, so a restart drops the earlier callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SingleSpritesheetAnimation : MonoBehaviour
{
	public Sprite[] sprites = new Sprite[0];
	public float frameTime = 0.05f;

	public void Init(Action callback = null)
	{
		StopAllCoroutines();
		StartCoroutine(Play(callback));
	}

	IEnumerator Play(Action callback)
	{
		Image image = GetComponent<Image>();

		for (int i = 0; i < sprites.Length; i++)
		{
			image.sprite = sprites[i];
			yield return new WaitForSeconds(frameTime);
		}

		if (sprites.Length > 0)
		{
			image.sprite = sprites[0];
		}

		if (callback != null)
		{
			callback();
		}
	}
}
