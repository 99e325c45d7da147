/*
 * Runs a login form: when both input fields are filled, their text and stored player data are
 * serialized to JSON, Base64-encoded and posted as one form field. The server reply is parsed into
 * a status and message, and the callback shows the message in a popup. Control flows from
 * BtnLoginMG to SendDataMG, then through the request coroutine to the parser and the callback.
 */
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLoginMG : MonoBehaviour
{
    public InputField userMG;
    public InputField passMG;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Both branches of BtnLoginMG call this, so the fields are blank after every press.
    /// </summary>
    void ClearText()
    {
        userMG.text = string.Empty;
        passMG.text = string.Empty;
    }
    public void BtnLoginMG()
    {
        if (!string.IsNullOrEmpty(userMG.text) && !string.IsNullOrEmpty(passMG.text))
        {
            Debug.Log(string.Format("usernnya adalah {0}", userMG.text));
            SendDataMG();
            // Clearing after SendDataMG is safe because the dictionary there has already copied
            // the field text before this runs.
            ClearText();
        }
        
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
            ClearText();
        }
    }

    #region //Send Data Login
    void SendDataMG()
    {
        Dictionary<string, object> loginIDMG = new Dictionary<string, object>();

        loginIDMG.Add("characterName", StaticData.userName);
        loginIDMG.Add("username", userMG.text);
        loginIDMG.Add("password", passMG.text);
        loginIDMG.Add("characterId", "1");
        loginIDMG.Add("accountId", StaticData.playerId);
        loginIDMG.Add("serverId", "1");
        loginIDMG.Add("key", "YOUR_API_KEY");

        // The body is JSON first, then Base64, which gives one string for the "data" field.
        string jsonText = Json.Serialize(loginIDMG);
        string encodeText = SecurityEncryptionUtility.Base64Encode(jsonText);

        APIRequest request = new APIRequest();
        request.fixUrl = "https://api.gameportal.example/api/game/bindGame";

        request.formData.AddField("data", encodeText);
        // Parser and callback are set before the coroutine starts, so the request carries both
        // when it is sent.
        request.callback = SendDataMGCallback;
        request.parser = SendDataMGParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    void SendDataMGCallback(APIResponse response)
    {
        if (response.isError)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", response.errorMessage, "btn_ok");
        }

        else
        {
            // The cast relies on the parser returning SendDataMGAPIResponse, and only isError
            // decides the branch, so the parsed status is not checked here.
            SendDataMGAPIResponse castedResponse = (SendDataMGAPIResponse)response;
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", castedResponse.message, "btn_ok");
            LobbySystem.instance.CloseAllSecondLayerPopupCondition();
        }
    }

    APIResponse SendDataMGParser(string jsonText)
    {
        Debug.Log("QR Promo Json: " + jsonText);

        SendDataMGAPIResponse mgResponse = new SendDataMGAPIResponse();

        var jsonData = Json.Deserialize(jsonText) as Dictionary<string, object>;

        mgResponse.status = APIUtility.GetInt(jsonData, "status");
        mgResponse.message = APIUtility.GetString(jsonData, "message");

        return mgResponse;
    }
    #endregion
}
