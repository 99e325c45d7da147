// Stand-in for DOTween's DG.Tweening.Tweener: moves one value of a Transform to its end value over its duration.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		private readonly Transform target;
		private readonly float duration;
		private readonly Action start;
		private readonly Action<float> apply;
		private bool started;
		private float elapsed;

		// start reads the target's start value when the tween begins; apply sets the value at a fraction 0..1 of the way.
		internal Tweener(Transform target, float duration, Action start, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.start = start;
			this.apply = apply;
		}

		internal override float Advance(float dt)
		{
			if (!started)
			{
				started = true;
				start();
			}
			elapsed += dt;
			if (elapsed >= duration)
			{
				apply(1f);
				isComplete = true;
				return elapsed - duration;
			}
			apply(elapsed / duration);
			return 0f;
		}

		internal override bool TargetDestroyed()
		{
			return target == null;
		}
	}
}
