// Stand-in for DOTween's DG.Tweening.Tween (the plug-in can't be had here).

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal bool isComplete;

		// Moves the tween on by dt seconds; returns the part of dt left over once it is complete.
		internal abstract float Advance(float dt);

		// True when the tween's target is gone (the tween is then dropped, as DOTween's safe mode does).
		internal abstract bool TargetDestroyed();
	}
}
