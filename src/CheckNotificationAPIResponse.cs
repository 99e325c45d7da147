/// <summary>
/// Class check notification API response.
/// </summary>
class CheckNotificationAPIResponse : APIResponse
{
    #region Public Variables

    public int statusMail;
    public int statusAchievement;
    public int statusTutorial;
    #endregion

}
