/*
 * Runs startup work once when loaded. If any command-line argument is "-delete-all-save-data", the
 * save directory is emptied, and then resolution handling is initialised. On iPad it also signs in
 * to Game Center when it is available. It then initialises Facebook and Twitter with stored
 * credentials and sets up a rating prompt.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class GameInitialiser : MonoBehaviour
{
		// Called when the script instance is being loaded
		private void Awake ()
		{
				// Process program arguments
				string[] args = Environment.GetCommandLineArgs ();
				// Every argument is checked, so the flag works in any position.
				for (int i = 0; i < args.Length; ++i) {
						if (args [i].Equals ("-delete-all-save-data")) {
								OIUtils.DeleteAllFilesInDirectory (Pathing.garraniaSaveDir);
						}
				}
				
				ResolutionController.Init ();


				if (Globals.isIpad) {
						// Social
						if (GameCenterBinding.isGameCenterAvailable ()) {
								GameCenterBinding.authenticateLocalPlayer ();
						}
			
						FacebookBinding.init (Globals.FB_APP_ID);
						if (FacebookBinding.isLoggedIn ()) {
								FacebookBinding.getLoggedinUsersName ();
						}
			
						TwitterBinding.init (Globals.TW_CONSUMER_KEY, Globals.TW_CONSUMER_SECRET);
						EtceteraBinding.askForReview (3, 0, "Like Garrania?", "If you enjoy playing Garrania please consider rating it 5 stars! Thank you!", "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=APP_STORE_ID_PLACEHOLDER&type=Purple+Software");
				}
		}
}
