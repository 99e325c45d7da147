/*
 * Tweens an emote from data.currentPosition to data.destinationPosition, calls data.callback on
 * arrival and destroys itself showTime later.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class AnimEffectEmot : MonoBehaviour
{
	public float moveTime = 1f;
	public float showTime = 1.5f;

	public void Init(EffectEmotData data)
	{
		StartCoroutine(Animate(data));
	}

	IEnumerator Animate(EffectEmotData data)
	{
		transform.position = data.currentPosition;
		transform.DOMove(data.destinationPosition, moveTime);

		yield return new WaitForSeconds(moveTime);

		if (data.callback != null)
		{
			data.callback();
		}

		// With the defaults the callback fires after 1 s and the object is destroyed after 2.5 s.
		yield return new WaitForSeconds(showTime);

		Destroy(gameObject);
	}
}
