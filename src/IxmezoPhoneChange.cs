/*
 * Drives a change-password popup that checks the phone number and the old, new and confirmed
 * passwords locally, then posts them to the server and reports the outcome. Btn_ChangePass builds
 * an APIRequest with this class's parser and callback and runs it as a coroutine on this
 * component. The parser turns the JSON reply into a status and a message, which the callback then
 * reads. On status 1 the popup object is passed to the caller's change-password action; otherwise
 * the message is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CasinoMiniJSON;


public class IxmezoPhoneChange : MonoBehaviour
{
    public InputField inputPhoneNum;
    public InputField passwordOld;
    public InputField passwordNew;
    public InputField passwordNewConfirm;

    //Translate List
    public Text loginChngPwdTitle;
    public Text loginPlaceholderPhoneNumber;
    public Text loginPlaceholderPwdNew;
    public Text loginPlaceholderPwdOld;
    public Text loginChngPwdConfirm;
    public Text loginBrnChange;

    private System.Action closePopup;
    private System.Action<GameObject> validateChangePassword;

    public void Init(System.Action actClose, System.Action<GameObject> actChangePassword)
    {
        closePopup = actClose;
        validateChangePassword = actChangePassword;

        LanguageManager.instance.SafeTranslateText(loginChngPwdTitle, "login_chng_pwd_title");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPhoneNumber, "login_placeholder_phone_number");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwdNew, "login_placeholder_pwd_new");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwdOld, "login_placeholder_pwd_old");
        LanguageManager.instance.SafeTranslateText(loginChngPwdConfirm, "login_chng_pwd_confirm");
        LanguageManager.instance.SafeTranslateText(loginBrnChange, "login_btn_change");
    }

    public void Btn_Close()
    {
        closePopup();
        Destroy(gameObject);
    }

    public void Btn_ChangePass()
    {
        if (!string.IsNullOrEmpty(inputPhoneNum.text) && 
            !string.IsNullOrEmpty(passwordOld.text) &&
            !string.IsNullOrEmpty(passwordNew.text) &&
            !string.IsNullOrEmpty(passwordNewConfirm.text)
        )
        {
            // The checks run in order: all four fields non-empty, then every password at least 4
            // characters, then new equal to confirm. loginType is set to phone before the length
            // check, so it stays changed even when a later check fails.
            StaticData.loginType = EnumData.LoginType.phone;
            if (passwordOld.text.Length <= 3 || passwordNew.text.Length <= 3 || passwordNewConfirm.text.Length <= 3)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_btn_chng_pwd", "btn_ok");
            }
            else
            {
                if(passwordNew.text != passwordNewConfirm.text)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_new_pwd_fail", "btn_ok");
                }
                else
                {
                    // The loading rotation turned on here is turned off at the top of
                    // ChangePasswordCallback.
                    GlobalSystem.instance.ShowLoadingRotation(true);

                    APIRequest request = new APIRequest();

                    request.apiName = "telvifenChangePassword.php";

                    if (NetworkConfig.IsUsingEncryption)
                    {
                        // Values are encrypted in the order old, new, phone, so indices 0, 1 and 2
                        // map to userPass, userNewPass and mobileNo, and each value's iv is sent
                        // under the matching iv field.
                        List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
                        encryptedData.Add(SecurityEncryptionUtility.Encrypt(passwordOld.text));
                        encryptedData.Add(SecurityEncryptionUtility.Encrypt(passwordNew.text));
                        encryptedData.Add(SecurityEncryptionUtility.Encrypt(inputPhoneNum.text));

                        request.formData.AddField("userPass", encryptedData[0].encrypted);
                        request.formData.AddField("userNewPass", encryptedData[1].encrypted);
                        request.formData.AddField("mobileNo", encryptedData[2].encrypted);
                        request.formData.AddField("ivUserPass", encryptedData[0].iv);
                        request.formData.AddField("ivUserNewPass", encryptedData[1].iv);
                        request.formData.AddField("ivMobileNo", encryptedData[2].iv);

                        encryptedData.Clear();
                    }
                    else
                    {
                        request.formData.AddField("userPass", passwordOld.text);
                        request.formData.AddField("userNewPass", passwordNew.text);
                        // The confirm field is never sent; it is only compared locally above.
                        request.formData.AddField("mobileNo", inputPhoneNum.text);
                    }
                    

                    request.callback = new CoreAPI.APICallback(ChangePasswordCallback);
                    request.parser = new CoreAPI.APIResponseParser(ChangePasswordResponseParser);

                    // The coroutine belongs to this component, so destroying the popup while the
                    // request is waiting also stops the coroutine.
                    StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
                }
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
        }
    }

    public void ChangePasswordCallback(APIResponse response)
    {
        // This runs before the error check so the rotation is hidden on every path; on error only
        // the message is logged and the popup stays open.
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            return;
        }

        ChangePasswordAPIResponse changePwdResponse = (ChangePasswordAPIResponse)response;

        if(changePwdResponse.status == 1)
        {
            // This branch does not destroy the popup itself; the caller's action receives its
            // GameObject.
            validateChangePassword(gameObject);
            StaticData.popupState = EnumData.PopupState.on;
        }
        else
        {
            // The server's message is passed where other calls pass a translation key.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, changePwdResponse.message, "btn_ok");
        }
        

    }

    public APIResponse ChangePasswordResponseParser(string jsonText)
    {
        ChangePasswordAPIResponse changePwdResponse = new ChangePasswordAPIResponse();

        // The reply is read as a JSON object, and status and message come from its top-level keys.
        Dictionary<string, object> parsedData = Json.Deserialize(jsonText) as Dictionary<string, object>;

        changePwdResponse.status = APIUtility.GetInt(parsedData, "status");
        changePwdResponse.message = APIUtility.GetString(parsedData, "message");

        return changePwdResponse;
    }

}

/// <summary>
/// Carries the change-password reply: ChangePasswordCallback treats status 1 as success and shows
/// message for any other value.
/// </summary>
class ChangePasswordAPIResponse : APIResponse
{
    public int status;
    public string message;
}
