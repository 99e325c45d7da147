// Stand-in for DOTween's hidden "[DOTween]" game object that moves the playing tweens on each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent instance;

		private readonly List<Tween> playing = new List<Tween>();

		internal static void Play(Tween t)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			instance.playing.Add(t);
		}

		internal static void Remove(Tween t)
		{
			if (instance != null)
			{
				instance.playing.Remove(t);
			}
		}

		/// <summary>
		/// Only Update with scaled time here; DOTween also offers late, fixed and
		/// timescale-independent updates.
		/// </summary>
		void Update()
		{
			foreach (Tween t in playing.ToArray())
			{
				if (t.TargetDestroyed())
				{
					playing.Remove(t);
					continue;
				}
				t.Advance(Time.deltaTime);
				if (t.isComplete)
				{
					playing.Remove(t);
				}
			}
		}
	}
}
