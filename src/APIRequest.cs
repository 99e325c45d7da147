/*
 * Bundles one API call's name, URL, form fields, callback, parser and a default timeout of 30.
 */
using UnityEngine;
using CasinoMiniJSON;

public class APIRequest
{
	public string apiName = string.Empty;
	public string fixUrl;
    public WWWForm formData = new WWWForm();
    public CoreAPI.APICallback callback;
    public CoreAPI.APIResponseParser parser;
	public int timeout = 30;
		
}
