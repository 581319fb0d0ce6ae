/*
 * A persistent splash object that reaches each scene through an intermediate "Loading" scene.
 * Start keeps it across loads and loads MainMenu. LoadSceneBlendOn stores the target and fades the
 * sprite to white; FadeOnFinished then loads "Loading" with inLoadingScene set. The next
 * OnLevelWasLoaded frees unused assets, collects garbage and loads the stored target. After each
 * load the splash attaches under RootGameObject, and HideLoaderFadeOut fades it to clear and
 * deactivates it.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour 
{
	public delegate void FinishedFadingDelegate();
	
	public enum Scenes
	{
					MainMenu, Rules, BrainGame, TimeChallenge, FollowMyLead, WordFinder, Unknown
	}
	
	const string HANGER_OBJ = "RootGameObject";
	
	const string LOADING_SCENE = "Loading";
	
	
	//instance stuff
	private GameObject splashGO;
	private PackedSprite loadingPS;
	
	public static float loadInitTimeStamp;
	
	//static stuff
	private static Scenes sceneToLoad;
	
	private FinishedFadingDelegate fadeOffFinishedFunction;
	private FinishedFadingDelegate fadeOnFinishedFunction;
	
	/// <summary>
	/// Tells arrival in the loading scene, which triggers the second load, apart from arrival in
	/// the target scene.
	/// </summary>
	private bool inLoadingScene;
	
	void Start () 
	{
		splashGO = this.transform.gameObject;
		
		Object.DontDestroyOnLoad(this.transform.gameObject);
		sceneToLoad = Scenes.MainMenu;

		loadingPS = this.gameObject.GetComponent<PackedSprite>();
		inLoadingScene = false;
		
		LoadScene();
	}
	
	void OnLevelWasLoaded(int level)
	{
		GameObject go = GameObject.Find(HANGER_OBJ);
		// Attaching to the scene root follows each load. The splash is detached again before every
		// LoadLevel, because a child of a destroyed root would be destroyed with it.
		if (go) this.transform.parent = go.transform;
		
		if (inLoadingScene)
		{						
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			inLoadingScene = false;
			LoadScene();
		}
	}
	
	//public low level load
	public static void LoadLevel(Scenes sceneToLoad)
	{
		Application.LoadLevel(sceneToLoad.ToString());
	}
	
	public static void LoadLevel(BaseGameModeController.GameMode gameMode)
	{
		Application.LoadLevel(ConvertGameModeToScene(gameMode).ToString());
	}
	
	/// <summary>
	/// A mode not listed here gives Unknown; LoadLevel would then pass "Unknown" as a scene name,
	/// and LoadScene loads nothing for it.
	/// </summary>
	public static Scenes ConvertGameModeToScene(BaseGameModeController.GameMode gameMode)
	{
		switch (gameMode)
		{
		case BaseGameModeController.GameMode.BrainGame: 
			return Scenes.BrainGame;
		case BaseGameModeController.GameMode.FollowMyLead: 
			return Scenes.FollowMyLead;
		case BaseGameModeController.GameMode.WordFinder: 
			return Scenes.WordFinder;
		case BaseGameModeController.GameMode.TimeChallenge: 
			return Scenes.TimeChallenge;
		}
		
		return Scenes.Unknown;
	}
	
	//loader controls
	
	public void HideLoaderGraphic()
	{
		splashGO.SetActiveRecursively(false);	
	}
	
	public void HideLoaderFadeOut(float delay, float fadeTime, FinishedFadingDelegate fadeOutFinishedFunction)
	{
		this.fadeOffFinishedFunction = fadeOutFinishedFunction;
		
	    // When the fade ends, FadeOutFinished deactivates the splash and calls the stored
	    // callback.
	    FadeSprite.Do(loadingPS, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, fadeTime, delay, null, FadeOutFinished);	
	}
	
	private void FadeOutFinished(EZAnimation anim)
	{
		splashGO.SetActiveRecursively(false);
		if (fadeOffFinishedFunction != null) fadeOffFinishedFunction();
	}
	
	//enable and blend into level
	public  void LoadSceneBlendOn(float delay, float fadeTime, Scenes sceneToLoadAfterFade, FinishedFadingDelegate finishedFunction) 
	{
		fadeOnFinishedFunction = finishedFunction;
		
		sceneToLoad = sceneToLoadAfterFade;
		
		splashGO.SetActiveRecursively(true);
						
		FadeSprite.Do(loadingPS, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, fadeTime, delay, null, FadeOnFinished);
	}
	
	public  void LoadSceneBlendOn(float delay, float fadeTime, BaseGameModeController.GameMode gameModeToLoadAfterFade, FinishedFadingDelegate finishedFunction) 
	{		
		LoadSceneBlendOn(delay, fadeTime, ConvertGameModeToScene(gameModeToLoadAfterFade), finishedFunction);
	}
	
	public void FadeOnFinished(EZAnimation anim)
	{				
		// The callback runs before the loading scene is requested.
		if (fadeOnFinishedFunction != null) fadeOnFinishedFunction();
		
		inLoadingScene = true;
		
		splashGO.transform.parent = null;
		Application.LoadLevel(LOADING_SCENE);
	}
	
	//private
	private void LoadScene()
	{	
		loadInitTimeStamp = Time.time;
		
		splashGO.SetActiveRecursively(true);	
		splashGO.transform.parent = null;
		
		// Unknown matches no case, so nothing loads and the splash stays active.
		switch (sceneToLoad)
		{
			case Scenes.MainMenu: 		Application.LoadLevel("MainMenu"); break;
			case Scenes.Rules: 			Application.LoadLevel("Rules"); break;
			case Scenes.BrainGame: 		Application.LoadLevel("BrainGame"); break;
			case Scenes.TimeChallenge: 	Application.LoadLevel("TimeChallenge"); break;
			case Scenes.FollowMyLead: 	Application.LoadLevel("FollowMyLead"); break;
			case Scenes.WordFinder: 	Application.LoadLevel("WordFinder"); break;
		}
	}
	
}
