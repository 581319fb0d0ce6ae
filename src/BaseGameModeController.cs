using System;
using UnityEngine;

public class BaseGameModeController : MonoBehaviour {

	// This enum should mirror the SceneLoader.Scenes ENUM
	public enum GameMode {
		BrainGame,
		TimeChallenge,
		FollowMyLead,
		WordFinder,
		/// <summary>
		/// Len must stay last so its value equals the number of modes before it (4, matching
		/// NUM_GAME_MODES).
		/// </summary>
		Len,         //  Special, Do Not Remove
	};
	
	// This enum should mirror the SceneLoader.Scenes ENUM
	public enum DetailedGameMode {
		BrainGame,
		TimeChallenge5mins,
		TimeChallenge10mins,
		TimeChallenge15mins,
		TimeChallenge30mins,
		FollowMyLead5mins,
		FollowMyLead10mins,
		FollowMyLead15mins,
		FollowMyLead30mins,
		WordFinder5mins,
		WordFinder10mins,
		WordFinder15mins,
		WordFinder30mins,
		/// <summary>
		/// Len must stay last so its value counts the detailed modes.
		/// </summary>
		Len       //  Special, Do Not Remove
	};



	/// <summary>
	/// This must equal GameMode.Len; add a mode and both change.
	/// </summary>
	public const int NUM_GAME_MODES = 4;

	public Board				boardRef;					//  The board reference
	public GameMode				gameMode; 					//  The Gamemode for THIS level
	public UIManager			uiManager;					//  A reference to the UIManager. We should search for it using FindObjetWithTag("UIManager)
	public AudioSource 			wheelSpinAS;				//  The wheel spin start sound
	public AudioSource [] 		wheelSpinStopAS;			//  The wheel spin end sound

	protected string		BLANK_ZERO_STRING = "0";	//  Used to created a Zero filled string
	protected string		BLANK_ZERO_PERCENT_STRING = "0%";  //  Used to created a Zero filled percentage string
	
	protected GameObject	splashScreenGO;				//  A reference to the Scene Loader object.
	
	protected SceneLoader	sceneLoader;				//  A reference to the Loading screen script
		
	// --------------------------------------------------------------------------------------------------------------
	public static DetailedGameMode GetDetailedGameMode(GameMode gm, int timeLimitMinues) {
		switch (gm) {
		case GameMode.BrainGame:
			return DetailedGameMode.BrainGame;
			
		case GameMode.TimeChallenge:
			
			if (timeLimitMinues == 5) {
				return DetailedGameMode.TimeChallenge5mins;
			} else if (timeLimitMinues == 10) {
				return DetailedGameMode.TimeChallenge10mins;
			} else if (timeLimitMinues == 15) {
				return DetailedGameMode.TimeChallenge15mins;
			} else if (timeLimitMinues == 30) {
				return DetailedGameMode.TimeChallenge30mins;
			}
			
			break;
		case GameMode.FollowMyLead:
			if (timeLimitMinues == 5) {
				return DetailedGameMode.FollowMyLead5mins;
			} else if (timeLimitMinues == 10) {
				return DetailedGameMode.FollowMyLead10mins;
			} else if (timeLimitMinues == 15) {
				return DetailedGameMode.FollowMyLead15mins;
			} else if (timeLimitMinues == 30) {
				return DetailedGameMode.FollowMyLead30mins;
			}
			break;
			
		case GameMode.WordFinder:
			if (timeLimitMinues == 5) {
				return DetailedGameMode.WordFinder5mins;
			} else if (timeLimitMinues == 10) {
				return DetailedGameMode.WordFinder10mins;
			} else if (timeLimitMinues == 15) {
				return DetailedGameMode.WordFinder15mins;
			} else if (timeLimitMinues == 30) {
				return DetailedGameMode.WordFinder30mins;
			}
			break;
		}
		
		return DetailedGameMode.BrainGame;
	}





	// --------------------------------------------------------------------------------------------------------------
	public void Awake() {
		this.splashScreenGO = GameObject.Find("LoadingPS");
		
		// With no "LoadingPS" object in the scene, sceneLoader stays null and scene changes fall
		// back to an unblended load.
		if (this.splashScreenGO != null) {
			this.sceneLoader = this.splashScreenGO.GetComponent<SceneLoader>();
		}
	}
	
