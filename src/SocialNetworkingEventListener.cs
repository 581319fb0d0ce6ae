using UnityEngine;


public class SocialNetworkingEventListener : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read it without a reference. It stays empty until a name
    /// arrives, and is emptied again after a failed login or a logout.
    /// </summary>
    public static string facebookCurrentUsersName = string.Empty;


    void Awake()
    {
        // Listen to all events
        SocialNetworkingManager.facebookLogin += facebookLogin;
        SocialNetworkingManager.facebookLoginFailed += facebookLoginFailed;
        SocialNetworkingManager.facebookDidLogoutEvent += facebookDidLogoutEvent;
        SocialNetworkingManager.facebookReceivedUsername += facebookReceivedUsername;
        SocialNetworkingManager.facebookUsernameRequestFailed += facebookUsernameRequestFailed;
    }


    void OnDisable()
    {
    }


    void OnDestroy()
    {
        // Stop listening, so the static events keep no handlers of a destroyed listener
        SocialNetworkingManager.facebookLogin -= facebookLogin;
        SocialNetworkingManager.facebookLoginFailed -= facebookLoginFailed;
        SocialNetworkingManager.facebookDidLogoutEvent -= facebookDidLogoutEvent;
        SocialNetworkingManager.facebookReceivedUsername -= facebookReceivedUsername;
        SocialNetworkingManager.facebookUsernameRequestFailed -= facebookUsernameRequestFailed;
    }


    #region Facebook Events

    /// <summary>
    /// Only requests the name; the field changes later, when the name arrives or the request fails.
    /// </summary>
    void facebookLogin()
    {
        // request the logged in user's name
        FacebookBinding.getLoggedinUsersName();
    }


    void facebookLoginFailed( string error )
    {
        facebookCurrentUsersName = string.Empty;
    }


    void facebookDidLogoutEvent()
    {
        facebookCurrentUsersName = string.Empty;
    }


    void facebookReceivedUsername( string username )
    {
        facebookCurrentUsersName = username;
    }


    void facebookUsernameRequestFailed( string error )
    {
        // if we couldnt get the username but we are logged in, just put a holder in
        if( FacebookBinding.isLoggedIn() )
            facebookCurrentUsersName = "LOGGED IN";
        else
            facebookCurrentUsersName = "LOGGED OUT";
    }

    #endregion

}
