using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class BrandingController : MonoBehaviour
{
	public int numToShow;                       //  The number of images to show
	private OIExternalImage[] externalImages;       //  The array of Images
	public bool allLoaded;                      //  True if all the images have loaded ok
	
	public PackedSprite loadingPS;              //  The loading indicator sprite
	
	private GameObject rootGameObject;          //  The root GO. so we can add components

	private static int NUM_TO_LOOK_FOR = 10;            //  The number of iamges we'll try to find
	
	private static float TIME_VISIBLE_SEC = 3.0f;       //  The time that a splash image should stay visible without fading time (x2)
	private static float BLEND_SPEED = 0.6f;            //  How fast the images are to blend in and out 

	private List<int> finalOrderList;

	private int masterIndex;
	
	/// <summary>
	/// Setting allLoaded keeps Update from reading externalImages, which is still null on these
	/// paths.
	/// </summary>
	void LoadEscape() {
		BringInLoadingScreen(true);
		this.allLoaded = true;
	}
	
	// Use this for initialization
	void Start () {

		ResolutionController.Init();

		this.masterIndex = 0;

		this.allLoaded = false;
		this.numToShow = 0;

		this.finalOrderList = new List<int>();

		this.rootGameObject = GameObject.Find("RootGameObject");
				
		// Check if we have a Branding Directory. If not we can just load the first level now
		if (!Directory.Exists(Pathing.brandingDir)) { LoadEscape(); return; }
		
		// Get a list of Splash images
		String[] jpgNames = Directory.GetFiles(Pathing.brandingDir, "splash*.jpg");
		String[] pngNames = Directory.GetFiles(Pathing.brandingDir, "splash*.png");
		
		List<String> compList = new List<String>();
		compList.AddRange( jpgNames );
		compList.AddRange( pngNames );

		String[] fileNames = compList.ToArray();
		
		String[] fileNamesWithoutExt = new String[fileNames.Length];
		
		for (int i=0; i< fileNamesWithoutExt.Length; i++) {
			// Drop the extension so "splash3.jpg" and "splash3.png" both compare as "splash3".
			fileNamesWithoutExt[i] = Path.ChangeExtension(Path.GetFileName(fileNames[i]), null);
		}
		
		//  If we don't find any image then just move onto the game.
		if (fileNamesWithoutExt.Length == 0) {
			LoadEscape(); return;
		}

		// Look for splash0.jpg up to the NUM_TO_LOOK_FOR number.
		List<int> tempNumList = new List<int>();
		
		int x=0;
		StringBuilder tempSB = new StringBuilder(200);
		
		// Try splash0 to splash9 in order, skipping gaps. Stop early once every found file has
		// been matched, so a folder of 2 files ends the scan after both are found.
		for (x=0;x<NUM_TO_LOOK_FOR;x++) {
			if (tempNumList.Count >= fileNamesWithoutExt.Length)  
				break;

			tempSB.Length = 0;
			tempSB.Append("splash");
			tempSB.Append(x);

			for (int i=0;i<fileNamesWithoutExt.Length;i++) {
				// Take the first match only. JPG names were added to the list before PNG names, so
				// splash3.jpg wins over splash3.png.
				if (fileNamesWithoutExt[i].Equals(tempSB.ToString())) {
					tempNumList.Add(i);
					break;
				}
			}

		} //  for NUM_TO_LOOK_FOR


		//  Setup our sprite objects, etc..
		externalImages = new OIExternalImage[tempNumList.Count];
		for (int i=0;i<externalImages.Length;i++) {
			//  Setup the forst
			externalImages[i] = rootGameObject.AddComponent<OIExternalImage>();
			
			tempSB.Length = 0;
			tempSB.Append("file://"); 
			tempSB.Append(fileNames[tempNumList[i]]);
			
			//  Start the image loading in a co-routine
			StartCoroutine(externalImages[i].LoadImage(tempSB.ToString()));
			
		}

	}

	void Update () {
		//  Check to see if we've loaded all the images
		if (!allLoaded) {
			bool tempAllLoaded = true;
			
			for (int i=0; i<externalImages.Length; i++) {
				if (!externalImages[i].completed) {
					tempAllLoaded = false;
					break;
				}
			}
			
			if (tempAllLoaded) {
				allLoaded = true;
				SetupLoadedImages();
			}
			
		}
		
		Globals.GlobalKeyboardHandler();

	}

	//  Once all images are loaded then show them for an appropriate amount of time ++ blending
	void SetupLoadedImages() {

		this.finalOrderList = new List<int>();

		// Images that finished but failed to load are left out, so the show index runs over
		// finalOrderList and not over externalImages.
		for (int i=0; i < externalImages.Length; i++) {
			if (externalImages[i].loadedOK) {
				this.finalOrderList.Add(i);
			}
		}

		float baseZ = 50.0f;

		for (int i=0; i < finalOrderList.Count; i++) {
			GameObject go = externalImages[finalOrderList[i]].spriteGO;
			Transform tra = go.transform;

			tra.localPosition = new Vector3(tra.localPosition.x, tra.localPosition.y, baseZ);

			// Each later image gets a z 0.5 smaller than the one before (50, 49.5, 49 ...) so the
			// images never share a depth.
			baseZ = baseZ - 0.5f;

		}

		if (finalOrderList.Count > 0) {
			// The first image fades in with no delay; masterIndex is 0 here.
			BlendInImage(externalImages[finalOrderList[masterIndex]].spritePS, 0.0f);
		} else {
			BringInLoadingScreen(true);
		}
	}

	/// <summary>
	/// The anim argument is never read, so the direct call with null is fine.
	/// </summary>
	void FadeInFinishedLoading(EZAnimation anim) {

		if (externalImages != null) {
			for (int i=0;i<externalImages.Length;i++) {
				// Release the images before UnloadUnusedAssets so their assets count as unused.
				externalImages[i].CleanUp();
			}
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();

		Application.LoadLevel("InitialScene");
	}

	void BringInLoadingScreen(bool auto) {
		//  Turn the Loading image on, start it blacked out, and fade it to White
		loadingPS.transform.gameObject.active = true;

		if (auto) {
			//  IF there are no images just load the loading screen automatically
			loadingPS.SetColor(Color.white);
			FadeInFinishedLoading(null);
		} else {
			// Without auto, the loading sprite waits TIME_VISIBLE_SEC so the last splash stays up,
			// then fades in over BLEND_SPEED before the scene loads.
			loadingPS.SetColor(Color.clear);
			FadeSprite.Do(loadingPS, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, BLEND_SPEED, TIME_VISIBLE_SEC, null, FadeInFinishedLoading);
		}
	}

	/// <summary>
	/// The previous image is hidden only after the next one has fully faded in over it. Each image
	/// holds for TIME_VISIBLE_SEC before the next fade starts.
	/// </summary>
	void FadeInFinished(EZAnimation anim) {

		if (masterIndex > 0) {
			externalImages[ finalOrderList[masterIndex-1] ].spriteGO.active = false;
		}

		masterIndex++;

		if (masterIndex >= finalOrderList.Count) {
			BringInLoadingScreen(false);
			return;
		}

		BlendInImage( externalImages[finalOrderList[masterIndex]].spritePS, TIME_VISIBLE_SEC );

	}

	void BlendInImage(PackedSprite ps, float delay) {
		ps.SetColor(Color.clear);
		ps.transform.gameObject.active = true;

		FadeSprite.Do(ps, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, BLEND_SPEED, delay, null, FadeInFinished);
	}
	
	public void OnApplicationQuit() {
		Globals.OIQuit();
	}
	
}
