// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (the Transform shortcuts the game calls).
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			// Progress here is linear, whereas DOTween's default ease, OutQuad, starts fast and
			// slows near the end.
			return Play(new Tweener(target, duration,
				() => from = target.position,
				f => target.position = f >= 1f ? endValue : from + (endValue - from) * f));
		}

		/// <summary>
		/// The mode argument is ignored here.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion end = Quaternion.Euler(endValue);
			return RotateTo(target, end, duration);
		}

		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			return RotateTo(target, endValue, duration);
		}

		// Turns the shortest way from the start rotation to the end rotation.
		private static Tweener RotateTo(Transform target, Quaternion end, float duration)
		{
			Vector3 from = Vector3.zero;
			Vector3 turn = Vector3.zero;
			return Play(new Tweener(target, duration,
				() =>
				{
					from = target.rotation.eulerAngles;
					Vector3 to = end.eulerAngles;
					turn = new Vector3(ShortestTurn(from.x, to.x), ShortestTurn(from.y, to.y), ShortestTurn(from.z, to.z));
				},
				f => target.rotation = f >= 1f ? end : Quaternion.Euler(from + turn * f)));
		}

		private static float ShortestTurn(float from, float to)
		{
			float turn = (to - from) % 360f;
			if (turn > 180f)
			{
				turn -= 360f;
			}
			else if (turn < -180f)
			{
				turn += 360f;
			}
			return turn;
		}

		private static Tweener Play(Tweener tweener)
		{
			DOTweenComponent.Play(tweener);
			return tweener;
		}
	}
}
