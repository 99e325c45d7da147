/*
 * Static helpers that keep small user values in PlayerPrefs and copy some of them into StaticData.
 * Stored strings are cleared by writing an empty string rather than deleting the key. Booleans are
 * stored as the ints 1 and 0, and any nonzero value reads back as true. A missing key reads as an
 * empty string or 0, so it loads as empty or false. Some Save methods also update StaticData at
 * once, while others only write prefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataUtility
{
    /// <summary>
    /// Save apiSession to playerPrefs
    /// </summary>
    /// <param name="sessionId">sessionId value</param>
    public static void SaveSessionID(string sessionId)
    {
        PlayerPrefs.SetString("sessionID", sessionId);
    }

    /// <summary>
    /// Load apiSession to StaticData
    /// </summary>
    public static void LoadSessionID()
    {
        // A session that was never saved, or was removed, loads as an empty string.
        StaticData.apiSession = PlayerPrefs.GetString("sessionID");
    }

    public static void RemoveSessionID()
    {
        // The key stays present but empty, so LoadSessionID afterwards gives string.Empty.
        PlayerPrefs.SetString("sessionID", string.Empty);
    }

    public static void SaveFirstTimeInstall(string androidId)
    {
        // The flag is stored as the given id string, and any non-empty value counts as installed.
        PlayerPrefs.SetString("isFirstTimeInstall", androidId);
    }

    public static void DeleteFirstTimeInstall()
    {
        PlayerPrefs.SetString("isFirstTimeInstall", string.Empty);
    }

    /// <summary>
    /// Returns true when the key is missing or empty, which is also the state
    /// DeleteFirstTimeInstall leaves.
    /// </summary>
    public static bool LoadFirstTimeInstall()
    {
        bool isFirstTime = false;
        if (PlayerPrefs.GetString("isFirstTimeInstall") == null
            || PlayerPrefs.GetString("isFirstTimeInstall") == string.Empty)
        {
            isFirstTime = true;
        }
        else
        {
            isFirstTime = false;
        }

        return isFirstTime;
    }

    public static void SaveTutorialPopup(bool tutorialDone)
    {
        PlayerPrefs.SetInt("isTutorial", tutorialDone ? 1 : 0);
    }

    public static bool LoadTutorialPopup()
    {
        // An unsaved key reads as 0, so a new install reports the tutorial as not done.
        return PlayerPrefs.GetInt("isTutorial") == 0 ? false : true;
    }

    public static void SaveTutorialPrize(bool tutorialDone)
    {
        PlayerPrefs.SetInt("isTutorialPrize", tutorialDone ? 1 : 0);
    }

    public static bool LoadTutorialPrize()
    {
        return PlayerPrefs.GetInt("isTutorialPrize") == 0 ? false : true;
    }

    /// <summary>
    /// Resets only the in-memory StaticData fields; PlayerPrefs entries such as the session ID stay
    /// until their Remove methods are called.
    /// </summary>
    public static void RemoveStaticUserData()
    {
        StaticData.apiSession = string.Empty;
        StaticData.playerId = 0;
        StaticData.userMail = string.Empty;
        StaticData.playerMobile = string.Empty;
        StaticData.facebookId = string.Empty;
        StaticData.googleId = string.Empty;
        // Assigns a new list instead of clearing it, so any code still holding the old list keeps
        // its contents.
        StaticData.listStaticCurrency = new List<CurrencyData>();
        StaticData.loginType = EnumData.LoginType.empty;
    }

    public static void SaveNotificationID(string notificationId)
    {
        StaticData.notificationId = notificationId;
        // Unlike SaveSessionID, this updates StaticData as well as the prefs.
        PlayerPrefs.SetString("notificationID", notificationId);
    }

    /// <summary>
    /// Load notificationId to StaticData
    /// </summary>
    public static void LoadNotificationID()
    {
        StaticData.notificationId = PlayerPrefs.GetString("notificationID");
    }

    /// <summary>
    /// Remove notificationId from PlayerPrefs
    /// </summary>
    public static void RemoveNotificationID()
    {
        PlayerPrefs.SetString("notificationID", string.Empty);
    }

    public static void SaveDontShowBannerFlag(bool flag)
    {
        Debug.Log("Setting flag to " + flag);
        StaticData.isDontShowBannerOrVideo = flag;
        PlayerPrefs.SetInt("isDontShowBannerOrVideo", flag ? 1 : 0);
    }

    /// <summary>
    /// Only reads the stored flag; it does not set StaticData.isDontShowBannerOrVideo, so the
    /// caller must assign it.
    /// </summary>
    public static bool LoadDontShowBannerFlag()
    {
        return PlayerPrefs.GetInt("isDontShowBannerOrVideo") == 0 ? false : true;
    }

    public static void SaveIsNotFirstTimePlay(bool flag)
    {
        PlayerPrefs.SetInt("isNotFirstTimePlay", flag ? 1 : 0);
    }

    public static bool LoadIsNotFirstTimePlay()
    {
        return PlayerPrefs.GetInt("isNotFirstTimePlay") == 0 ? false : true;
    }
}
