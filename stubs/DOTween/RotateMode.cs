// Stand-in for DOTween's DG.Tweening.RotateMode (the plug-in can't be had here).

namespace DG.Tweening
{
	public enum RotateMode
	{
		Fast
	}
}
