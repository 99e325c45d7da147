// Stand-in for DOTween's DG.Tweening.DOTween (the plug-in can't be had here).

namespace DG.Tweening
{
	public static class DOTween
	{
		// Nothing to set up: the stand-in's runner is made when the first tween plays.
		public static void Init()
		{
		}

		public static Sequence Sequence()
		{
			Sequence sequence = new Sequence();
			DOTweenComponent.Play(sequence);
			return sequence;
		}
	}
}
