// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken (the SDK can't be had here).

namespace Facebook.Unity
{
	public class AccessToken
	{
		private readonly string userId;

		internal AccessToken(string userId)
		{
			this.userId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId
		{
			get { return userId; }
		}
	}
}
