// Stand-in for Stan's Assets' Ultimate Mobile billing client (UM_InAppPurchaseManager.Client; the store can't be had here).

public class UM_InAppClient
{
	private bool _isConnected;

	public bool IsConnected
	{
		get { return _isConnected; }
	}

	// The stand-in store is always reachable: connecting succeeds at once.
	public void Connect()
	{
		_isConnected = true;
	}
}
