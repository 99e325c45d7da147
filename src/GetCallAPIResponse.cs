// ------ Get Room Current Bet ------ //
internal class GetCallAPIResponse : APIResponse
{
    public int status;
    public string message;
    /// <summary>
    /// The amount fields below use long, so values beyond int range fit.
    /// </summary>
    public long callValue;
    public long raiseValue;
    public long playerChip;
}
