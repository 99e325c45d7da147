/// <summary>
/// Class check ban API response.
/// </summary>
class CheckBanAPIResponse : APIResponse
{
    #region Public Variables

    public int status;
    public string message;
    public string time;
    public long duration;
    public int statusMail;
    public int statusAchievement;
    public int statusTutorial;
    public int chipBagTimeRemaining;

    #endregion
}
