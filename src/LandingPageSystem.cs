/*
 * Drives the login screen. The guest and Facebook buttons first ask AccountManager to validate the
 * session. Their callbacks then branch on StaticData.apiSession and StaticData.facebookId to open
 * the Loading scene, start a Facebook login or show a confirm popup. Tap-to-start checks the same
 * two values directly and falls back to showing the login buttons when there is no session.
 */
using UnityEngine;
using UnityEngine.UI;

public class LandingPageSystem : MonoBehaviour {

    public GameObject facebookButton;
    public GameObject guestButton;
    public GameObject tapToStartButton;

    private AccountManager accountManager;
    private GlobalSystem globalSystem;

    /// <summary>
    /// Scene opened whenever an existing session lets the player skip logging in.
    /// </summary>
    private string nextScene = "Loading";

    [Header("Multi Language")]
    public Text tapToStartText;
    public Text facebookButtonText;
    public Text guestButtonText;
    public Text facebookButtonSmallText;


    void Start()
    {
        // Stores the active scene name in SceneUtility when the screen starts.
        SceneUtility.currentScene = Application.loadedLevelName;
    }

    public void GuestButton()
    {
        AccountManager.Instance.ValidateSession(GuestCallback);
    }

    void GuestCallback()
    {
        // With no session after validation, the popup offers FacebookButton and LoginGuest as its
        // two actions. Choosing Facebook reruns validation.
        if (string.IsNullOrEmpty(StaticData.apiSession))
        {
            GlobalSystem.instance.SetPopupConfirmOptions("Notice", "Your progress won't be safe while playing as guest. \nLogin with Facebook instead?", FacebookButton, LoginGuest, null, null);
        }
        else if(string.IsNullOrEmpty(StaticData.facebookId))
        {
            SceneUtility.ChangeScene(nextScene);
        }
        else
        {
            LoginFacebook();
        }
    }

    public void TapToStartButton()
    {
        if(string.IsNullOrEmpty(StaticData.apiSession))
        {
            // With no session, hide tap-to-start and show the Facebook and guest buttons instead.
            SetUpButton(false);
        }
        else if(string.IsNullOrEmpty(StaticData.facebookId))
        {
            SceneUtility.ChangeScene(nextScene);
        }
        else
        {
            LoginFacebook();
        }
    }

    void LoginFacebook()
    {
        AccountManager.Instance.FacebookLogin();
    }

    void LoginGuest()
    {
        // Checks the session again when the popup action runs, and skips the guest login if one
        // now exists.
        if(string.IsNullOrEmpty(StaticData.apiSession))
        {
            AccountManager.Instance.GuestLogin();
        }
        else
        {
            SceneUtility.ChangeScene(nextScene);
        }
    }

    void BindFacebook()
    {
        AccountManager.Instance.FacebookBind();
    }

    public void FacebookButton()
    {
        AccountManager.Instance.ValidateSession(FacebookCallback);
    }

    void FacebookCallback()
    {
        if (string.IsNullOrEmpty(StaticData.apiSession))
        {
            LoginFacebook();
        }
        else if(string.IsNullOrEmpty(StaticData.facebookId))
        {
            GlobalSystem.instance.SetPopupConfirm("Notice", "The current account will be replaced. Are you sure want to login?", LoginFacebook);
        }
        else
        {
            LoginFacebook();
        }
    }

    public void SessionCallback()
    {
        SetUpButton(false);
    }

    /// <summary>
    /// True shows only tap-to-start, false shows only the Facebook and guest buttons. Each
    /// SetActive runs only when activeInHierarchy differs from the target state.
    /// </summary>
    void SetUpButton(bool isShowTap)
    {
        if(facebookButton.activeInHierarchy == isShowTap)
        {
            facebookButton.SetActive(!isShowTap);
        }

        if (guestButton.activeInHierarchy == isShowTap)
        {
            guestButton.SetActive(!isShowTap);
        }

        if (tapToStartButton.activeInHierarchy != isShowTap)
        {
            tapToStartButton.SetActive(isShowTap);
        }
    }

    /// <summary>
    /// Fills the four labels from LanguageManager by translation key.
    /// </summary>
    void SetMultiLanguage() {
        LanguageManager.instance.SafeTranslateText(guestButtonText, "login_btn_guest");
        LanguageManager.instance.SafeTranslateText(facebookButtonText, "login_btn_login");
        LanguageManager.instance.SafeTranslateText(tapToStartText, "login_tap_to_play");
        LanguageManager.instance.SafeTranslateText(facebookButtonSmallText, "login_sign_in");

    }
}
