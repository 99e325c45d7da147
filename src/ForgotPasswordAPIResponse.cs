/// <summary>
/// Plain data holder with an integer status and a message, nothing more.
/// </summary>
class ForgotPasswordAPIResponse : APIResponse
{
	public int status;
	public string message;

}
