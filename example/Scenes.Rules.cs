// The start's Rules scene builders.
using System.Linq;
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterRules() {
		Player.RegisterScene("Rules", Rules);
	}

	/// <summary>
	/// A rules sprite named after its field, with one animation a given frame count (frames as the controller's
	/// SetCurFrame calls and sound snoopers index them). Demo animations loop, as a help page's demos replay.
	/// </summary>
	static PackedSprite RulesSprite(string name, Transform parent, bool loop, params int[] frames) {
		PackedSprite ps = Add<PackedSprite>(name, parent);
		if (frames.Length > 0) {
			ps.animations = new UVAnimation[frames.Length];
			for (int i = 0; i < frames.Length; i++) ps.animations[i] = new UVAnimation(i.ToString(), frames[i]) { loopCycles = loop ? -1 : 0 };
		}
		return ps;
	}

	/// <summary>A web link: the link's picture and its address text, both buttons that open the address.</summary>
	static (UIButton picture, UIButton text) WebLink(RulesController rc, string method, string address, Transform pictures, Transform texts) {
		UIButton text = Button(rc, method, texts);
		text.gameObject.AddComponent<SpriteText>().Text = address;
		return (Button(rc, method, pictures), text);
	}

	/// <summary>
	/// The rules scene: the help popup slides in carrying the five page backgrounds (brain game, letter scores, follow my lead,
	/// word finder, credits) with each page's demo sprites and rules text under them, the page indicator, arrows and page
	/// buttons (Page1Press..Page12Press); the return button sits below; two demo markers point out the paging and fade.
	/// </summary>
	static void Rules() {
		GameObject root = Obj("RootGameObject");
		var rc = root.AddComponent<RulesController>();
		Transform popup = (rc.helpPopupPS = RulesSprite("helpPopupPS", root.transform, false)).transform;

		rc.pageNumberIndicatorPS = RulesSprite("pageNumberIndicatorPS", popup, false, 12);
		for (int i = 1; i <= 12; i++) Button(rc, "Page" + i + "Press", rc.pageNumberIndicatorPS.transform);
		rc.leftButton = Button(rc, "ArrowPressLeft", popup);
		rc.rightButton = Button(rc, "ArrowPressRight", popup);
		foreach (var (marker, seconds) in new[] { ("PageArrowsMarker", 3), ("PageButtonsMarker", 5) }) {
			GameObject m = RulesSprite(marker, popup, false).gameObject;
			var dm = m.AddComponent<DemoMarkerScript>();
			dm.startSeconds = seconds;
			dm.fadeOffTime = 0.5f;
		}

		// Brain game pages 0 to 5.
		Transform bg = (rc.brainGameBGPS = RulesSprite("brainGameBGPS", popup, false)).transform;
		rc.brainGameRulesTextPS = RulesSprite("brainGameRulesTextPS", bg, false, 9);
		rc.brainGameTestPS = RulesSprite("brainGameTestPS", bg, true, 10, 10);
		rc.brainGameTypePS = RulesSprite("brainGameTypePS", bg, true, 10, 10, 10);
		rc.brainGameSpinPS = RulesSprite("brainGameSpinPS", bg, true, 26, 26);
		rc.brainGameDentPS = RulesSprite("brainGameDentPS", bg, true, 23);
		rc.brainGameArrowSpinPS = RulesSprite("brainGameArrowSpinPS", bg, true, 10, 10);
		rc.brainGameArrowEnter1PS = RulesSprite("brainGameArrowEnter1PS", bg, true, 10);
		rc.brainGameArrowEnter2PS = RulesSprite("brainGameArrowEnter2PS", bg, true, 10);
		rc.brainGameArrowClear1PS = RulesSprite("brainGameArrowClear1PS", bg, true, 10);
		rc.brainGameArrowClear2PS = RulesSprite("brainGameArrowClear2PS", bg, true, 10);

		// Letter scores, page 6.
		bg = (rc.letterScoresBGPS = RulesSprite("letterScoresBGPS", popup, false)).transform;
		rc.letterScoresRulesTextPS = RulesSprite("letterScoresRulesTextPS", bg, false);

		// Follow my lead pages 7 and 8.
		bg = (rc.followMyLeadBGPS = RulesSprite("followMyLeadBGPS", popup, false)).transform;
		rc.followMyLeadRulesTextPS = RulesSprite("followMyLeadRulesTextPS", bg, false, 3);
		rc.followMyLeadRatsTextPS = RulesSprite("followMyLeadRatsTextPS", bg, true, 10);
		rc.followMyLeadRatsPS = RulesSprite("followMyLeadRatsPS", bg, true, 10);
		rc.followMyLeadArrowPS = RulesSprite("followMyLeadArrowPS", bg, true, 10);
		rc.followMyLeadPassButtonPS = RulesSprite("followMyLeadPassButtonPS", bg, true, 10);

		// Word finder pages 9 and 10: the bottom-left text plays once and page 10 holds its last frame (30).
		bg = (rc.wordFinderBGPS = RulesSprite("wordFinderBGPS", popup, false)).transform;
		rc.wordFinderRulesTextPS = RulesSprite("wordFinderRulesTextPS", bg, false, 3);
		rc.wordFinderBLTextAnimPS = RulesSprite("wordFinderBLTextAnimPS", bg, false, 31);
		rc.wordFinderBoardAnimPS = RulesSprite("wordFinderBoardAnimPS", bg, true, 10);
		rc.wordFinderTRTextAnimPS = RulesSprite("wordFinderTRTextAnimPS", bg, true, 10);
		rc.wordFinderArrowPS = RulesSprite("wordFinderArrowPS", bg, true, 10);
		rc.wordFinderPassButtonPS = RulesSprite("wordFinderPassButtonPS", bg, true, 10);

		// Credits, page 11, with the web links (pictures on the page, address texts under the credits text).
		bg = (rc.creditsBGPS = RulesSprite("creditsBGPS", popup, false)).transform;
		rc.creditsRulesTextPS = RulesSprite("creditsRulesTextPS", bg, false);
		// Each link's picture and text invoke the handler named after its fields (xWebLinkBUT, xWebLinkText: XPress).
		string[] addresses = { "www.game-site.example", "www.studio-one.example", "www.studio-two.example" };
		var links = typeof(RulesController).GetFields().Where(f => f.Name.EndsWith("WebLinkBUT")).ToArray();
		for (int i = 0; i < links.Length; i++) {
			string link = links[i].Name.Substring(0, links[i].Name.Length - "WebLinkBUT".Length);
			var (picture, text) = WebLink(rc, char.ToUpper(link[0]) + link.Substring(1) + "Press", addresses[i], bg, rc.creditsRulesTextPS.transform);
			links[i].SetValue(rc, picture);
			typeof(RulesController).GetField(link + "WebLinkText").SetValue(rc, text);
		}

		rc.returnToMainMenuButton = Button(rc, "MainMenuPress", root.transform);
		Fill(rc, root.transform);
	}
}
