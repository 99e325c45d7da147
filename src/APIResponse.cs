/*
 * Carries a call's status code, error flags and error text; the connection counts as up until
 * cleared.
 */
using UnityEngine;

public class APIResponse
{
	public int callStatus;
	public bool isConnect = true;
	public bool isError;
	public bool isTimeOut;
	public string errorMessage;		
}
