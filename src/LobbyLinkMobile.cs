/*
 * Links a phone number in two steps. SubmitPhoneNumber checks the number field and calls
 * LinkMobile, which posts the number. SubmitCodeVerify checks the code field and calls
 * LinkMobileVerify, which posts the number again together with the code. An empty field shows a
 * translated popup instead of sending. When encryption is on, each value is sent as ciphertext
 * plus its IV, and both requests share LinkMobileResponseParser.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLinkMobile : MonoBehaviour {

    public InputField mobileNumber;
    public InputField codeVerify;

    [Header("Multi Langugage Link Mobile")]
    public Text titleHeader;
    public Text inputCodesHeader;
    public Text btnOkText;


	[Header("Multi Langugage Link Mobile Verify")]
    public Text titleHeaderVerify;
    public Text inputCodesHeaderVerify;
    public Text Redeem_pasteVerify;
    public Text btnOkTextVerify;

    [Header("Header Link Mobile ")]
    public Image header;
    public Sprite[] headerSprite;

	[Header("Header Link Mobile Verify")]
    public Image headerVerify;
    public Sprite[] headerSpriteVerify;

    void Start ()
    {
        TranslateText ();
    }

    /// <summary>
    /// Only a non-empty field reaches the server. Whitespace counts as content here.
    /// </summary>
    public void SubmitPhoneNumber ()
    {
        if (!string.IsNullOrEmpty(mobileNumber.text))
        {
            LinkMobile ();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("",
                "login_fill_phone_number", "btn_ok", null
                );
        }
    }

    /// <summary>
    /// The clipboard text replaces the code only when it is non-empty, so an empty clipboard leaves
    /// the typed code as it was.
    /// </summary>
    public void PasteCodeVerify()
    {
        GlobalSystem.instance.playSoundTap();
        if (!string.IsNullOrEmpty(UniPasteBoard.GetClipBoardString()))
        {
            codeVerify.text = UniPasteBoard.GetClipBoardString();
        }
    }



    public void SubmitCodeVerify(){
        if(!string.IsNullOrEmpty(codeVerify.text))
        {
            LinkMobileVerify();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("",
                "connect_fill_all_fields", "btn_ok", null
                );
        }
    }

    /// <summary>
    /// The encrypted list holds one entry: the number at index 0.
    /// </summary>
    public void LinkMobile()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenLinkMobile.php";

        List<SecurityEncryptionData> securityEncryptionDatas = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(mobileNumber.text));
            request.formData.AddField("mobileNo", securityEncryptionDatas[0].encrypted);
            request.formData.AddField("ivMobileNo", securityEncryptionDatas[0].iv);
        }
        else
        {
            request.formData.AddField("mobileNo", mobileNumber.text);
        }
        request.callback = (response) =>
        {
            LinkMobileCallback(response);
        };

        request.parser = (jsonText) =>
        {
            return LinkMobileResponseParser(jsonText);
        };
        securityEncryptionDatas.Clear();
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Reads mobileNumber again, so the field must still hold the number from the first step. In
    /// the encrypted list the number sits at index 0 and the code at index 1.
    /// </summary>
    public void LinkMobileVerify()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenLinkMobileVerify.php";

        List<SecurityEncryptionData> securityEncryptionDatas = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(mobileNumber.text));
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(codeVerify.text));
            request.formData.AddField("mobileNo", securityEncryptionDatas[0].encrypted);
            request.formData.AddField("ivMobileNo", securityEncryptionDatas[0].iv);
            request.formData.AddField("codeVerify", securityEncryptionDatas[1].encrypted);
            request.formData.AddField("ivCodeVerify", securityEncryptionDatas[1].iv);
        }
        else
        {
            request.formData.AddField("mobileNo", mobileNumber.text);
            request.formData.AddField("codeVerify", codeVerify.text);
        }
        request.callback = (response) =>
        {
            LinkMobileVerifyCallback(response);
        };

        request.parser = (jsonText) =>
        {
            return LinkMobileResponseParser(jsonText);
        };
        securityEncryptionDatas.Clear();
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }


    /// <summary>
    /// On error, the server's message is shown in a single-button popup as well as logged.
    /// </summary>
    private void LinkMobileCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, response.errorMessage, null);
        }
        else
        {
            FirstInstallAPIResponse _response = (FirstInstallAPIResponse)response;


            if (LobbySystem.instance != null)
            {
            }
        }
    }

    /// <summary>
    /// On error it shows the server's message; on success it shows a fixed "Verify success" popup.
    /// </summary>
    private void LinkMobileVerifyCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, response.errorMessage, null);
        }
        else
        {
            FirstInstallAPIResponse _response = (FirstInstallAPIResponse)response;

            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, "Verify success", null);
        }
    }

    /// <summary>
    /// Both requests use this parser, so both callbacks cast to FirstInstallAPIResponse. It reads
    /// only the top-level status and message.
    /// </summary>
    private APIResponse LinkMobileResponseParser(string jsonText)
    {
        Debug.Log("Link Mobile: " + jsonText);
        FirstInstallAPIResponse response = new FirstInstallAPIResponse();

		var rootData = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.status = APIUtility.GetInt(rootData, "status");
        response.message = APIUtility.GetString(rootData, "message");

        return response;
    }

    #region Translate Text

    /// <summary>
    /// Swaps both header sprites and fills the code-input label, the paste label and the OK button
    /// from translation keys.
    /// </summary>
    void TranslateText ()
    {
        LanguageManager.instance.AssetMultilanguageChanger (header,headerSprite,false);
        LanguageManager.instance.AssetMultilanguageChanger (headerVerify,headerSpriteVerify,false);

        LanguageManager.instance.SafeTranslateText (inputCodesHeader,"setting_redeem_input");
        LanguageManager.instance.SafeTranslateText (Redeem_pasteVerify,"popup_redeem_paste");

        LanguageManager.instance.SafeTranslateText (btnOkText,"btn_ok");

    }



    #endregion
}

class SendDataMGAPIResponse : APIResponse
{
    public int status;
    public string message;
}
