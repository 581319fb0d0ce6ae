// Stand-in for the iOS Game Center plug-in (GameCenterBinding, GameCenterManager): a sign-in service, so it refuses sign-in.
using System;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterManager {
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	internal static void FailAuthentication(string error) { playerFailedToAuthenticate?.Invoke(error); }
}

public static class GameCenterBinding {
	public static bool isGameCenterAvailable() { return true; }
	/// <summary>Always refused: no player is signed in here.</summary>
	public static void authenticateLocalPlayer() {
		Debug.Log("Game Center: sign-in refused");
		GameCenterManager.FailAuthentication("Game Center sign-in is not available");
	}
	public static bool isPlayerAuthenticated() { return false; }
	public static string playerAlias() { return string.Empty; }
	public static void reportScore(long score, string leaderboardId) { Debug.Log("Game Center: not signed in, score " + score + " not reported to " + leaderboardId); }
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope scope, string leaderboardId) {
		Debug.Log("Game Center: not signed in, leaderboard " + leaderboardId + " not shown");
	}
}