	// --------------------------------------------------------------------------------------------------------------
	// Use this for initialization
	public void Start() {
		// Every element of wheelSpinStopAS must be assigned, or this throws on the null entry.
		for (int i=0; i<wheelSpinStopAS.Length; i++) {
			wheelSpinStopAS[i].volume = 0.3f;
		}
	}
	
	// --------------------------------------------------------------------------------------------------------------
	// Update is called once per frame
	public void Update() {
		Globals.GlobalKeyboardHandler();
	}
	
	// --------------------------------------------------------------------------------------------------------------
	// virtual function for the word validation to call. We need to override this in chidlren
	public virtual void WordSubmitted(WordData word, Segment[] wordSegList) {}
	
	// --------------------------------------------------------------------------------------------------------------
	// virtual function for the word validation to call. We need to override this in chidlren
	public virtual void 	WordSubmitionFailedUnknownWord(string wordStr, Segment[] wordSegList) {}
	
	// --------------------------------------------------------------------------------------------------------------
	// virtual function for the word validation to call. We need to override this in chidlren
	public virtual void WordSubmitionFailedRepeatedWord(string wordStr, Segment[] wordSegList) {}
	
	// --------------------------------------------------------------------------------------------------------------
	// virtual function for the word validation to call. We need to override this in chidlren
	public virtual void SingleWheelFinishedWhizzing() {}
		
	// --------------------------------------------------------------------------------------------------------------
	public virtual Level GetLevel() {	return null; }
	
	// --------------------------------------------------------------------------------------------------------------
	// Overridden by chidlren if they need to.
	public virtual void HintFinished() {}
		
	// --------------------------------------------------------------------------------------------------------------
	// Overridden by chidlren if they need to.
	public virtual void 	SetPlayerWordDisplay(String word) {}
	
	// --------------------------------------------------------------------------------------------------------------
	public virtual void DealWithSegmentClick(Segment seg) {}
	
	
	// --------------------------------------------------------------------------------------------------------------
	protected void ReturnToMainMenu() {

		// Use the blended transition when a SceneLoader exists; otherwise load the menu directly.
		if (this.sceneLoader != null) {
			this.sceneLoader.LoadSceneBlendOn(0.0f, 0.2f, SceneLoader.Scenes.MainMenu, null);
		} else {
			SceneLoader.LoadLevel(SceneLoader.Scenes.MainMenu);
		}

	}

	// --------------------------------------------------------------------------------------------------------------
	protected void ReloadLevel() {

		// Reloads the scene for this level's own gameMode, so gameMode must be set correctly on
		// each level.
		if (this.sceneLoader != null) {
			this.sceneLoader.LoadSceneBlendOn(0.0f, 0.2f, this.gameMode, null);
		} else {
			SceneLoader.LoadLevel(this.gameMode);
		}

	}
	
	
	// --------------------------------------------------------------------------------------------------------------
	// set the starting positions of the wheels
	protected void RandomiseWheelPositions() {
		
		// Assumes the board has at least 7 wheel scripts; fewer throws an index error.
		for (int i=0; i< Board.NUM_WHEELS; i++) {
			// Positions are set instantly (no animation, zero time) so the board starts already
			// scrambled.
			this.boardRef.wheelScripts[i].RotateToPosition( OIUtils.GetRandomNumber(0, 5), false, 0.0f, null );
		}
	}
	
	// --------------------------------------------------------------------------------------------------------------
	public void WheelSpinSound() {
		// Vary pitch so repeated spins don't sound identical. For example, a random 12 gives 0.85
		// + 0.12 = 0.97.
		wheelSpinAS.pitch = 0.85f + OIUtils.GetRandomNumber(0, 30) / 100.0f;
		wheelSpinAS.Play();
	}
	
	// --------------------------------------------------------------------------------------------------------------
	public void WheelSpinStopSound(int wheelNum) {
		// wheelNum must be a valid index into wheelSpinStopAS. Each wheel has its own source so
		// stops that overlap don't cut each other off.
		wheelSpinStopAS[wheelNum].pitch = 0.85f + OIUtils.GetRandomNumber(0, 30) / 100.0f;
		wheelSpinStopAS[wheelNum].Play();
	}
	
}
