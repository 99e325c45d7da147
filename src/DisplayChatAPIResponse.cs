using System.Collections.Generic;

/// <summary>
/// Class display chat API response.
/// </summary>
class DisplayChatAPIResponse : APIResponse
{
    #region Public Variables

    public int chatCounter;
    public List<ChatData> listChat = new List<ChatData>();

    #endregion
}
