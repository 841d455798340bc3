/*
 * Static front for social-gaming login. Login forwards a single request to galrerel's manager and
 * sets a pending flag. LoginSuccess and LoginFailed set the login state, clear the flag and raise
 * the optional callbacks.
 */
using miberen;
using System;

public static class SocialGamingManager{

    public enum LoginState
    {
        Unknown,
        LoggedIn,
        LoggedOut
    }

    /// <summary>
    /// Starts Unknown until a login or logout result arrives.
    /// </summary>
    static public LoginState loginState = LoginState.Unknown;

    static bool mPendingLogin = false;

    static public Action OnLoginSuccess = null;
    static public Action OnLoginFailed = null;
    static public galrerel.SocialGamingManager Instance { get { return galrerel.SocialGamingManager.Instance; } }
    
    static public void Login() {
        // While a login is pending, further calls are ignored; only LoginSuccess or LoginFailed
        // clears the flag.
        if (!mPendingLogin) {
            AbstractManager<galrerel.SocialGamingManager, SocialGamingConnector, galrerel.SocialGamingManager.Delegate>.Instance.Login(null);
            mPendingLogin = true;
        }
    }
    static public void LoginSuccess() {
        loginState      = LoginState.LoggedIn;
        mPendingLogin   = false;
        
        if (OnLoginSuccess != null)
            OnLoginSuccess();
    }

    static public void LoginFailed() {
        loginState      = LoginState.LoggedOut;
        mPendingLogin   = false;

        if (OnLoginFailed != null)
            OnLoginFailed();
    }

    /// <summary>
    /// Only the state changes; no callback fires and the pending flag is left as is.
    /// </summary>
    static public void Logout()
    {
        loginState = LoginState.LoggedOut;
    }
}
