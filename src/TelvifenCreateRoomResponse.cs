/// <summary>
/// Create-room API reply: the new private table's data, plus game and bot status codes.
/// </summary>
internal class TelvifenCreateRoomResponse : APIResponse
{
	public PrivateGameTableData privateGameTableData;
	public int gameStatus;
	public int botStatus;
}
