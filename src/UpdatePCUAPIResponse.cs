/// <summary>
/// Response type adding only a numeric status and a message string.
/// </summary>
internal class UpdatePCUAPIResponse : APIResponse
	{
	public int status;
	public string message;
	}
