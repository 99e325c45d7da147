using System.Collections.Generic;

/// <summary>
/// Class claim chip bag API response.
/// </summary>
class ClaimChipBagAPIResponse : APIResponse
{
    #region Public Variables

    public int status;
    public int maxRemainSecond;
    public List<CurrencyData> listChip = new List<CurrencyData>();

    #endregion
}
