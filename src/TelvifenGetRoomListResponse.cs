/*
 * Room-list API reply wrapping the private game tables.
 */
using System.Collections.Generic;



internal class TelvifenGetRoomListResponse : APIResponse
{
	/// <summary>
	/// Starts as an empty list rather than null.
	/// </summary>
	public List<PrivateGameTableData> listPrivateTable = new List<PrivateGameTableData>();
}
