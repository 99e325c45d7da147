/// <summary>
/// Class update review API response.
/// </summary>
class UpdateReviewAPIResponse : APIResponse
{
    #region Public Variables

    public string message;
    public int isRating;

    #endregion
}
