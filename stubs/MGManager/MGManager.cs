// Stand-in for the partner SDK's MGManager (the partner's service can't be had here): keeps the player data it is given.

public class MGManager
{
	private static MGManager instance;

	private string userName;
	private string characterId;
	private string accountId;
	private string serverId;
	private string key;

	public static MGManager Instance()
	{
		if (instance == null)
		{
			instance = new MGManager();
		}
		return instance;
	}

	public void SetPlayerData(string userName, string characterId, string accountId, string serverId, string key)
	{
		this.userName = userName;
		this.characterId = characterId;
		this.accountId = accountId;
		this.serverId = serverId;
		this.key = key;
	}
}
