/// <summary>
/// Response to linking a Facebook account, adding the player's name and avatar to the base
/// response.
/// </summary>
public class LinkFacebookAPIResponse : APIResponse
{
	public string playerName;
	public string playerAvatar;
}
