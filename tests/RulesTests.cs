/*
 * Walks the Rules scene from the main menu through all twelve pages and checks the arrows, demo
 * sounds, links and the way back to the menu. ToRules waits out the menu and scene transitions
 * before returning the scene's RulesController.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests {
	static RulesController ToRules(Runner r) {
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 10, "MainMenu");
		r.Wait(3);
		r.Execute("press RulesClick");
		Harness.Until(r, () => Player.LoadedLevel == "Rules", 10, "Rules");
		r.Wait(2);
		return GameObject.Find("RootGameObject").GetComponent<RulesController>();
	}

	[Fact]
	public void RulesPagesStepRightWithTheirDemoSoundsLinksAndBackToTheMainMenu() {
		Runner r = Harness.Fresh();
		RulesController rc = ToRules(r);
		// The runner throws ArgumentException when the left arrow can't be pressed on the first
		// page.
		Assert.Throws<ArgumentException>(() => r.Execute("press ArrowPressLeft"));
		Assert.NotNull(GameObject.Find("PageArrowsMarker"));
		// Each demo page's animation reaches the frame its sound is timed on.
		var sounds = new Dictionary<int, AudioSource> { { 1, rc.segClickAS }, { 2, rc.spinClickAS }, { 3, rc.segClickAS },
			{ 8, rc.buttonClickAS }, { 9, rc.flashSoundAS }, { 10, rc.buttonClickAS } };
		// Eleven right presses step from page 0 to page 11. After each press the indicator's frame
		// must equal the page, and each page in the map must start its sound within three seconds.
		for (int page = 1; page < 12; page++) {
			r.Wait(0.3f);
			r.Execute("press ArrowPressRight");
			Assert.Equal(page, rc.pageNumberIndicatorPS.CurrentFrame);
			if (sounds.TryGetValue(page, out AudioSource s)) Harness.Until(r, () => s.isPlaying, 3, "page " + page + " sound");
		}
		Assert.Throws<ArgumentException>(() => r.Execute("press ArrowPressRight"));
		Assert.Null(GameObject.Find("PageArrowsMarker")); // the demo markers have faded off
		var output = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(output);
		// Console output is captured around the press because links are reported as a [url] line
		// on standard output. The finally restores the console even if the press throws.
		try { r.Execute("press CalteNoPress"); } finally { Console.SetOut(stdout); }
		Assert.Contains("[url] http://www.studio-one.example", output.ToString());
		r.Execute("press Page3Press");
		Assert.True(rc.brainGameSpinPS.gameObject.activeInHierarchy && !rc.creditsBGPS.gameObject.active);
		r.Execute("press MainMenuPress");
		Harness.Until(r, () => Player.LoadedLevel == "MainMenu", 5, "back to MainMenu");
	}
}
