// Stand-in for Stan's Assets' Ultimate Mobile UM_GameServiceManager (Google Play Games can't be had here).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected = delegate { };
	public static event Action OnPlayerDisconnected = delegate { };

	private bool _isConnected;
	private readonly Queue<bool> pendingAnswers = new Queue<bool>();

	public bool IsConnected
	{
		get { return _isConnected; }
	}

	// Signs in with GooglePlayManager.SignInAccount; on the next frame raises OnPlayerConnected,
	// or OnPlayerDisconnected when no account was handed in (the user cancelled).
	public void Connect()
	{
		pendingAnswers.Enqueue(true);
	}

	public void Disconnect()
	{
		_isConnected = false;
		pendingAnswers.Enqueue(false);
	}

	void Update()
	{
		int count = pendingAnswers.Count;
		for (int i = 0; i < count; i++)
		{
			bool connecting = pendingAnswers.Dequeue();
			GooglePlayManager.Account account = GooglePlayManager.SignInAccount;
			if (connecting && account != null)
			{
				GooglePlayManager.Instance.SetSignedIn(account);
				_isConnected = true;
				OnPlayerConnected();
			}
			else
			{
				_isConnected = false;
				OnPlayerDisconnected();
			}
		}
	}
}
