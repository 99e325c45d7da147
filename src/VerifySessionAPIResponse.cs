/// <summary>
/// Response data for a session check: a status, a message and the player's numeric id.
/// </summary>
class VerifySessionAPIResponse : APIResponse
{
    public int status;
    public string message;
    public int playerId;
}
