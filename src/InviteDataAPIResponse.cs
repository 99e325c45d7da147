using System.Collections.Generic;

/// <summary>
/// Class invite data API response.
/// </summary>
class InviteDataAPIResponse : APIResponse
{
    #region public variable

    /// <summary>
    /// The friends.
    /// </summary>
    public List<object> friends = new List<object>();

    #endregion
}
