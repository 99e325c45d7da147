using System.Collections.Generic;

/// <summary>
/// Class lobby reward API response.
/// </summary>
class LobbyRewardAPIResponse : APIResponse
{
    #region Public Variables

    public int isRating;
    public RewardDailyLoginData rewardDailyLoginData = new RewardDailyLoginData();
    public List<CurrencyData> listChip = new List<CurrencyData>();

    #endregion
}
