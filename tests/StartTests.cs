/*
 * Checks that a fresh start reaches the main menu through its loader scenes. It also checks that
 * loading a scene that brings its own persistent object still leaves exactly one, the one kept
 * from before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void StartUpReachesTheMainMenuThroughTheSceneLoader() {
		Runner r = Harness.Fresh();
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
		Assert.NotNull(GameObject.Find("RootGameObject").GetComponent<MainMenuController>());
	}

	[Fact]
	public void SingleGlobalMBKeepsOnePersistentObjectAcrossLoads() {
		Runner r = Harness.Fresh();
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
		GameObject kept = GameObject.Find("PersistantGO");
		Application.LoadLevel("InitialScene");   // a second PersistantGO comes with the scene
		r.Frames(2);
		var persistent = Player.Objects.Where(o => o.name == "PersistantGO").ToList();
		Assert.Single(persistent);
		Assert.Same(kept, persistent[0]);
	}
}
