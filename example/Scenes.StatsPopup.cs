// The start's stats popup: the same popup in the main menu and in every board scene, built from what StatsPopup reads.
using System;
using System.Reflection;
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	/// <summary>
	/// Builds a StatsPopup under the parent for the given controller: its sections (stats, words found, high scores) with their
	/// rows, its title sprites, the button strip and the pop-out with the social buttons. The popup's own buttons invoke the
	/// popup (StatsButtonPress, LeftArrowButtonPress...); the others invoke the controller's handler of that button, named after
	/// it (StatsCloseButtonPress or StatsCloseButtonClicked...), or nothing where the controller has none.
	/// It is an in-game popup unless the controller is the main menu's. The popup goes on the given object if there is one
	/// (one made before the controller's, so that it is awoken first), else on a new one.
	/// </summary>
	public static StatsPopup BuildStatsPopup(MonoBehaviour controller, Transform parent, GameObject on = null) {
		if (on == null) on = Obj("StatsPopup");
		on.transform.parent = parent;
		StatsPopup sp = on.AddComponent<StatsPopup>();
		sp.inGamePopup = !(controller is MainMenuController);
		sp.popoutToYVal = 1f;

		// The rest of the popup sits on its backdrop: Deactivate switches the backdrop off with all it holds.
		sp.backdropPS = Add<PackedSprite>("backdropPS", sp.transform);
		Transform root = sp.backdropPS.transform;
		sp.masterTitle = Add<PackedSprite>("masterTitle", root);

		GameObject strip = sp.buttonStripGO = Obj("buttonStripGO", root);
		sp.statsButton = Button(sp, "StatsButtonPress", strip.transform);
		sp.wordsFoundButton = Button(sp, "WordsFoundButtonPress", strip.transform);
		sp.highScoresButton = Button(sp, "HighScoresButtonPress", strip.transform);
		sp.newGameButton = HandlerButton(controller, "newGameButton", strip.transform, "StatsNewGameButtonPress");
		sp.mainMenuButton = HandlerButton(controller, "mainMenuButton", strip.transform, "StatsMainMenuButtonPress");
		sp.closeButton = HandlerButton(controller, "closeButton", strip.transform, "StatsCloseButtonPress", "StatsCloseButtonClicked");
		sp.leftScrollButton = Button(sp, "LeftArrowButtonPress", root);
		sp.rightScrollButton = Button(sp, "RightArrowButtonPress", root);

		// The pop-out slides out on iPad with the Game Center, Facebook and Twitter buttons.
		GameObject popout = sp.popoutGO = Obj("popoutGO", root);
		sp.gameCentreButton = HandlerButton(controller, "gameCentreButton", popout.transform, "StatsGameCentreButtonPress", "StatsGameCentreButtonClicked");
		sp.facebookButton = HandlerButton(controller, "facebookButton", popout.transform, "StatsFacebookButtonPress");
		sp.twitterButton = HandlerButton(controller, "twitterButton", popout.transform, "StatsTwitterButtonPress");

		// Stats: the medal and eleven value rows.
		Transform stats = (sp.statsContainer = Obj("statsContainer", root)).transform;
		sp.medal = Add<PackedSprite>("medal", stats);
		foreach (FieldInfo f in typeof(StatsPopup).GetFields())
			if (f.Name.StartsWith("statsRow")) f.SetValue(sp, Add<SpriteText>(f.Name, stats));

		// Words found: page 0 has four columns of per-length stats (row 0 a header, rows 1..13 lengths 15 to 3);
		// the list pages have a left and a right column of 14 rows (28 words a page).
		Transform words = (sp.wordsFoundContainer = Obj("wordsFoundContainer", root)).transform;
		sp.wordsFoundStripesContainer = Obj("wordsFoundStripesContainer", words);
		sp.wordsFoundLeftColContainer = Column("wordsFoundLeftRows", 14, words, out sp.wordsFoundLeftRows);
		sp.wordsFoundRightColContainer = Column("wordsFoundRightRows", 14, words, out sp.wordsFoundRightRows);
		sp.wordsFoundStats1ColContainer = Column("wordsFoundStats1Rows", 14, words, out sp.wordsFoundStats1Rows);
		sp.wordsFoundStats2ColContainer = Column("wordsFoundStats2Rows", 14, words, out sp.wordsFoundStats2Rows);
		sp.wordsFoundStats3ColContainer = Column("wordsFoundStats3Rows", 14, words, out sp.wordsFoundStats3Rows);
		sp.wordsFoundStats4ColContainer = Column("wordsFoundStats4Rows", 14, words, out sp.wordsFoundStats4Rows);

		// High scores: the table's title, and a header row and ten entries in each column.
		Transform scores = (sp.highScoreContainer = Obj("highScoreContainer", root)).transform;
		sp.highScoreTitleText = Add<SpriteText>("highScoreTitleText", scores);
		sp.highScoreTitleGraphic = Add<PackedSprite>("highScoreTitleGraphic", scores);
		sp.nameColumnContainer = Column("nameRows", 11, scores, out sp.nameRows);
		sp.valueColumnContainer = Column("valueRows", 11, scores, out sp.valueRows);
		return sp;
	}

	/// <summary>A column container (named after its field) holding rows named field0, field1, ...</summary>
	static GameObject Column(string field, int rows, Transform parent, out SpriteText[] texts) {
		GameObject col = Obj(field == "nameRows" || field == "valueRows" ? field.Replace("Rows", "ColumnContainer") : field.Replace("Rows", "ColContainer"), parent);
		texts = new SpriteText[rows];
		for (int i = 0; i < rows; i++) texts[i] = Add<SpriteText>(field + i, col.transform);
		return col;
	}

	/// <summary>A button invoking the first of the handlers the controller has, named after it; named after the field when it has none.</summary>
	static UIButton HandlerButton(MonoBehaviour controller, string field, Transform parent, params string[] handlers) {
		foreach (string h in handlers)
			for (Type t = controller.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.GetMethod(h, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
					return Button(controller, h, parent);
		return Add<UIButton>(field, parent);
	}
}
