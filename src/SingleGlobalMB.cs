/*
 * Persistent object that calls Globals.OIQuit on application quit and, each frame after
 * burnInFrames frames, watches the screen's fullscreen flag. On a change it records the state,
 * forces fullscreen back when windowed mode is unsupported, saves the flag, and updates the main
 * menu's checkbox if that menu is present. On each scene load it destroys an object named
 * "PersistantGO" if that object is not itself.
 */
using UnityEngine;

public class SingleGlobalMB : MonoBehaviour 
{
	public int burnInFrames = 2;
	
	private	void Start () 
	{
		Object.DontDestroyOnLoad(transform.gameObject);
	}
	
	private void OnLevelWasLoaded(int level)
	{
		// GameObject.Find returns one match, so only one duplicate is removed per load.
		GameObject go = GameObject.Find("PersistantGO");
		
		if (go != null && go != this.gameObject)
			Destroy(go);
	}
	
	public void OnApplicationQuit()
	{
		Globals.OIQuit();
	}
	
	public void CheckResolutionChange()
	{		
		// Update counts burnInFrames down by one per frame; comparisons start once it reaches 0.
		if (burnInFrames == 0)
		{
			if (Screen.fullScreen != ResolutionController.screenFullScreen)
			{
				ResolutionController.screenFullScreen = Screen.fullScreen;

				if (!Screen.fullScreen && !ResolutionController.supportsWindowedMode)
				{
					ResolutionController.SetFullScreen(true);
				}

				SaveGame.SaveFullScreenMode(ResolutionController.screenFullScreen);
				
				GameObject go = GameObject.Find("RootGameObject");
				if (go != null) {
					MainMenuController mmc = go.GetComponent<MainMenuController>();
					if (mmc != null) {
						mmc.prefPopupRef.checkBoxRef.SetState(ResolutionController.screenFullScreen, false, true);
					}
				}
			}
		} else {
			burnInFrames--;
		}
	}
	
	private void Update()
	{
		CheckResolutionChange();
	}
	

}
