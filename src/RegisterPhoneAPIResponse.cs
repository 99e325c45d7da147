/// <summary>
/// Plain data holder with a status, a message and a session identifier.
/// </summary>
class RegisterPhoneAPIResponse : APIResponse
{
	public int status;
	public string message;
	public string sessionId;
}
