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

        string jsonText = Json.Serialize(loginIDMG);
        string encodeText = SecurityEncryptionUtility.Base64Encode(jsonText);

        APIRequest APIRelogin = new APIRequest();
        APIRelogin.fixUrl = "https://api.gameportal.example/api/game/bindGame";

        APIRelogin.formData.AddField("data", encodeText);
        APIRelogin.callback = SendDataMGCallback;
        APIRelogin.parser = SendDataMGParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(APIRelogin));
    }

    void SendDataMGCallback(APIResponse response)
    {
        if (response.isError)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", response.errorMessage, "btn_ok");
        }

        else
        {
            SendDataMGAPIResponse APIResponse = (SendDataMGAPIResponse)response;
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", APIResponse.message, "btn_ok");
            LobbySystem.instance.CloseAllSecondLayerPopupCondition();
        }
    }

    APIResponse SendDataMGParser(string jsonText)
    {
        Debug.Log("QR Promo Json: " + jsonText);

        SendDataMGAPIResponse qrPromoAPIResponse = new SendDataMGAPIResponse();

        var jsonData = Json.Deserialize(jsonText) as Dictionary<string, object>;

        qrPromoAPIResponse.status = APIUtility.GetInt(jsonData, "status");
        qrPromoAPIResponse.message = APIUtility.GetString(jsonData, "message");

        return qrPromoAPIResponse;
    }
    #endregion
}
