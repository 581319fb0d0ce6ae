// Stand-in for the iOS Facebook and Twitter plug-in (FacebookBinding, TwitterBinding, SocialNetworkingManager): sign-in services, so they refuse sign-in and post nothing.
using System;
using System.Collections;
using UnityEngine;

public static class SocialNetworkingManager {
	public static event Action facebookLogin;
	public static event Action<string> facebookLoginFailed;
	public static event Action facebookDidLogoutEvent;
	public static event Action<string> facebookReceivedUsername;
	public static event Action<string> facebookUsernameRequestFailed;
	public static event Action facebookDialogCompleted;
	public static event Action facebookDialogDidntComplete;
	public static event Action<string> facebookDialogFailed;
	public static event Action twitterLogin;
	public static event Action<string> twitterLoginFailed;
	public static event Action<object> twitterRequestDidFinishEvent;
	public static event Action<string> twitterRequestDidFailEvent;

	internal static void FacebookLoginFailed(string error) { facebookLoginFailed?.Invoke(error); }
	internal static void FacebookUsernameRequestFailed(string error) { facebookUsernameRequestFailed?.Invoke(error); }
	internal static void FacebookDidLogout() { facebookDidLogoutEvent?.Invoke(); }
	internal static void FacebookDialogFailed(string error) { facebookDialogFailed?.Invoke(error); }
	internal static void TwitterLoginFailed(string error) { twitterLoginFailed?.Invoke(error); }
	internal static void TwitterRequestFailed(string error) { twitterRequestDidFailEvent?.Invoke(error); }
}

public static class FacebookBinding {
	public static void init(string appId) {}
	public static bool isLoggedIn() { return false; }
	public static void login() {
		Debug.Log("Facebook: sign-in refused");
		SocialNetworkingManager.FacebookLoginFailed("Facebook sign-in is not available");
	}
	public static void logout() { SocialNetworkingManager.FacebookDidLogout(); }
	public static void getLoggedinUsersName() { SocialNetworkingManager.FacebookUsernameRequestFailed("not logged in"); }
	public static void showPostMessageDialogWithOptions(Hashtable options) { SocialNetworkingManager.FacebookDialogFailed("not logged in"); }
}

public static class TwitterBinding {
	public static void init(string consumerKey, string consumerSecret) {}
	public static bool isLoggedIn() { return false; }
	public static string loggedInUsername() { return string.Empty; }
	public static void login(string username, string password) {
		Debug.Log("Twitter: sign-in refused for " + username);
		SocialNetworkingManager.TwitterLoginFailed("Twitter sign-in is not available");
	}
	public static void logout() {}
	public static bool isTweetSheetSupported() { return false; }
	public static bool canUserTweet() { return false; }
	public static void postStatusUpdate(string status) { SocialNetworkingManager.TwitterRequestFailed("not logged in"); }
	public static void showTweetComposer(string status, string pathToImage = null) { Debug.Log("Twitter: not logged in, nothing posted"); }
}
