/// <summary>
/// Class check review API response.
/// </summary>
class CheckReviewAPIResponse : APIResponse
{
    #region Public Variables

    public int isRating;

    #endregion

}
