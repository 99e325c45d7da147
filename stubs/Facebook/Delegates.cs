// Stand-in for the Facebook SDK's delegates (Facebook.Unity; the SDK can't be had here).

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);
}
