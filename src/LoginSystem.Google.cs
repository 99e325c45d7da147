/*
 * Google Play sign-in for the login flow. Each entry point calls GoogleSignIn with a different
 * LoginSystem continuation. If the game service is already connected, the callback runs at once.
 * Otherwise the callback is parked in a static field until a connect or disconnect event arrives.
 * GoogleSignInResult unhooks both handlers and clears the field before invoking, so each parked
 * callback runs at most once. The loading rotation is turned on here but not turned off.
 */
using System;

public partial class LoginSystem
{
    #region google sign in

    /// <summary>
    /// Pending callback. A second sign-in request before an answer replaces it, so only the latest
    /// caller gets the result.
    /// </summary>
    static Action<bool> googleSignInCallback;

    void GoogleLoginSDK()
    {
        GoogleSignIn(AuthGoogleLogin);
    }

    void ReGoogleLoginSDK()
    {
        GoogleSignIn(ReAuthGoogleLogin);
    }

    void ReGoogleLoginSDKAlt()
    {
        GoogleSignIn(ReAuthGoogleLoginAlt);
    }

    /// <summary>
    /// Signs in to Google Play games. The callback gets true when an account is connected
    /// (GooglePlayManager.Instance.player is then the account), false when the sign-in was cancelled or failed.
    /// </summary>
    public static void GoogleSignIn(Action<bool> callback)
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        if (UM_GameServiceManager.Instance.IsConnected)
        {
            callback(true);
            return;
        }

        googleSignInCallback = callback;

        // Removing before adding keeps a single subscription per event, even when sign-in is
        // requested again while waiting.
        UM_GameServiceManager.OnPlayerConnected -= GooglePlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= GooglePlayerDisconnected;
        UM_GameServiceManager.OnPlayerConnected += GooglePlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += GooglePlayerDisconnected;

        UM_GameServiceManager.Instance.Connect();
    }

    static void GooglePlayerConnected()
    {
        GoogleSignInResult(true);
    }

    static void GooglePlayerDisconnected()
    {
        GoogleSignInResult(false);
    }

    static void GoogleSignInResult(bool success)
    {
        UM_GameServiceManager.OnPlayerConnected -= GooglePlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= GooglePlayerDisconnected;

        Action<bool> callback = googleSignInCallback;
        googleSignInCallback = null;

        if (callback != null)
        {
            callback(success);
        }
    }

    #endregion
}
