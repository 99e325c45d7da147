// Stand-in for DOTween's DG.Tweening.Sequence: runs its tweens one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private readonly List<Tween> parts = new List<Tween>();
		private int current;

		internal Sequence()
		{
		}

		/// <summary>
		/// Only Append is offered; DOTween's Sequence also has Join, Insert, Prepend and intervals.
		/// </summary>
		public Sequence Append(Tween t)
		{
			DOTweenComponent.Remove(t);
			parts.Add(t);
			return this;
		}

		internal override float Advance(float dt)
		{
			while (current < parts.Count)
			{
				dt = parts[current].Advance(dt);
				if (!parts[current].isComplete)
				{
					return 0f;
				}
				current++;
			}
			isComplete = true;
			return dt;
		}

		internal override bool TargetDestroyed()
		{
			return current < parts.Count && parts[current].TargetDestroyed();
		}
	}
}
