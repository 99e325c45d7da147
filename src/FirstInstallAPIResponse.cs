/// <summary>
/// Response data for a first-install call: just a numeric status and a message.
/// </summary>
class FirstInstallAPIResponse : APIResponse
{
    public int status;
    public string message;
    
}
