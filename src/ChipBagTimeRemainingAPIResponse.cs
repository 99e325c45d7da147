/// <summary>
/// Class chip bag time remaining API response.
/// </summary>
class ChipBagTimeRemainingAPIResponse : APIResponse
{
    #region Public Variables

    public int status;
    public string message;
    public int remainSecond;
    public int maxRemainSecond;
    public int isOk;

    #endregion

}
