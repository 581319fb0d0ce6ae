/*
 * Decides at startup whether the game may run windowed, which needs a desktop of at least
 * 1280x960, and whether it may run fullscreen, which needs a 1024x768 mode in the display list. It
 * then applies the player's saved preference. Init runs once per session through the
 * Globals.gameInitRun flag, and the static flags it sets are what SetFullScreen,
 * CanToggleFullscreen and ToggleFullScreen read afterwards. iOS skips all checks and is treated as
 * fullscreen only.
 */
using UnityEngine;

public class ResolutionController {

    const int MIN_WIDTH_FOR_WINDOWED = 1280;
    const int MIN_HEIGHT_FOR_WINDOWED = 960;

    const int CANONICAL_WIDTH = 1024;
    const int CANONICAL_HEIGHT = 768;

    public static bool screenFullScreen = false;
    public static Resolution desktopResolution = new Resolution();
    public static bool supportsWindowedMode = false;
    public static bool supportsFullScreenMode = false;

    public static void Init() {
        // Guards against repeat calls so the mode flags and saved preference are applied only
        // once.
        if (Globals.gameInitRun) {
            return;
        }
        Globals.gameInitRun = true;

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            supportsFullScreenMode = true;
            screenFullScreen = true;
            supportsWindowedMode = false;
            return;
        }

        screenFullScreen = false;

        // because we might be forced into fullscreen
        SaveGame.EnsureLastPlayerFromFileLoaded();

        // For example 1920x1080 permits windowed mode, while 1280x800 fails the height check.
        desktopResolution = Screen.currentResolution;
        supportsWindowedMode = (desktopResolution.width >= MIN_WIDTH_FOR_WINDOWED && desktopResolution.height >= MIN_HEIGHT_FOR_WINDOWED);

        supportsFullScreenMode = false;
        foreach (Resolution resolution in Screen.resolutions) {
            if (resolution.width == CANONICAL_WIDTH && resolution.height == CANONICAL_HEIGHT) {
                supportsFullScreenMode = true;
                break;
            }
        }

        // The editor is exempt so development can continue on any monitor.
        if (!Application.isEditor && !supportsFullScreenMode && !supportsWindowedMode) {
            Globals.FatalError("Fullscreen at " + CANONICAL_WIDTH + "x" + CANONICAL_HEIGHT + " not supported and windowed desktop mode resolution isn't high enough, needs to be at least "+ MIN_WIDTH_FOR_WINDOWED +"x"+ MIN_HEIGHT_FOR_WINDOWED +".");
        }

        if (supportsFullScreenMode && SaveGame.playersFullScreenMode) {
            SetFullScreen(true);
        } else if (!supportsWindowedMode || SaveGame.playersFullScreenMode) {
            if (supportsFullScreenMode) {
                Debug.Log("3");
                SetFullScreen(true);
            }
        }
    }

    /// <summary>
    /// Only changes the screen when the requested mode differs from the current one and is
    /// supported; both modes use the 1024x768 size.
    /// </summary>
    public static void SetFullScreen(bool fullScreen) {
        bool screenActionRequired = false;
        if (fullScreen) {
            screenActionRequired = (supportsFullScreenMode && !screenFullScreen);
        }else {
            screenActionRequired = (supportsWindowedMode && screenFullScreen);
        }
        if (screenActionRequired) {
            Screen.SetResolution(CANONICAL_WIDTH, CANONICAL_HEIGHT, fullScreen);
            screenFullScreen = fullScreen;
        }
    }

    public static bool CanToggleFullscreen() {
        return supportsFullScreenMode && supportsWindowedMode;
    }

    public static void ToggleFullScreen(bool saveState) {
        if (CanToggleFullscreen()) {
            SetFullScreen(!screenFullScreen);
            // Persists the new mode only when asked, so a toggle can apply just for the session.
            if(saveState){
                SaveGame.SaveFullScreenMode(screenFullScreen);
            }
        }
    }
}
