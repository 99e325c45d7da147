/*
 * Sends form posts to the game backend or to two external endpoints as Unity coroutines, stops
 * waiting after a timeout, and turns the reply into an APIResponse for the caller's callback; it
 * also loads images through a local file cache and polls a ping target. SendRequestToServer copies
 * the request into instance fields and runs ExecuteAPI frame by frame. It then picks one of three
 * status checks by the request's fixed URL before the optional parser runs. Because url, form,
 * jsonMessage, isSuccess and the timeout live in fields, one instance should run only one request
 * at a time.
 */
using  UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CasinoMiniJSON;
using System;
using UnityEngine.UI;

public class CoreAPI
{
	/// <summary>
	/// Receives the finished response whether the call succeeded, failed or timed out.
	/// </summary>
	public delegate void APICallback(APIResponse response);
	/// <summary>
	/// SendRequestToServer replaces its own response with this parser's result, so status fields
	/// set by the checks are not carried over unless the parser sets them.
	/// </summary>
	public delegate APIResponse APIResponseParser(string jsonText);

	/// <summary>
	/// Set by the constructor, so it refers to the most recently created instance.
	/// </summary>
	public static CoreAPI instance;

	private string url;
	private string jsonMessage;
	/// <summary>
	/// Backend "status" values that CheckStatus compares against; FAILED is also the status given
	/// to empty replies.
	/// </summary>
	private enum APICallbackStatus
	{
		FAILED	= 0,
		SUCCESS	= 1,
	};

	/// <summary>
	/// Seconds since the current request started, compared with requestTimeOut on each frame.
	/// </summary>
	private double deltaTime;
	private bool isSuccess;
	/// <summary>
	/// Set when the request supplies a full URL, so ExecuteAPI skips backend URL building for that
	/// one call.
	/// </summary>
	private bool isFixUrl;
	
	private string pingDestination;

    private WWWForm form;
	/// <summary>
	/// Overwritten from each request and restored to defaultTimeOut after the callback.
	/// </summary>
	private int requestTimeOut = 30; // seconds
	private int defaultTimeOut = 30; // seconds

	public CoreAPI()
	{
		instance = this;
	}

	/// <summary>
	/// Posts form to url and waits one frame at a time until the download finishes or
	/// requestTimeOut seconds pass. A timeout leaves www not done, so the check below reports
	/// failure; on success the body is stored in jsonMessage for SendRequestToServer.
	/// </summary>
	IEnumerator ExecuteAPI()
    {
        // Setting up environment URL
        if (!isFixUrl)
        {
            // Only a relative API name is expanded; clearing the flag afterwards keeps the next
            // request from inheriting it.
            url = NetworkUtility.ConstructBackendURL(url);
        }
        isFixUrl = false;

        // Adds credentials to the request's own WWWForm object, so the caller's formData is
        // changed.
        SetBasicForm(form);

        // Do request
        WWW www = new WWW(url, form);

        // Get start time for timeout process
        var startTime = DateTime.Now;

        while (!www.isDone)
        {
            // DateTime.Now is wall-clock time, so the timeout does not depend on Unity's time
            // scale.
            deltaTime = (DateTime.Now - startTime).TotalSeconds;

            // Check timeout
            if (deltaTime >= requestTimeOut) break;
            yield return null;
        }

        // Extract
        if ( string.IsNullOrEmpty(www.error) && www.isDone == true) 
		{
			jsonMessage	= www.text;
			isSuccess = true;
        }
        else
        {
			isSuccess = false;
        }
    }

    /// <summary>
    /// Adds platform id, key and session id to the form. With encryption on, each value is
    /// encrypted separately and sent with its own IV field; list indexes 0, 1 and 2 map to
    /// platformId, key and sessionId, so the Add calls must keep that order.
    /// </summary>
    private void SetBasicForm(WWWForm form)
    {
        if (NetworkConfig.IsUsingEncryption)
        {
            // New Security System
            List<SecurityEncryptionData> securityData = new List<SecurityEncryptionData>();

            int platformId = NetworkUtility.GetPlatformId();
            securityData.Add(SecurityEncryptionUtility.Encrypt(platformId.ToString()));
            securityData.Add(SecurityEncryptionUtility.Encrypt(StaticData.key));
            securityData.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));

            form.AddField("platformId", securityData[0].encrypted);
            form.AddField("key", securityData[1].encrypted);
            form.AddField("sessionId", securityData[2].encrypted);

            form.AddField("ivPlatformId", securityData[0].iv);
            form.AddField("ivKey", securityData[1].iv);
            form.AddField("ivSessionId", securityData[2].iv);

