// The start's scenes: a builder for every scene name the game loads, each making that scene's objects as its scene file would.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	public static void RegisterAll() {
		Player.RegisterScene(Runner.FirstScene, Branding);
		Player.RegisterScene("InitialScene", InitialScene);
		Player.RegisterScene("Loading", Loading);
		RegisterMainMenu();
		RegisterRules();
		RegisterBoardScenes();
		RegisterBrainGame();
	}

	/// <summary>The branding splash scene: its controller shows the splash images found in the branding folder, then the loading sprite.</summary>
	static void Branding() {
		GameObject root = Obj("RootGameObject");
		var bc = root.AddComponent<BrandingController>();
		bc.loadingPS = Add<PackedSprite>("LoadingPS", root.transform);
		bc.loadingPS.gameObject.active = false;
	}

	/// <summary>The first game scene: the initialiser, the persistent object and the scene loader with its loading sprite.</summary>
	static void InitialScene() {
		GameObject root = Obj("RootGameObject");
		root.AddComponent<GameInitialiser>();
		Obj("PersistantGO").AddComponent<SingleGlobalMB>();
		GameObject loading = Obj("LoadingPS");
		loading.AddComponent<PackedSprite>();
		loading.AddComponent<SceneLoader>();
	}

	/// <summary>The empty scene the loader passes through between two scenes.</summary>
	static void Loading() {
		Obj("RootGameObject");
	}
}
