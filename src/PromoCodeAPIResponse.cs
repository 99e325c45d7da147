/// <summary>
/// Holds the integer status and message text that an API response returns, on top of APIResponse.
/// </summary>
class PromoCodeAPIResponse : APIResponse
{
    #region Public Variables

    public int status;
    public string message;

    #endregion
}
