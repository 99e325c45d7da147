/// <summary>
/// Class check reconnect API response.
/// </summary>
class CheckReconnectAPIResponse : APIResponse
{
    #region Public Variables
    public int status;
    public string message;
    public int isExist;
    public int gameId;
    public string gameUrl;
    public int gamePort;
    public int type;
    public long buyIn;
    #endregion

}
