// Stand-in for Stan's Assets' Android Native GooglePlayManager (Google sign-in can't be had here: the account is handed in by the host or a test).
using SA.Common.Pattern;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	// What the device's sign-in dialog would give.
	public class Account
	{
		public readonly string id;
		public readonly string name;
		public readonly string email;
		public readonly string pictureUrl;

		public Account(string id, string name, string email, string pictureUrl)
		{
			this.id = id;
			this.name = name;
			this.email = email;
			this.pictureUrl = pictureUrl;
		}
	}

	// Stand-in only: the account the next sign-in answers with; null = the user cancels.
	public static Account SignInAccount;

	private string _currentAccount;
	private GooglePlayerTemplate _player;

	public string currentAccount
	{
		get { return _currentAccount; }
	}

	public GooglePlayerTemplate player
	{
		get { return _player; }
	}

	internal void SetSignedIn(Account account)
	{
		_currentAccount = account.email;
		_player = new GooglePlayerTemplate(account.id, account.name, account.pictureUrl);
	}
}
