// Stand-in for the Facebook SDK's Facebook.Unity.HttpMethod (the SDK can't be had here).

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET
	}
}