            securityData.Clear();
        }
        else
        {
            Debug.Log ("EXECUTE ST 2");
            // Old system
            form.AddField("platformId", NetworkUtility.GetPlatformId());
            form.AddField("key", StaticData.key);

            // The session id is left out only in the "Shop Big" scene while running on Staging;
            // every other scene or environment sends it.
            if (SceneUtility.currentScene != "Shop Big" || NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
            {
                form.AddField("sessionId", StaticData.apiSession);
            }
        }
        
    }

    /// <summary>
    /// isConnect false marks a transport failure or timeout, which lets callers tell it apart from
    /// a server-reported error, where the checks set isConnect true.
    /// </summary>
    private void SetErrorInfo(APIResponse response)
    {
        response.callStatus     = 400;
        response.isConnect      = false;
        response.isError        = true;
        response.isTimeOut      = true;
        response.errorMessage   = "Can't connect to server!!";
    }
	
	/// <summary>
	/// Run this as a coroutine. A non-empty fixUrl replaces apiName and bypasses backend URL
	/// building. Every outcome, failure included, reaches request.callback when one is set.
	/// </summary>
	public IEnumerator SendRequestToServer(APIRequest request)
	{
		form = request.formData;
		url = request.apiName;
		if(!string.IsNullOrEmpty(request.fixUrl)){
			url = request.fixUrl;
			isFixUrl = true;
		}
		requestTimeOut = request.timeout;
		
		IEnumerator execute = ExecuteAPI();
		// Driving the inner enumerator by hand passes each of its frame yields to Unity, so this
		// coroutine waits in step with the request.
		while (execute.MoveNext())
		{
			yield return execute.Current;
		}

		APIResponse response = new APIResponse();      

        if (!isSuccess){
			SetErrorInfo(response);

            // On failure, the popup state is turned off in every scene except Loading, Login and
            // Lobby.
            if (SceneUtility.currentScene != "Loading" && SceneUtility.currentScene != "Login" && SceneUtility.currentScene != "Lobby")
            {
                StaticData.popupState = EnumData.PopupState.off;
            }
		}
        else
        {
            // Checking from outside server
            if (!string.IsNullOrEmpty (request.fixUrl)) 
            {
                if (request.fixUrl == "http://qr-login.example/html/qrlogin.php")
                {
                    CheckStatusExternal (response, jsonMessage);
                }
                else if (request.fixUrl == "http://voucher-service.example/api/game/verifyCode")
                {
                    CheckMGMStatus (response, jsonMessage);
                }
            } 
            else 
            {
                //Checking from casino server
                CheckStatus (response, jsonMessage);
            }

            // The parser runs only when no error was found, and its return value replaces the
            // response.
            if(!response.isError){
                if (request.parser != null)
                    response = request.parser(jsonMessage);
            }
        }

		requestTimeOut = defaultTimeOut;
		if(request.callback != null)
			request.callback(response);

	}

    /// <summary>
    /// A "status" of 0 is a failure carrying the server's "message", or "Unknown Error" when that
    /// is empty; any other value counts as success. Status 9 still leaves isError false but also
    /// logs out and shows the message in a single-button popup. An empty body counts as a failed
    /// call that did connect.
    /// </summary>
    private void CheckStatus(APIResponse response, string json)
    {
        if (!string.IsNullOrEmpty (json)) {

			Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;

			int callbackStatus		= APIUtility.GetInt(dict, "status");
			if(callbackStatus == (int)APICallbackStatus.FAILED)
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = true;
				response.errorMessage   = APIUtility.GetString(dict, "message");
                if (string.IsNullOrEmpty(response.errorMessage)) response.errorMessage = "Unknown Error";
			}
			else
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = false;
				response.errorMessage   = string.Empty;
			}
			
			// HANDLE NON 200 message error
			// especially Maintenance. Status
			if( callbackStatus == 9 ) // CODE BACKEND MAINTENANCE !!!
			{    
                // Read again here because the success branch above cleared errorMessage.
                response.errorMessage = APIUtility.GetString(dict, "message");
                
					GlobalSystem.instance.Logout();
					GlobalSystem.instance.SetPopupSingleBtn(string.Empty, response.errorMessage, null);
			}
		}
		else
		{
			response.callStatus     = (int) APICallbackStatus.FAILED;
			response.isConnect      = true;
			response.isError        = true;
			response.errorMessage   = "Server Error : Empty json given";
		}
    }

    /// <summary>
    /// Same shape as CheckStatus, but success needs a "code" of exactly 100, and the error text
    /// comes from the "status" field.
    /// </summary>
    private void CheckStatusExternal(APIResponse response, string json)
    {
        if (!string.IsNullOrEmpty (json)) {
            
            Dictionary<string, object> dict			= Json.Deserialize(json) as Dictionary<string, object>;

			int callbackStatus		= APIUtility.GetInt(dict, "code");
			if(callbackStatus != 100)
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = true;
				response.errorMessage   = APIUtility.GetString(dict, "status");
                if (string.IsNullOrEmpty(response.errorMessage)) response.errorMessage = "Unknown Error";
			}
			else
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = false;
				response.errorMessage   = string.Empty;
			}

		}
		else
		{
			response.callStatus     = (int) APICallbackStatus.FAILED;
			response.isConnect      = true;
			response.isError        = true;
			response.errorMessage   = "Server Error : Empty json given";
		}
    }

    /// <summary>
    /// Success needs a "status" of exactly 1; any other value is an error that carries the
    /// "message" text.
    /// </summary>
    private void CheckMGMStatus(APIResponse response, string json)
    {
		if (!string.IsNullOrEmpty (json)) {


            
            Dictionary<string, object> dict			= Json.Deserialize(json) as Dictionary<string, object>;

			int callbackStatus		= APIUtility.GetInt(dict, "status");
			if(callbackStatus != 1)
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = true;
				response.errorMessage   = APIUtility.GetString(dict, "message");
                if (string.IsNullOrEmpty(response.errorMessage)) response.errorMessage = "Unknown Error";
			}
			else
			{
				response.callStatus     = callbackStatus;
				response.isConnect      = true;
				response.isError        = false;
				response.errorMessage   = string.Empty;
			}
			
		}
		else
		{
			response.callStatus     = (int) APICallbackStatus.FAILED;
			response.isConnect      = true;
			response.isError        = true;
			response.errorMessage   = "Server Error : Empty json given";
		}
    }
	
	/// <summary>
	/// Uses the last URL path segment as the cache file name; when a stored copy exists it is read
	/// through a file URL instead. On success the sprite goes to act and targetImage, and a fresh
	/// download is saved locally. act receives null when the download reports an error, and an
	/// empty url does nothing.
	/// </summary>
	public IEnumerator LoadImage(string url, Action<Sprite> act = null, Image targetImage = null)
	{
		if(!string.IsNullOrEmpty(url))
		{
			string[] urlPart = url.Split('/');
			string imageName = urlPart[urlPart.Length -1];
			string localFilePath = ImageUtility.GetStoredImagePath(imageName);
			
			bool isLocalized = false;
			
			if(!string.IsNullOrEmpty(localFilePath))
			{
				isLocalized = true;
				url = "file:///" + localFilePath;
			}
			
			var www = new WWW(url);
			
			yield return www;
	

			// Holds the image's current sprite so the catch block can put it back if building the
			// new sprite throws.
			Sprite defaultSprite = new Sprite();
			if(targetImage != null)
				defaultSprite = targetImage.sprite;
			try
			{
				Sprite sp = null;
				if( string.IsNullOrEmpty(www.error) )
				{
					// The rect covers the whole texture, and the pivot sits at its centre.
					sp = Sprite.Create( www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f) );
				}
				
				if(act!=null)
					act(sp);
				
				if(targetImage != null && sp != null)
					targetImage.sprite = sp;	

				// Save the local
				if(!isLocalized && sp != null)
				{
					ImageUtility.SaveImageToLocal(imageName, www.bytes);
				}
			}
			catch(Exception e)
			{
				GlobalUtility.DebugLog("Fail, cannot load image. ~ " + url + " ~ " + e.Message);
				if(targetImage != null)
					targetImage.sprite = defaultSprite;
			}	
		}
	}

    // Getting destination address of ping checker
    public void SetPingAddress()
    {
        // PingConnection reads this field, so call this before starting it.
        pingDestination = NetworkConfig.pingDestination;
    }

    /// <summary>
    /// Loops until its coroutine is stopped: it pings, waits up to 6 seconds in 0.1-second steps,
    /// passes Ping.time to Callback, then pauses 4 seconds. Unity reports -1 for a ping that has
    /// not finished, so a timeout reaches Callback as -1.
    /// </summary>
    public IEnumerator PingConnection(Action<int> Callback)
	{
		while(true)
		{
			Ping pingGoogle = new Ping(pingDestination);
            
            float startTime = Time.time; //Get the time when starting the loop

			// loop until ping complete or timeout = 6 seconds
			while (!pingGoogle.isDone && Time.time < startTime + 6)
			{
				yield return new WaitForSeconds(0.1f); // wait a bit
			}
			
			if( pingGoogle.isDone )
			{
				Callback(pingGoogle.time);
			}
			else if( !pingGoogle.isDone && pingGoogle.time == -1 ) // time out
			{
				Callback(pingGoogle.time);
				
			}
			else
			{
				Callback(pingGoogle.time);
			}
			yield return new WaitForSeconds (4);
		}
	}
}
