/*
 * Runs the login scene. On start it either checks a stored session with the server or turns the
 * default settings back on, and on a first install it also reports the device identifier. Buttons
 * start one of several login routes: phone number with SMS code or password, Facebook, Google, or
 * guest. Each route builds an APIRequest and gives it to CoreAPI with a parser, which turns the
 * JSON reply into a typed response, and a callback that acts on that response. Successful
 * callbacks copy the profile into StaticData, save the session id, register it on the socket and
 * change scene. Popup state is shared through StaticData.popupState, the overlay, tempPopup and
 * the Escape handling in Update.
 */
using UnityEngine;
using UnityEngine.UI;
//
using System.Collections;
using System.Collections.Generic;


using CasinoMiniJSON;
using Facebook.Unity;

using SA.Common.Pattern; // google service

using DG.Tweening;

public partial class LoginSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and set to null in OnDestroy, so it is null before Start has run and after
    /// this component is destroyed.
    /// </summary>
    public static LoginSystem instance = null;

    /// <summary>
    /// The phone popups are instantiated under this transform. After parenting they are reset to
    /// zero local position and rotation and unit scale, so they sit at this parent's origin.
    /// </summary>
    public Transform parentPopup;
    /// <summary>
    /// Dim background shared by every login popup. Each Create method turns it on and
    /// DefaultPopupCondition hides it.
    /// </summary>
    public GameObject overlay;
    /// <summary>
    /// The three prefabs are cloned each time their phone popup opens. The component on each clone
    /// receives its close and confirm callbacks from this class through Init.
    /// </summary>
    public GameObject prefabPopPhoneLogin;
    public GameObject prefabPopPhoneChangePass;
    public GameObject prefabPopPhoneForgetPass;
    /// <summary>
    /// These two are scene objects that are toggled, not instantiated. DefaultPopupCondition hides
    /// both, and popupVerification is shown after a successful SMS registration.
    /// </summary>
    public GameObject popupGuestWarning;
    public GameObject popupVerification;

    /// <summary>
    /// Number typed on the verification screen. It is sent by the SMS register, resend and code
    /// verify requests.
    /// </summary>
    public InputField phoneNumber;
    /// <summary>
    /// Code checked in PopVerifBtnOK. Fewer than four characters is refused before any request is
    /// built.
    /// </summary>
    public InputField verificationCode;

    /// <summary>
    /// Covers the resend button while the cooldown runs, and verifResendText shows the seconds
    /// left.
    /// </summary>
    public GameObject verifResendCover;
    public Text verifResendText;

    public Text guestPopWarningTitle;
    public Text guestPopWarningContent;

    public Text verifPopTextInfo;

    /// <summary>
    /// ValidatePhoneLogin reads mobileNoLogin and verifCodeLogin, and ValidatePhoneForgotPass reads
    /// mobileNoLogin. They must hold the entered values before those methods run.
    /// </summary>
    [HideInInspector] public string mobileNoLogin;
    [HideInInspector] public string verifCodeLogin;
    [HideInInspector] public string newPassword;

    /// <summary>
    /// The phone popup created most recently, or the change-password popup handed to
    /// ValidatePhoneChangePass. Update checks it against null to decide how Escape closes things,
    /// and DestroyPopupGameObj destroys it.
    /// </summary>
    GameObject tempPopup;

    /// <summary>
    /// Seconds left before the SMS can be resent. Only a value of 0 lets PopVerifBtnResend send
    /// again.
    /// </summary>
    int cooldown;
    /// <summary>
    /// Device identifier read in Start on a first install. FirstInstallCallback saves it on both
    /// success and error.
    /// </summary>
    string IMEI;

    /// <summary>
    /// True while the create-character warning is showing. Update then ignores Escape so the
    /// warning can't be dismissed, and GoToCreateCharacter clears the flag.
    /// </summary>
    bool isCreateCharWarning;

    GameObject popupRegister, popupLogin, popupLinkEmail;
    GameObject popupLoginPhone, popupPhoneForgotPass, popupPhoneChangePass;

    /// <summary>
    /// Counts how many of the two Facebook Graph replies have arrived. FBDataCheck sends the login
    /// when the second reply comes in, and an error in either reply sets the count back to 0.
    /// </summary>
    int dataFBCount;

    /// <summary>
    /// Shared by the Facebook and Google routes. Each route overwrites the fields it sends just
    /// before it builds its request.
    /// </summary>
    UserSocialProfileData userSocialData = new UserSocialProfileData();

    void Start()
    {
        instance = this;

        // Starts with both scene panels and the overlay hidden and popupState off, so the Escape
        // logic in Update begins from a known state.
        DefaultPopupCondition();

        GlobalSystem.instance.ShowLoadingRotation(true);

        // The session and install work below runs only in the scene named "Login". In any other
        // scene the spinner shown above is simply hidden again.
        if (Application.loadedLevelName == "Login")
        {
            GlobalSystem.instance.ShowLoadingRotation(false);

            SceneUtility.currentScene = Application.loadedLevelName;

            // A stored session id is checked with the server instead of asking the player to log
            // in again. CheckSessionCallback then fills the profile and decides where the player
            // goes.
            if (!string.IsNullOrEmpty(StaticData.apiSession))
            {
                GlobalSystem.instance.ShowLoadingRotation(true);

                APIRequest request = new APIRequest();
                request.apiName = "telvifenCheckSession.php";

                Debug.Log("Current Session: restoring saved session");

                request.callback = CheckSessionCallback;
                request.parser = CheckSessionResponseParser;

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
            }
            else
            {
                // With no session, all five setting toggles are saved as on, and only then does
                // LoadLocalSettingData run.
                ResetSettingsFirstTimer();

                GlobalSystem.instance.LoadLocalSettingData();
            }

            // This check doesn't depend on the session branch above, so on a first install with a
            // saved session both requests can be in flight at the same time.
            if (DataUtility.LoadFirstTimeInstall())
            {
                if (Application.isMobilePlatform)
                {
                    // Mobile builds send Unity's device identifier. Non-mobile players, including
                    // the editor, send a fixed label instead.
                    IMEI = SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    IMEI = "Test from Editor";
                }

                APIRequest request = new APIRequest();
                request.apiName = "telvifenFirstInstall.php";

                //encryption
                List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

                // With encryption on, each plain value is replaced by its encrypted text, and a
                // matching "iv" field carries the iv from the same Encrypt call. The list index of
                // each entry must line up with the field it fills.
                if (NetworkConfig.IsUsingEncryption)
                {
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(IMEI.ToString()));

                    request.formData.AddField("Imei", listEncrypt[0].encrypted);
                    request.formData.AddField("ivImei", listEncrypt[0].iv);
                }
                else
                {
                    request.formData.AddField("Imei", IMEI);
                }

                // FirstInstallResponseParser turns the reply into a FirstInstallAPIResponse, which
                // CoreAPI then passes to FirstInstallCallback.
                request.callback = FirstInstallCallback;
                request.parser = FirstInstallResponseParser;

                //destroy encrypted
                listEncrypt.Clear();

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
            }
        }
        else
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
    }

    /// <summary>
    /// Clears the static reference so LoginSystem.instance reads null once this component is gone.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        // Escape is ignored while the global loading spinner is up.
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            // Leaving here keeps the create-character warning on screen until its own button is
            // pressed.
            if (isCreateCharWarning)
            {
                return;
            }

            // With popupState on, Escape closes the global popups, and it also resets this scene's
            // panels unless the verification panel or a phone popup is open. With popupState off,
            // Escape hides an open verification panel, or resets and destroys the open phone
            // popup. If nothing is open it asks to confirm leaving the game.
            if (StaticData.popupState == EnumData.PopupState.on)
            {
                // When the verification panel or a phone popup is underneath, only the global
                // popups close, so the panel behind them stays visible.
                if (popupVerification.activeSelf || tempPopup != null)
                {
                    GlobalSystem.instance.CloseAllPopup();
                }
                else
                {
                    DefaultPopupCondition();
                    GlobalSystem.instance.CloseAllPopup();
                }
            }
            else if (StaticData.popupState == EnumData.PopupState.off && popupVerification.activeSelf)
            {
                // The verification panel is a scene object, so hiding it through
                // DefaultPopupCondition is enough and nothing is destroyed.
                DefaultPopupCondition();
            }
            else if (StaticData.popupState == EnumData.PopupState.off && tempPopup != null)
            {
                // Phone popups are instantiated clones, so besides resetting the overlay the clone
                // itself is destroyed.
                DefaultPopupCondition();
                Destroy(tempPopup);
            }
            else
            {
                // Marked on before the exit dialog opens, so a second Escape takes the first
                // branch and closes the dialog.
                StaticData.popupState = EnumData.PopupState.on;

                GlobalSystem.instance.SetPopupConfirmExitGame();
            }
        }
    }

    #region local utility

    /// <summary>
    /// Saves background music, sound effects, vibration, effects and notifications as enabled.
    /// </summary>
    void ResetSettingsFirstTimer()
    {
        GlobalUtility.SaveSettingBGM(true);
        GlobalUtility.SaveSettingSFX(true);
        GlobalUtility.SaveSettingVibration(true);
        GlobalUtility.SaveSettingEffect(true);
        GlobalUtility.SaveSettingNotification(true);
    }

    /// <summary>
    /// Hides the overlay and both scene panels and sets popupState off. Instantiated phone popups
    /// are not destroyed here; callers remove them separately through tempPopup.
    /// </summary>
    void DefaultPopupCondition()
    {
        overlay.SetActive(false);
        popupGuestWarning.SetActive(false);
        popupVerification.SetActive(false);

        StaticData.popupState = EnumData.PopupState.off;
    }
    #endregion

    #region local pop phone : Phone Number

    /// <summary>
    /// Each call makes a new clone. Its component receives the close, login, change-password and
    /// forgot-password callbacks, and tempPopup is switched to the new clone.
    /// </summary>
    void CreatePopupLoginPhone()
    {
        overlay.SetActive(true);

        popupLoginPhone = Instantiate(prefabPopPhoneLogin);
        popupLoginPhone.transform.SetParent(parentPopup);
        popupLoginPhone.transform.localPosition = Vector3.zero;
        popupLoginPhone.transform.localEulerAngles = Vector3.zero;
        popupLoginPhone.transform.localScale = Vector3.one;
        popupLoginPhone.GetComponent<IxmezoLoginPhone>().Init(ClosePopupPhone, ValidatePhoneLogin, OpenChangePassword, OpenForgotPassword);

        tempPopup = popupLoginPhone;
    }

    /// <summary>
    /// Reached from the login popup's change-password callback. tempPopup now points at this clone,
    /// while the login popup clone stays in the hierarchy.
    /// </summary>
    void CreatePopupChangePasswordPhone()
    {
        overlay.SetActive(true);

        popupPhoneChangePass = Instantiate(prefabPopPhoneChangePass);
        popupPhoneChangePass.transform.SetParent(parentPopup);
        popupPhoneChangePass.transform.localPosition = Vector3.zero;
        popupPhoneChangePass.transform.localEulerAngles = Vector3.zero;
        popupPhoneChangePass.transform.localScale = Vector3.one;
        popupPhoneChangePass.GetComponent<IxmezoPhoneChange>().Init(ClosePopupPhone, ValidatePhoneChangePass);

        tempPopup = popupPhoneChangePass;
    }

    /// <summary>
    /// Reached from the login popup's forgot-password callback. Like the change-password popup, it
    /// replaces tempPopup without destroying the login popup.
    /// </summary>
    void CreatePopupForgotPasswordPhone()
    {
        overlay.SetActive(true);

        popupPhoneForgotPass = Instantiate(prefabPopPhoneForgetPass);
        popupPhoneForgotPass.transform.SetParent(parentPopup);
        popupPhoneForgotPass.transform.localPosition = Vector3.zero;
        popupPhoneForgotPass.transform.localEulerAngles = Vector3.zero;
        popupPhoneForgotPass.transform.localScale = Vector3.one;
        popupPhoneForgotPass.GetComponent<IxmezoPhoneForgot>().Init(ClosePopupPhone, ValidatePhoneForgotPass);

        tempPopup = popupPhoneForgotPass;
    }

    void ClosePopupRegisterLoginLink()
    {
        DefaultPopupCondition();
    }

    /// <summary>
    /// Passed to every phone popup as its close callback. It resets the overlay, panels and
    /// popupState but does not destroy tempPopup.
    /// </summary>
    void ClosePopupPhone()
    {
        DefaultPopupCondition();
    }

    void OpenChangePassword()
    {
        CreatePopupChangePasswordPhone();
    }

    void OpenForgotPassword()
    {
        CreatePopupForgotPasswordPhone();
    }

    /// <summary>
    /// Sends mobileNoLogin, plus verifCodeLogin as userPass, to the phone login endpoint.
    /// PhoneLoginCallback then destroys tempPopup and handles the result.
    /// </summary>
    void ValidatePhoneLogin()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenLoginPhoneNumber.php";

        //encryption
        List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            // The encrypted list order is password at index 0 and number at index 1, and the
            // fields below read those indexes.
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(verifCodeLogin.ToString()));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));

            request.formData.AddField("userPass", listEncrypt[0].encrypted);
            request.formData.AddField("mobileNo", listEncrypt[1].encrypted);

            request.formData.AddField("ivUserPass", listEncrypt[0].iv);
            request.formData.AddField("ivMobileNo", listEncrypt[1].iv);
        }
        else
        {
            request.formData.AddField("userPass", verifCodeLogin);
            request.formData.AddField("mobileNo", mobileNoLogin);
        }

        request.callback = PhoneLoginCallback;
        request.parser = PhoneLoginResponseParser;

        //destroy encrypted
        listEncrypt.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

    }

    /// <summary>
    /// Sends only mobileNoLogin. ForgotPasswordCallback shows the server's message whatever status
    /// comes back.
    /// </summary>
    void ValidatePhoneForgotPass()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenForgotPassword.php";

        //encryption
        List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(mobileNoLogin.ToString()));

            request.formData.AddField("mobileNo", listEncrypt[0].encrypted);

            request.formData.AddField("ivMobileNo", listEncrypt[0].iv);
        }
        else
        {
            request.formData.AddField("mobileNo", mobileNoLogin);
        }

        request.callback = ForgotPasswordCallback;
        request.parser = ForgotPasswordResponseParser;

        //destroy encrypted
        listEncrypt.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

    }

    /// <summary>
    /// Stores the change-password popup handed in by its component and shows a single-button
    /// message. No request is sent here. Pressing the message's button runs DestroyPopupGameObj,
    /// which resets the panels and destroys that popup.
    /// </summary>
    void ValidatePhoneChangePass(GameObject popupChangePass)
    {
        tempPopup = popupChangePass;

        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "createchar_validate_phone_pwd", string.Empty, DestroyPopupGameObj);
    }

    /// <summary>
    /// Used both as a popup button callback and directly by PhoneLoginCallback. After Destroy,
    /// tempPopup still holds the reference, but Unity's overloaded equality makes it compare equal
    /// to null once it is gone.
    /// </summary>
    void DestroyPopupGameObj()
    {
        DefaultPopupCondition();

        Destroy(tempPopup);
    }

    #endregion

    /// <summary>
    /// The code must be non-empty and longer than three characters. For example, "123" gets the
    /// prompt popup, while "1234" is sent together with the number in phoneNumber.
    /// </summary>
    public void PopVerifBtnOK()
    {
        if (!string.IsNullOrEmpty(verificationCode.text) && verificationCode.text.Length > 3)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            APIRequest request = new APIRequest();
            request.apiName = "telvifenCodeVerify.php";

            //encryption
			List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

            if (NetworkConfig.IsUsingEncryption)
            {
                // The code goes at index 0 and the number at index 1, matching the codeVerify and
                // mobileNo fields below.
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(verificationCode.text.ToString()));
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));

                request.formData.AddField("codeVerify", listEncrypt[0].encrypted);
                request.formData.AddField("mobileNo", listEncrypt[1].encrypted);

                request.formData.AddField("ivCodeVerify", listEncrypt[0].iv);
                request.formData.AddField("ivMobileNo", listEncrypt[1].iv);
            }
            else
            {
                request.formData.AddField("codeVerify", verificationCode.text);
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            request.callback = PhoneSMSVerificationCallback;
            request.parser = PhoneSMSVerificationResponseParser;

            //destroy encrypted
            listEncrypt.Clear();
            
            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_verif_btn_ok", "btn_ok");
        }
    }

    public void PopVerifBtnClose()
    {
        // just return to login
        DefaultPopupCondition();
    }

    /// <summary>
    /// Resending is allowed only when cooldown is 0. While the countdown runs, pressing the button
    /// does nothing.
    /// </summary>
    public void PopVerifBtnResend()
    {
        if (cooldown == 0)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            // resend
            APIRequest request = new APIRequest();
            // Uses the same endpoint, parser and callback as Btn_OKPhone, so a successful resend
            // opens the verification panel again through RegisterPhoneCallback.
            request.apiName = "telvifenRegisterSMS.php";

            //encryption
			List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

            if (NetworkConfig.IsUsingEncryption)
            {
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));

                request.formData.AddField("mobileNo", listEncrypt[0].encrypted);

                request.formData.AddField("ivMobileNo", listEncrypt[0].iv);
            }
            else
            {
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            request.callback = RegisterPhoneCallback;
            request.parser = RegisterPhoneResponseParser;

            //destroy encrypted
            listEncrypt.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

            // This notice is shown as soon as the request starts. RegisterPhoneCallback opens its
            // own popup later, when the reply arrives.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "createchar_verif_resend", "btn_ok");

            // countdown
            cooldown = 21;
            // With cooldown at 21, the first tick comes after 0.1 s and then one comes every
            // second. The first tick shows 20, and the 21st tick, about 20.1 s later, reaches 0,
            // hides this cover and cancels the repeat.
            verifResendCover.SetActive(true);
            InvokeRepeating("CooldownResend", 0.1f, 1);
        }


    }

    /// <summary>
    /// Driven by InvokeRepeating from PopVerifBtnResend and decrements once per tick. CancelInvoke
    /// with no argument cancels every pending Invoke on this MonoBehaviour.
    /// </summary>
    void CooldownResend()
    {
        cooldown--;
        verifResendText.text = cooldown.ToString();
        if (cooldown == 0)
        {
            verifResendCover.SetActive(false);
            CancelInvoke();
        }
    }

    #region login stuff
    /// <summary>
    /// Each login button records its login type in StaticData before starting its route. Failure
    /// callbacks may later set the type back to guest.
    /// </summary>
    public void Btn_Facebook()
    {
        StaticData.loginType = EnumData.LoginType.facebook;

        FBLoginSDK();
    }

    public void Btn_Google_Plus()
    {
        StaticData.loginType = EnumData.LoginType.google_plus;

        GoogleLoginSDK();
    }

    public void Btn_LoginPhoneNumber()
    {
        StaticData.loginType = EnumData.LoginType.phone;

        CreatePopupLoginPhone();
    }

    /// <summary>
    /// Guest login asks for confirmation first, and GuestLogin runs only when the player accepts.
    /// </summary>
    public void Btn_Guest()
    {
        GlobalSystem.instance.SetPopupConfirm("Login", "Login as guest?", GuestLogin);
    }

    /// <summary>
    /// Opens the support page in the device's browser.
    /// </summary>
    public void Btn_EULA()
    {
        Application.OpenURL("http://www.studio.example/poker/support/");
    }
    #endregion

    #region local call phone number

    /// <summary>
    /// There are three outcomes. Six or more characters sends the SMS registration. An empty field
    /// asks for a number. One to five characters, such as "12345", shows the invalid-number
    /// message.
    /// </summary>
    public void Btn_OKPhone()
    {
        if (!string.IsNullOrEmpty(phoneNumber.text) && phoneNumber.text.Length > 5)
        {
            GlobalSystem.instance.ShowLoadingRotation(true);

            APIRequest request = new APIRequest();
            request.apiName = "telvifenRegisterSMS.php";

            //encryption
			List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

            if (NetworkConfig.IsUsingEncryption)
            {
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(phoneNumber.text.ToString()));

                request.formData.AddField("mobileNo", listEncrypt[0].encrypted);

                request.formData.AddField("ivMobileNo", listEncrypt[0].iv);
            }
            else
            {
                request.formData.AddField("mobileNo", phoneNumber.text);
            }

            request.callback = RegisterPhoneCallback;
            request.parser = RegisterPhoneResponseParser;

            //destroy encrypted
            listEncrypt.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        }
        else if (string.IsNullOrEmpty(phoneNumber.text))
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fill_phone_number", "btn_ok");
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fail_phone", "btn_ok");
        }
    }

    #endregion

    /// <summary>
    /// Emits a "register" event on the socket with the current session id and player id. Every
    /// successful login path calls it after filling StaticData, so apiSession and playerId must
    /// already be set.
    /// </summary>
    void RegisterSession()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();

        args["sessionId"] = StaticData.apiSession;
        args["playerId"] = StaticData.playerId.ToString();

        SocketManager.instance.EmitEvent("register", new JSONObject(args));
    }

    #region local

    /// <summary>
    /// Callback for both the first SMS request and the resend. A status of 1 opens the verification
    /// panel; any other status shows the server's message.
    /// </summary>
    public void RegisterPhoneCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
        }
        else
        {
            RegisterPhoneAPIResponse registerData = (RegisterPhoneAPIResponse)response;

            if (registerData.status == 1)
            {
                // This session is only kept in memory. It is saved to disk later, when the code is
                // verified.
                StaticData.apiSession = registerData.sessionId;

                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_regis_phone", "btn_ok");

                overlay.SetActive(true);
                popupVerification.SetActive(true);

                // Marking popupState on makes the next Escape go through the first branch in
                // Update, so the verification panel stays open while the global popup closes.
                StaticData.popupState = EnumData.PopupState.on;
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, registerData.message, "btn_ok");
            }
        }
    }

    /// <summary>
    /// Reads status, message and sessionId from the top-level JSON object.
    /// </summary>
    public APIResponse RegisterPhoneResponseParser(string jsonText)
    {

        Debug.Log("Register phone response received");

        RegisterPhoneAPIResponse response = new RegisterPhoneAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.status = APIUtility.GetInt(deserialized, "status");
        response.message = APIUtility.GetString(deserialized, "message");
        response.sessionId = APIUtility.GetString(deserialized, "sessionId");

        return response;
    }

    /// <summary>
    /// Handles the reply to the SMS code. An error sets the login type back to guest. A status of 1
    /// with playerId 0 counts as a failed login and leaves StaticData untouched.
    /// </summary>
    public void PhoneSMSVerificationCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            PhoneSMSVerificationAPIResponse verifData = (PhoneSMSVerificationAPIResponse)response;

            if (verifData.status == 1)
            {
                if (verifData.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");

                    return;
                }

                // Only here is the session saved and the profile copied. Every successful
                // verification goes to character creation, never to the lobby.
                StaticData.loginType = EnumData.LoginType.phone;

                StaticData.apiSession = verifData.sessionId;
                DataUtility.SaveSessionID(verifData.sessionId);

                StaticData.playerId = verifData.playerId;
                StaticData.userName = verifData.playerName;
                StaticData.listStaticCurrency = verifData.listCurrency;
                StaticData.playerAvatar = verifData.avatarUrl;
                StaticData.playerBadge = verifData.badgeUrl;
                StaticData.titleName = verifData.titleName;
                StaticData.titleId = verifData.titleId;
                StaticData.achievementId = verifData.achievementId;
                StaticData.userMail = verifData.memberEmail;
                StaticData.playerMobile = verifData.memberMobile;
                StaticData.facebookId = verifData.facebookId;
                StaticData.googleId = verifData.googleId;

                // Runs after StaticData is filled, because the socket event reads apiSession and
                // playerId.
                RegisterSession();

                // The registration event goes to AppsFlyer only on mobile builds.
                if (Application.isMobilePlatform)
                {
                    // Appflyer: Track Register Events via Phone
                    Dictionary<string, string> afPhoneReg = new Dictionary<string, string>();
                    afPhoneReg.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_phone", afPhoneReg);
                }

                GoToCreateCharacter();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, verifData.message, "btn_ok");
            }
        }
    }

    /// <summary>
    /// Builds the profile from top-level fields plus the titleData, playerCoin and userLinkData
    /// lists.
    /// </summary>
    public APIResponse PhoneSMSVerificationResponseParser(string jsonText)
    {
        PhoneSMSVerificationAPIResponse response = new PhoneSMSVerificationAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        // auth

        response.status = APIUtility.GetInt(deserialized, "status");
        // The server's message is shown as-is by the callback when status is not 1.
        response.message = APIUtility.GetString(deserialized, "message");
        response.sessionId = APIUtility.GetString(deserialized, "sessionId");
        response.playerId = APIUtility.GetInt(deserialized, "playerId");
        response.playerName = APIUtility.GetString(deserialized, "playerName");
        response.avatarUrl = APIUtility.GetString(deserialized, "playerAvatar");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        // Each pass overwrites the same response fields. With several entries the last one wins,
        // and with an empty list the title fields keep their defaults.
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.badgeUrl = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["playerCoin"] as List<object>;

        // The whole playerCoin list goes to GlobalUtility.ParseCurrencyData, and its result
        // becomes the response's currency list.
        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        // user link data
        var userLink = deserialized["userLinkData"] as List<object>;
        // As with titleData, only the last entry's link data is kept.
        var count = userLink.Count;
        for (int i = 0; i < count; i++)
        {
            var link = userLink[i] as Dictionary<string, object>;

            response.memberId = APIUtility.GetInt(link, "memberId");
            response.memberEmail = APIUtility.GetString(link, "memberEmail");
            response.memberMobile = APIUtility.GetString(link, "memberMobile");
            response.facebookId = APIUtility.GetString(link, "facebookId");
            response.googleId = APIUtility.GetString(link, "googleId");
        }

        return response;
    }

    /// <summary>
    /// The phone popup is destroyed first, whatever the outcome, so any message appears over the
    /// plain login screen. On error, the login type goes back to guest and the mobile number is
    /// cleared.
    /// </summary>
    public void PhoneLoginCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        DestroyPopupGameObj();

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.playerMobile = string.Empty;
        }
        else
        {
            PhoneLoginAPIResponse phoneData = (PhoneLoginAPIResponse)response;

            if (phoneData.status == 1)
            {
                if (phoneData.playerId == 0)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");

                    return;
                }

                StaticData.loginType = EnumData.LoginType.phone;

                // Saved both in memory and on disk, so the next Start in the Login scene checks
                // this session instead of showing the login buttons.
                StaticData.apiSession = phoneData.sessionId;
                DataUtility.SaveSessionID(phoneData.sessionId);

                StaticData.playerId = phoneData.playerId;
                StaticData.userName = phoneData.playerName;
                StaticData.listStaticCurrency = phoneData.listCurrency;
                StaticData.playerAvatar = phoneData.playerAvatar;
                StaticData.playerBadge = phoneData.playerBadge;
                StaticData.titleName = phoneData.titleName;
                StaticData.titleId = phoneData.titleId;
                StaticData.achievementId = phoneData.achievementId;
                StaticData.userMail = phoneData.memberEmail;
                StaticData.playerMobile = phoneData.memberMobile;
                StaticData.facebookId = phoneData.facebookId;
                StaticData.googleId = phoneData.googleId;

                RegisterSession();

                // An isNewPlayer value of 1 sends the player to create a character. Any other
                // value registers the device with GCM on mobile and opens the lobby.
                if (phoneData.isNewPlayer == 1)
                {
                    GoToCreateCharacter();
                }
                else
                {
                    if (Application.isMobilePlatform)
                    {
                        GlobalSystem.instance.RegisterDeviceToGCM();
                    }

                    GoToLobby();
                }
            }
            else
            {
                // A status other than 1 shows a fixed password-failure message, not the server's
                // message.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_phone_pwd_fail", "btn_ok");
            }
        }
    }

    /// <summary>
    /// Same layout as the SMS verification reply, with an added isNewPlayer flag. Avatar and badge
    /// go into playerAvatar and playerBadge.
    /// </summary>
    public APIResponse PhoneLoginResponseParser(string jsonText)
    {
        Debug.Log("Phone Login: response received");

        PhoneLoginAPIResponse response = new PhoneLoginAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        // auth

        response.status = APIUtility.GetInt(deserialized, "status");
        response.message = APIUtility.GetString(deserialized, "message");
        response.sessionId = APIUtility.GetString(deserialized, "sessionId");
        response.playerId = APIUtility.GetInt(deserialized, "playerId");

        response.playerName = APIUtility.GetString(deserialized, "playerName");
        response.playerAvatar = APIUtility.GetString(deserialized, "playerAvatar");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.playerBadge = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["playerCoin"] as List<object>;

        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        // user link data
        var userLink = deserialized["userLinkData"] as List<object>;
        var count = userLink.Count;
        for (int i = 0; i < count; i++)
        {
            var link = userLink[i] as Dictionary<string, object>;

            response.memberId = APIUtility.GetInt(link, "memberId");
            response.memberEmail = APIUtility.GetString(link, "memberEmail");
            response.memberMobile = APIUtility.GetString(link, "memberMobile");
            response.facebookId = APIUtility.GetString(link, "facebookId");
            response.googleId = APIUtility.GetString(link, "googleId");
        }

        response.isNewPlayer = APIUtility.GetInt(deserialized, "isNewPlayer");

        return response;
    }

    /// <summary>
    /// Panels are reset before the result is shown. Both status branches show the server's message,
    /// so the status changes nothing the player sees.
    /// </summary>
    public void ForgotPasswordCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        DefaultPopupCondition();
        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
        }
        else
        {
            ForgotPasswordAPIResponse forgotData = (ForgotPasswordAPIResponse)response;

            if (forgotData.status == 1)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, forgotData.message, "btn_ok");
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, forgotData.message, "btn_ok");
            }
        }
    }

    /// <summary>
    /// Reads only status and message.
    /// </summary>
    public APIResponse ForgotPasswordResponseParser(string jsonText)
    {
        ForgotPasswordAPIResponse response = new ForgotPasswordAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.status = APIUtility.GetInt(deserialized, "status");
        response.message = APIUtility.GetString(deserialized, "message");

        return response;
    }
    #endregion

    #region go to
    /// <summary>
    /// Goes through SceneUtility.ChangeScene, as GoToCreateCharacter does.
    /// </summary>
    void GoToLobby()
    {
        Debug.Log("back to lobby");

        SceneUtility.ChangeScene("Lobby");
    }

    /// <summary>
    /// Clears the warning flag so Escape works again before the scene changes.
    /// </summary>
    void GoToCreateCharacter()
    {
        isCreateCharWarning = false;

        SceneUtility.ChangeScene("Create Character");
    }
    #endregion

    #region session ID

    /// <summary>
    /// On error the stored session is dropped from memory and from disk, so the next Start shows
    /// the plain login screen. A successful reply carries no new session id, so apiSession keeps
    /// the stored value.
    /// </summary>
    public void CheckSessionCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            StaticData.apiSession = string.Empty;
            DataUtility.RemoveSessionID();

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
        }
        else
        {
            CheckSessionAPIResponse checkData = (CheckSessionAPIResponse)response;

            // A playerId of 0 counts as failure, but the stored session is kept in that case,
            // unlike the error branch above.
            if (checkData.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");

                return;
            }

            StaticData.listStaticCurrency = checkData.listCurrency;
            StaticData.playerId = checkData.playerId;
            StaticData.userName = checkData.nickName;
            StaticData.playerAvatar = checkData.avatarUrl;
            StaticData.playerBadge = checkData.badgeUrl;
            StaticData.titleName = checkData.titleName;
            StaticData.titleId = checkData.titleId;
            StaticData.achievementId = checkData.achievementId;
            StaticData.userMail = checkData.memberEmail;
            StaticData.playerMobile = checkData.memberMobile;
            StaticData.facebookId = checkData.facebookId;
            StaticData.googleId = checkData.googleId;

            // Reuses the stored session id for the socket registration.
            RegisterSession();

            // The login type comes from the linked accounts in a fixed order: Facebook, then
            // Google, then email, then mobile, then guest. For example, an account with both a
            // Google id and an email is treated as google_plus.
            StaticData.loginType = EnumData.LoginType.guest;

            if (!string.IsNullOrEmpty(StaticData.facebookId))
            {
                StaticData.loginType = EnumData.LoginType.facebook;
            }
            else if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                StaticData.loginType = EnumData.LoginType.google_plus;
            }
            else if (!string.IsNullOrEmpty(StaticData.userMail))
            {
                StaticData.loginType = EnumData.LoginType.ixmezo;
            }
            else if (!string.IsNullOrEmpty(StaticData.playerMobile))
            {
                StaticData.loginType = EnumData.LoginType.phone;
            }

            // A character counts as created only if the server says so and the nickname is longer
            // than three characters. For example, "Abcd" passes but "Abc" does not.
            if (checkData.hasCreatedCharacter && checkData.nickName.Length > 3)
            {
                // A Google account goes back through the Google SDK before continuing; every other
                // type goes straight to the lobby.
                if (StaticData.loginType == EnumData.LoginType.google_plus)
                {
                    ReGoogleLoginSDK();
                }
                else
                {
                    GoToLobby();
                }

            }
            else
            {
                if (StaticData.loginType == EnumData.LoginType.google_plus)
                {
                    ReGoogleLoginSDKAlt();
                }
                else
                {
                    // Set before the warning opens so Escape can't dismiss it. The warning's
                    // button runs GoToCreateCharacter, which clears the flag.
                    isCreateCharWarning = true;
                    
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "login_create_warning", string.Empty, GoToCreateCharacter);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the login parsers, this one reads nickName, avatar and a boolean avatarCreated, and
    /// takes currency from "chips". It reads no status or sessionId.
    /// </summary>
    public APIResponse CheckSessionResponseParser(string jsonText)
    {
        Debug.Log("Auth " + jsonText);

        CheckSessionAPIResponse response = new CheckSessionAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.playerId = APIUtility.GetInt(deserialized, "playerId");
        response.nickName = APIUtility.GetString(deserialized, "nickName");
        response.avatarUrl = APIUtility.GetString(deserialized, "avatar");
        response.hasCreatedCharacter = APIUtility.GetBool(deserialized, "avatarCreated");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.badgeUrl = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["chips"] as List<object>;

        // Same currency parsing as the login replies, but taken from the "chips" list.
        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        // user link data
        var userLink = deserialized["userLinkData"] as List<object>;
        var count = userLink.Count;
        for (int i = 0; i < count; i++)
        {
            var link = userLink[i] as Dictionary<string, object>;

            response.memberId = APIUtility.GetInt(link, "memberId");
            response.memberEmail = APIUtility.GetString(link, "memberEmail");
            response.memberMobile = APIUtility.GetString(link, "memberMobile");
            response.facebookId = APIUtility.GetString(link, "facebookId");
            response.googleId = APIUtility.GetString(link, "googleId");
        }

        return response;
    }

    #endregion

    #region register google

    /// <summary>
    /// A successful auth with a non-empty player id goes to the lobby. An empty id or a failed auth
    /// shows a popup whose button calls ReGoogleLoginSDK, so each failure offers another attempt.
    /// </summary>
    private void ReAuthGoogleLogin(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            // Only googleId is refreshed; the rest of the profile came from the earlier session
            // check.
            StaticData.googleId = GooglePlayManager.Instance.player.playerId;

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                GoToLobby();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_login_failed", string.Empty, ReGoogleLoginSDK);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_auth_failed", string.Empty, ReGoogleLoginSDK);
        }
    }

    #endregion

    #region register google alt

    /// <summary>
    /// Makes the same checks as ReAuthGoogleLogin, but success shows the create-character warning
    /// instead of opening the lobby. Failures retry through ReGoogleLoginSDKAlt.
    /// </summary>
    private void ReAuthGoogleLoginAlt(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            StaticData.googleId = GooglePlayManager.Instance.player.playerId;

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                // isCreateCharWarning is not set here, so Escape is still handled while this
                // warning is showing.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_warning", "login_create_warning", string.Empty, GoToCreateCharacter);
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_login_failed", string.Empty, ReGoogleLoginSDKAlt);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_auth_failed", string.Empty, ReGoogleLoginSDKAlt);
        }
    }

    #endregion

    #region login google

    /// <summary>
    /// Reads the signed-in Google player and the current account, then sends a Google login to the
    /// server. Null or empty values become empty strings, so every form field gets a string.
    /// </summary>
    public void AuthGoogleLogin(bool success)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (success)
        {
            GooglePlayerTemplate tempGoogle = GooglePlayManager.Instance.player;

            if (tempGoogle != null)
            {
                StaticData.googleId = GooglePlayManager.Instance.player.playerId;
            }
            else
            {
                StaticData.googleId = string.Empty;
            }

            // The spinner is shown again for the server request. The failure branches below hide
            // it after opening their retry popup.
            GlobalSystem.instance.ShowLoadingRotation(true);

            if (!string.IsNullOrEmpty(StaticData.googleId))
            {
                if (string.IsNullOrEmpty(tempGoogle.name))
                {
                    userSocialData.userName = string.Empty;
                }
                else
                {
                    userSocialData.userName = tempGoogle.name;
                }

                if (string.IsNullOrEmpty(GooglePlayManager.Instance.currentAccount))
                {
                    userSocialData.email = string.Empty;
                }
                else
                {
                    userSocialData.email = GooglePlayManager.Instance.currentAccount;
                }

                if (string.IsNullOrEmpty(tempGoogle.iconImageUrl))
                {
                    userSocialData.profileUrl = string.Empty;
                }
                else
                {
                    userSocialData.profileUrl = tempGoogle.iconImageUrl;
                }

                APIRequest request = new APIRequest();
                request.apiName = "telvifenLoginGoogle.php";

                //encryption
				List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

                if (NetworkConfig.IsUsingEncryption)
                {
                    // The encrypted order is googleId, userName, email, profileUrl at indexes 0 to
                    // 3, matching the fields and iv fields below.
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(StaticData.googleId.ToString()));
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));

                    request.formData.AddField("googleId", listEncrypt[0].encrypted);
                    request.formData.AddField("userName", listEncrypt[1].encrypted);
                    request.formData.AddField("userEmail", listEncrypt[2].encrypted);
                    request.formData.AddField("userProfile", listEncrypt[3].encrypted);

                    request.formData.AddField("ivGoogleId", listEncrypt[0].iv);
                    request.formData.AddField("ivUserName", listEncrypt[1].iv);
                    request.formData.AddField("ivUserEmail", listEncrypt[2].iv);
                    request.formData.AddField("ivUserProfile", listEncrypt[3].iv);
                }
                else
                {
                    request.formData.AddField("googleId", StaticData.googleId);
                    request.formData.AddField("userName", userSocialData.userName);
                    request.formData.AddField("userEmail", userSocialData.email);
                    request.formData.AddField("userProfile", userSocialData.profileUrl);
                }

                request.callback = LoginGoogleCallback;
                request.parser = LoginGoogleResponseParser;

                //destroy encrypted
                listEncrypt.Clear();

                StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
            }
            else
            {
                // An empty Google id offers another SDK login through the popup's button rather
                // than sending a request.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_login_failed", string.Empty, GoogleLoginSDK);
                GlobalSystem.instance.ShowLoadingRotation(false);
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_process_failed", string.Empty, GoogleLoginSDK);
            GlobalSystem.instance.ShowLoadingRotation(false);
        }
    }

    /// <summary>
    /// A server error or a playerId of 0 offers a retry through GoogleLoginSDK. Success copies the
    /// profile, saves the session and branches on isNewPlayer, the same way phone login does.
    /// </summary>
    public void LoginGoogleCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            // On error the login type and googleId are both cleared before the player retries.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_server_failed", string.Empty, GoogleLoginSDK);

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.googleId = string.Empty;
        }
        else
        {
            LoginGoogleAPIResponse googleData = (LoginGoogleAPIResponse)response;

            if (googleData.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", string.Empty, GoogleLoginSDK);

                return;
            }

            StaticData.loginType = EnumData.LoginType.google_plus;

            StaticData.apiSession = googleData.sessionId;
            DataUtility.SaveSessionID(googleData.sessionId);

            StaticData.playerId = googleData.playerId;
            StaticData.userName = googleData.playerName;
            StaticData.listStaticCurrency = googleData.listCurrency;
            StaticData.playerAvatar = googleData.playerAvatar;
            StaticData.playerBadge = googleData.playerBadge;
            StaticData.titleName = googleData.titleName;
            StaticData.titleId = googleData.titleId;
            StaticData.achievementId = googleData.achievementId;
            StaticData.userMail = googleData.memberEmail;
            StaticData.playerMobile = googleData.memberMobile;
            StaticData.facebookId = googleData.facebookId;
            // googleId is overwritten with the value the server has linked to this account.
            StaticData.googleId = googleData.googleId;

            RegisterSession();

            // New Google players are reported to AppsFlyer on mobile and sent to create a
            // character. Returning players register for GCM and go to the lobby.
            if (googleData.isNewPlayer == 1)
            {
                if (Application.isMobilePlatform)
                {
                    // Appflyer: Track Register Events via Google
                    Dictionary<string, string> afGoogleReg = new Dictionary<string, string>();
                    afGoogleReg.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_google", afGoogleReg);
                }

                GoToCreateCharacter();
            }
            else
            {
                if (Application.isMobilePlatform)
                {
                    GlobalSystem.instance.RegisterDeviceToGCM();
                }

                GoToLobby();
            }
        }
    }

    /// <summary>
    /// Reads no status or message; the callback judges the reply only by playerId.
    /// </summary>
    public APIResponse LoginGoogleResponseParser(string jsonText)
    {
        LoginGoogleAPIResponse response = new LoginGoogleAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.sessionId = APIUtility.GetString(deserialized, "sessionId");
        response.playerId = APIUtility.GetInt(deserialized, "playerId");
        response.playerName = APIUtility.GetString(deserialized, "playerName");
        response.playerAvatar = APIUtility.GetString(deserialized, "playerAvatar");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.playerBadge = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["playerCoin"] as List<object>;

        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        // user link data
        var userLink = deserialized["userLinkData"] as List<object>;
        var count = userLink.Count;
        for (int i = 0; i < count; i++)
        {
            var link = userLink[i] as Dictionary<string, object>;

            response.memberId = APIUtility.GetInt(link, "memberId");
            response.memberEmail = APIUtility.GetString(link, "memberEmail");
            response.memberMobile = APIUtility.GetString(link, "memberMobile");
            response.facebookId = APIUtility.GetString(link, "facebookId");
            response.googleId = APIUtility.GetString(link, "googleId");
        }

        response.isNewPlayer = APIUtility.GetInt(deserialized, "isNewPlayer");

        return response;
    }

    #endregion

    #region login facebook

    /// <summary>
    /// Asks for three read permissions. The spinner is shown after the call, and AuthCallback hides
    /// it when the SDK replies.
    /// </summary>
    void FBLoginSDK()
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };

        FB.LogInWithReadPermissions(perms, AuthCallback);

        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// On success the counter is reset and two Graph requests are sent together. If there is no
    /// error but FB.IsLoggedIn is false, nothing more happens and the spinner stays hidden.
    /// </summary>
    void AuthCallback(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (result.Error != null)
        {
            Debug.Log(result.Error);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fb_login_failed", "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                dataFBCount = 0;
                // Both replies end in FBDataCheck, so whichever arrives second triggers the server
                // login and their order doesn't matter.
                FB.API("/me?fields=name,email,gender,age_range", HttpMethod.GET, ParseInfoCallBack);
                FB.API("/me/picture?redirect=0", HttpMethod.GET, GetProfilePicCallBack);

                GlobalSystem.instance.ShowLoadingRotation(true);
            }
        }
    }

    /// <summary>
    /// Fills name, email and gender from the result, using empty strings for missing keys, and uses
    /// 0 for both age bounds when age_range is absent.
    /// </summary>
    void ParseInfoCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        string tempErrorMessage = string.Empty, tempResponseMessage = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);

            IDictionary<string, object> dict = result.ResultDictionary;

            if (dict.ContainsKey("name"))
            {
                userSocialData.userName = dict["name"].ToString();
            }
            else
            {
                userSocialData.userName = string.Empty;
            }

            if (dict.ContainsKey("email"))
            {
                userSocialData.email = dict["email"].ToString();
            }
            else
            {
                userSocialData.email = string.Empty;
            }

            if (dict.ContainsKey("gender"))
            {
                userSocialData.gender = dict["gender"].ToString();
            }
            else
            {
                userSocialData.gender = string.Empty;
            }

            if (dict.ContainsKey("age_range"))
            {
                // age_range is a nested object, so the raw JSON is parsed again with MiniJSON to
                // read min and max.
                var deserialized = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

                var ageRange = deserialized["age_range"] as Dictionary<string, object>;

                userSocialData.ageRangeMin = APIUtility.GetInt(ageRange, "min");
                userSocialData.ageRangeMax = APIUtility.GetInt(ageRange, "max");
            }
            else
            {
                userSocialData.ageRangeMin = 0;
                userSocialData.ageRangeMax = 0;
            }

            FBDataCheck();
        }
        else
        {
            // An error resets the counter, so the other reply alone can't finish the login and the
            // player must press the button again.
            dataFBCount = 0;

            tempErrorMessage = result.Error.ToString();

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, tempErrorMessage, "btn_ok");
        }
    }

    /// <summary>
    /// With redirect=0 the picture request returns JSON rather than the image, and its data object
    /// carries the picture url.
    /// </summary>
    void GetProfilePicCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        string tempErrorMessage = string.Empty, tempResponseMessage = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);

            var deserialized = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

            var data = deserialized["data"] as Dictionary<string, object>;

            userSocialData.profileUrl = APIUtility.GetString(data, "url");

            FBDataCheck();
        }
        else
        {
            dataFBCount = 0;

            tempErrorMessage = result.Error.ToString();

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, tempErrorMessage, "btn_ok");
        }
    }

    /// <summary>
    /// Starting at 0, the first reply moves the counter to 1. The second reply finds 1, resets it
    /// to 0 and sends the login. The access token's user id is sent as facebookId.
    /// </summary>
    void FBDataCheck()
    {
        if (dataFBCount != 1)
        {
            dataFBCount++;
        }
        else
        {
            dataFBCount = 0;

            AccessToken token = AccessToken.CurrentAccessToken;

            GlobalSystem.instance.ShowLoadingRotation(true);

            // sent to server 
            APIRequest request = new APIRequest();
            request.apiName = "telvifenLoginFacebook.php";

            //encryption
			List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

            if (NetworkConfig.IsUsingEncryption)
            {
                // The encrypted order is id, name, profile, email and gender at indexes 0 to 4,
                // and the age below goes in at index 5.
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(token.UserId.ToString()));
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.userName.ToString()));
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.profileUrl.ToString()));
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.email.ToString()));
                listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.gender.ToString()));

                request.formData.AddField("facebookId", listEncrypt[0].encrypted);
                request.formData.AddField("userName", listEncrypt[1].encrypted);
                request.formData.AddField("userProfile", listEncrypt[2].encrypted);
                request.formData.AddField("userEmail", listEncrypt[3].encrypted);
                request.formData.AddField("userGender", listEncrypt[4].encrypted);

                request.formData.AddField("ivFacebookId", listEncrypt[0].iv);
                request.formData.AddField("ivUserName", listEncrypt[1].iv);
                request.formData.AddField("ivUserProfile", listEncrypt[2].iv);
                request.formData.AddField("ivUserEmail", listEncrypt[3].iv);
                request.formData.AddField("ivUserGender", listEncrypt[4].iv);
            }
            else
            {
                request.formData.AddField("facebookId", token.UserId);
                request.formData.AddField("userName", userSocialData.userName);
                request.formData.AddField("userProfile", userSocialData.profileUrl);
                request.formData.AddField("userEmail", userSocialData.email);
                request.formData.AddField("userGender", userSocialData.gender);
            }

            // The larger age bound is sent. For example, min 18 with max 20 sends 20, min 21 with
            // max 0 sends 21, and both 0 sends 0.
            if (userSocialData.ageRangeMax > userSocialData.ageRangeMin)
            {
                if (NetworkConfig.IsUsingEncryption)
                {
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMax.ToString()));

                    request.formData.AddField("userAge", listEncrypt[5].encrypted);

                    request.formData.AddField("ivUserAge", listEncrypt[5].iv);
                }
                else
                {
                    request.formData.AddField("userAge", userSocialData.ageRangeMax);
                }
            }
            else
            {
                if (NetworkConfig.IsUsingEncryption)
                {
                    listEncrypt.Add(SecurityEncryptionUtility.Encrypt(userSocialData.ageRangeMin.ToString()));

                    request.formData.AddField("userAge", listEncrypt[5].encrypted);

                    request.formData.AddField("ivUserAge", listEncrypt[5].iv);
                }
                else
                {
                    request.formData.AddField("userAge", userSocialData.ageRangeMin);
                }
            }

            request.callback = LoginFacebookCallback;
            request.parser = LoginFacebookResponseParser;

            //destroy encrypted
            listEncrypt.Clear();

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        }
    }

    /// <summary>
    /// A server error also logs out of Facebook, so the next button press starts a fresh SDK login.
    /// A playerId of 0 leaves the Facebook session in place.
    /// </summary>
    public void LoginFacebookCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fb_login_failed_server", "btn_ok");

            StaticData.loginType = EnumData.LoginType.guest;
            StaticData.facebookId = string.Empty;
            FB.LogOut();
        }
        else
        {
            LoginFacebookAPIResponse faceData = (LoginFacebookAPIResponse)response;

            if (faceData.playerId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");

                return;
            }

            StaticData.loginType = EnumData.LoginType.facebook;

            StaticData.apiSession = faceData.sessionId;
            DataUtility.SaveSessionID(faceData.sessionId);

            StaticData.playerId = faceData.playerId;
            StaticData.userName = faceData.playerName;
            StaticData.listStaticCurrency = faceData.listCurrency;
            StaticData.playerAvatar = faceData.playerAvatar;
            StaticData.playerBadge = faceData.playerBadge;
            StaticData.titleName = faceData.titleName;
            StaticData.titleId = faceData.titleId;
            StaticData.achievementId = faceData.achievementId;
            StaticData.userMail = faceData.memberEmail;
            StaticData.playerMobile = faceData.memberMobile;
            StaticData.facebookId = faceData.facebookId;
            StaticData.googleId = faceData.googleId;

            RegisterSession();

            // A new player is reported to the tracking API, to Facebook analytics and, on mobile,
            // to AppsFlyer before going to character creation.
            if (faceData.isNewPlayer == 1)
            {
                GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Facebook Register", -1);

                // FB Tracking : User Register with Facebook account Success
                Dictionary<string, object> fbFirstGame = new Dictionary<string, object>();
                fbFirstGame["fb_content_id"] = "register_facebook";
                fbFirstGame["fb_description"] = "Registered with Facebook";
                fbFirstGame["fb_success"] = "1";

                GlobalSystem.instance.TrackEventsViaFacebook("User Register(s)", null, fbFirstGame);

                if (Application.isMobilePlatform)
                {
                    // Appflyer: Track Register Events via Facebook
                    Dictionary<string, string> afFacebookReg = new Dictionary<string, string>();
                    afFacebookReg.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_register_facebook", afFacebookReg);
                }

                GoToCreateCharacter();
            }
            else
            {
                if (Application.isMobilePlatform)
                {
                    GlobalSystem.instance.RegisterDeviceToGCM();
                }

                GoToLobby();
            }
        }
    }

    /// <summary>
    /// Same reply layout as the Google login: session, player, title list, playerCoin, link data
    /// and isNewPlayer.
    /// </summary>
    public APIResponse LoginFacebookResponseParser(string jsonText)
    {
        Debug.Log("Facebook login: response received");

        LoginFacebookAPIResponse response = new LoginFacebookAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.sessionId = APIUtility.GetString(deserialized, "sessionId");
        response.playerId = APIUtility.GetInt(deserialized, "playerId");
        response.playerAvatar = APIUtility.GetString(deserialized, "playerAvatar");
        response.playerName = APIUtility.GetString(deserialized, "playerName");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.playerBadge = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["playerCoin"] as List<object>;

        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        // user link data
        var userLink = deserialized["userLinkData"] as List<object>;
        var count = userLink.Count;
        for (int i = 0; i < count; i++)
        {
            var link = userLink[i] as Dictionary<string, object>;

            response.memberId = APIUtility.GetInt(link, "memberId");
            response.memberEmail = APIUtility.GetString(link, "memberEmail");
            response.memberMobile = APIUtility.GetString(link, "memberMobile");
            response.facebookId = APIUtility.GetString(link, "facebookId");
            response.googleId = APIUtility.GetString(link, "googleId");
        }

        response.isNewPlayer = APIUtility.GetInt(deserialized, "isNewPlayer");

        return response;
    }

    #endregion

    #region login guest

    /// <summary>
    /// The install is marked done in both branches, so the report is attempted only once per
    /// install even if it fails. Only a reply without error sends the analytics events and the
    /// welcome popup.
    /// </summary>
    public void FirstInstallCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            DataUtility.SaveFirstTimeInstall(IMEI);
        }
        else
        {
            FirstInstallAPIResponse guestData = (FirstInstallAPIResponse)response;

            // SUCCESS ->
            DataUtility.SaveFirstTimeInstall(IMEI);

            // Unity Analytics
            GlobalSystem.instance.TrackAPI("Application", "Install", "Success", -1);

            // FB Analytics
            Dictionary<string, object> fbFirstGame = new Dictionary<string, object>();
            // These three keys make up the event parameters passed to TrackEventsViaFacebook.
            fbFirstGame["fb_content_id"] = "first_install";
            fbFirstGame["fb_description"] = "Application installation was successful!";
            fbFirstGame["fb_success"] = "1";

            GlobalSystem.instance.TrackEventsViaFacebook("First Install", null, fbFirstGame);

            // APPFLYER TRACKING
            if (Application.isMobilePlatform)
            {
                Dictionary<string, string> af = new Dictionary<string, string>();
                af.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_first_install", af);
            }

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_welcome", "btn_ok");
        }
    }

    /// <summary>
    /// Reads status and message; the callback uses neither.
    /// </summary>
    public APIResponse FirstInstallResponseParser(string jsonText)
    {
        FirstInstallAPIResponse response = new FirstInstallAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.status = APIUtility.GetInt(deserialized, "status");
        response.message = APIUtility.GetString(deserialized, "message");

        return response;
    }

    /// <summary>
    /// Sends the login type name, the fixed platform id 2 and four empty social fields to the
    /// endpoint named in StaticData.apiLoginGuest.
    /// </summary>
    public void GuestLogin()
    {
        StaticData.loginType = EnumData.LoginType.guest;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = StaticData.apiLoginGuest;

        //encryption
		List<SecurityEncryptionData> listEncrypt = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            // Enum ToString gives the member name, so the text form of StaticData.loginType is
            // sent. The six encrypted values fill indexes 0 to 5 in the same order as the fields
            // below.
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(StaticData.loginType.ToString()));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt("2"));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            listEncrypt.Add(SecurityEncryptionUtility.Encrypt(string.Empty));

            request.formData.AddField("login_type", listEncrypt[0].encrypted);
            request.formData.AddField("platform_id", listEncrypt[1].encrypted);
            request.formData.AddField("sosmed_id", listEncrypt[2].encrypted);
            request.formData.AddField("sosmed_name", listEncrypt[3].encrypted);
            request.formData.AddField("url_avatar", listEncrypt[4].encrypted);
            request.formData.AddField("email", listEncrypt[5].encrypted);

            request.formData.AddField("ivLogin_type", listEncrypt[0].iv);
            request.formData.AddField("ivPlatform_id", listEncrypt[1].iv);
            request.formData.AddField("ivSosmed_id", listEncrypt[2].iv);
            request.formData.AddField("ivSosmed_name", listEncrypt[3].iv);
            request.formData.AddField("ivUrl_avatar", listEncrypt[4].iv);
            request.formData.AddField("ivEmail", listEncrypt[5].iv);
        }
        else
        {
            request.formData.AddField("login_type", StaticData.loginType.ToString());
            request.formData.AddField("platform_id", 2);
            request.formData.AddField("sosmed_id", string.Empty);
            request.formData.AddField("sosmed_name", string.Empty);
            request.formData.AddField("url_avatar", string.Empty);
            request.formData.AddField("email", string.Empty);
        }

        request.callback = LoginCallback;
        request.parser = LoginResponseParser;

        //destroy encrypted
        listEncrypt.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

    }

    /// <summary>
    /// A userId of 0 counts as failure. Success saves the session, registers it on the socket and
    /// always loads the character creation scene. No link data is copied, so mail, mobile and
    /// social ids keep their earlier values.
    /// </summary>
    public void LoginCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
        }
        else
        {
            GuestLoginAPIResponse guestRes = (GuestLoginAPIResponse)response;

            if (guestRes.userId == 0)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");

                return;
            }

            StaticData.apiSession = guestRes.sessionId;
            DataUtility.SaveSessionID(guestRes.sessionId);

            StaticData.playerId = guestRes.userId;
            StaticData.userName = guestRes.inGameName;
            StaticData.listStaticCurrency = guestRes.listCurrency;
            StaticData.playerAvatar = guestRes.avatarUrl;
            StaticData.playerBadge = guestRes.badgeUrl;
            StaticData.titleName = guestRes.titleName;
            StaticData.titleId = guestRes.titleId;
            StaticData.achievementId = guestRes.achievementId;

            RegisterSession();

            // Appflyer: Track Register Events via Guest
            if (Application.isMobilePlatform)
            {
                Dictionary<string, string> afGuestReg = new Dictionary<string, string>();
                afGuestReg.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_register_guest", afGuestReg);
            }

            // Loads the scene directly with Application.LoadLevel instead of GoToCreateCharacter,
            // so isCreateCharWarning is not cleared here.
            Application.LoadLevel("Create Character");
        }
    }

    /// <summary>
    /// Maps playerId to userId and playerName to inGameName. It reads no link data or isNewPlayer,
    /// and only the last titleData entry is kept.
    /// </summary>
    public APIResponse LoginResponseParser(string jsonText)
    {
        Debug.Log("Login response received");

        GuestLoginAPIResponse response = new GuestLoginAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.sessionId = APIUtility.GetString(deserialized, "sessionId");
        response.inGameName = APIUtility.GetString(deserialized, "playerName");
        response.userId = APIUtility.GetInt(deserialized, "playerId");
        response.avatarUrl = APIUtility.GetString(deserialized, "playerAvatar");

        // titleData
        var titleData = deserialized["titleData"] as List<object>;
        for (int i = 0; i < titleData.Count; i++)
        {
            var data = titleData[i] as Dictionary<string, object>;
            response.badgeUrl = APIUtility.GetString(data, "titlePath");
            response.titleName = APIUtility.GetString(data, "titleName");
            response.titleId = APIUtility.GetInt(data, "titleId");
            response.achievementId = APIUtility.GetInt(data, "achievement_id");
        }

        //coin

        var tempCurrency = deserialized["playerCoin"] as List<object>;

        response.listCurrency = GlobalUtility.ParseCurrencyData(tempCurrency);

        return response;
    }
    #endregion
}
