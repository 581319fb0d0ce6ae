/*
 * Holds game-wide constants, UI strings and platform flags, and works out data and save paths for
 * each platform. Globals' static constructor sets isIpad, isEditor and isDesktop from
 * Application.platform. Pathing's static constructor reads those flags, and the runtime runs
 * Globals' static constructor before that first access, so the flags are ready. Also provides a
 * fatal-error exit, a quit helper, and a keyboard hook for quitting and full-screen toggling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class Pathing {
	public static string dataDir;
	public static string levelDataFile;
	public static string garraniaSaveDir;
	public static string brandingDir;
	/// <summary>
	/// At most one branch applies, since each flag tests different platform values. On any other
	/// platform levelDataFile and dataDir stay null, while brandingDir and garraniaSaveDir are
	/// always set. brandingDir sits one folder above the data path.
	/// </summary>
	static Pathing() {
		if (Globals.isIpad) {
			levelDataFile = Application.dataPath + "/Raw/data.pak";
			dataDir = Application.dataPath + "/Raw/";
		} else if (Globals.isEditor) {
			levelDataFile = Application.dataPath + "/StreamingAssets/data.pak";
			dataDir = Application.dataPath + "/StreamingAssets/";
		} else if (Globals.isDesktop) {
			levelDataFile = Application.dataPath + "/data.pak";
			dataDir = Application.dataPath + "/";
		}	
		brandingDir = Application.dataPath + "/../branding/";
		garraniaSaveDir = Application.persistentDataPath + "/";		
	}
}

public class Globals 
{
	public const int GAME_VERSION = 1;
	public const int DATA_VERSION = 1;
	
	///  misc
	public const bool ACTIVE_WEB_LINKS_ALLOWED = true;
	public const bool LINKS_WEB_LINKS_ALLOWED = true;
	public static string FB_APP_ID = string.Empty;
	public static string TW_CONSUMER_KEY =  string.Empty;
	public static string TW_CONSUMER_SECRET =  string.Empty;	
	public const float MIN_LOAD_SEC = 1.0f;  // seconds to display any preloader screen, including fade-in/out
	public static string GC_POPUP_TITLE =  string.Empty;
	public static string GC_NOT_AVAIL_TEXT =  string.Empty;
	public static string TW_POPUP_TITLE =  string.Empty;
	
	/// login
	public static string TW_LOGIN_TITLE = "LOGIN TO TWITTER";
	public static string TW_LOGIN_MSG = "Please enter your Twitter username and password to login to Twitter";
	public static string TW_LOGIN_USERNAME_TEXT = "username";
	public static string TW_LOGIN_PASSWORD_TEXT = "password";
	
	/// login failed
	public static string TW_LOGIN_FAILED_TITLE = "TWITTER LOGIN FAILED";
	public static string TW_LOGIN_FAILED_MSG = "Please try again.";
	public static string TW_LOGIN_FAILED_BUTTON = "OK";
	
	// logout twitter
	public static string TW_LOGOUT_TITLE = "LOG OUT OF TWITTER";
	public static string TW_LOGOUT_MSG = "Log out of your Twitter account?";
	public static string TW_LOGOUT_BUT_CONFIRM = "OK";
	public static string TW_LOGOUT_BUT_CANCEL = "CANCEL";
		
	//logout fb
	public static string FB_LOGOUT_TITLE = "LOG OUT OF FACEBOOK";
	public static string FB_LOGOUT_MSG = "Log out of your Facebook account?";
	public static string FB_LOGOUT_BUT_CONFIRM = "OK";
	public static string FB_LOGOUT_BUT_CANCEL = "CANCEL";
	
	/// data
	public const string DEFAULT_PLAYER_NAME = "PLAYER";
	public const int MAX_LENGTH_PLAYERS_NAME = 10;
	
	/// resolution
	public const bool DEFAULT_FULL_SCREEN_MODE = false;	
	
	/// options
	public const bool DEFAULT_FULL_DICTIONARY = false;
	public const float DEFAULT_SFX_VOL = 0.75f;
	public const float DEFAULT_MUSIC_VOL = 0.25f;
	public const float SCENE_FADE_SPEED = 0.2f;
	public const int INIT_FRAME_WARMUP = 10;
	
	/// general
	public static bool isIpad;
	public static bool isEditor;
	public static bool isDesktop;
	public static bool gameInitRun = false;
	
	/// <summary>
	/// Created only when running on an iOS device, so it is null on every other platform; it holds
	/// caption, name, link and picture entries.
	/// </summary>
	public static Hashtable faceBookPostHT;
	
	static Globals()
	{											
			isIpad = Application.platform == RuntimePlatform.IPhonePlayer;
			// Desktop covers only the Windows and macOS standalone players; other platforms leave
			// all three flags false.
			isDesktop = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer;
			isEditor = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;
			if (isIpad) {
						faceBookPostHT = new Hashtable();
						faceBookPostHT.Add("caption", "About my game...");
						faceBookPostHT.Add("name", "Click here to learn about Garrania");
						faceBookPostHT.Add("link", "http://www.game-site.example/");
						faceBookPostHT.Add("picture", "http://www.game-site.example/gameassets/fbpicture.jpg");
			}				
	}
	
	/// an unhandable and fatal error has occured. dump a diagnostics and end the program.
	public static void FatalError(string str) {
		// The message is logged before quitting so the cause reaches the log; Unity ignores
		// Application.Quit inside the editor, so execution continues there.
		Debug.Log("***** FATAL ERROR - APPLICATION EXITING **** -> " + str);
		Application.Quit();
	}	
	
	/// <summary>
	/// Meant to be polled every frame, because GetKeyDown is true only on the frame the key goes
	/// down. Left Shift with Escape quits. F toggles full screen only while Left Shift is not held,
	/// so Shift+F does nothing.
	/// </summary>
	public static void GlobalKeyboardHandler() {
		if (Input.GetKey(KeyCode.LeftShift)) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		}
		else if (Input.GetKeyDown(KeyCode.F)) {
			ResolutionController.ToggleFullScreen(true);
		}		
	}
	
	public static void OIQuit(){
		 // Resets the saved screen settings to windowed 1024 by 768, then tries to open the
		 // preferences file under HOME for exclusive read. Any exception from that open is
		 // swallowed, and the stream is not stored.
		 string prefs = System.Environment.GetEnvironmentVariable("HOME") + "/Library/Preferences/unity.Example Studio.Garrania.plist";	
		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
		PlayerPrefs.SetInt("Screenmanager Resolution Height", 768);
		PlayerPrefs.SetInt("Screenmanager Resolution Width", 1024);
		try
		{
			System.IO.File.Open(prefs, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
		}
		catch{
		}			 
	}
}
