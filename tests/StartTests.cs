using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void StartUpReachesTheMainMenuThroughTheSceneLoader() {
		Runner r = Harness.Fresh();
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
	}
}
