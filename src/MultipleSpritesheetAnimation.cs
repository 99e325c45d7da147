/*
 * Restarts every spritesheet animation in the array, passing no completion callback.
 */
using UnityEngine;

public class MultipleSpritesheetAnimation : MonoBehaviour
{
	public SingleSpritesheetAnimation[] animations = new SingleSpritesheetAnimation[0];

	public void Init()
	{
		for (int i = 0; i < animations.Length; i++)
		{
			animations[i].Init();
		}
	}
}
