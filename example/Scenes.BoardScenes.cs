// The start's board scenes: the shared board and mode-scene builders, and the Word Finder, Time Challenge and Follow My
// Lead scenes. The last two are the shared mode scene alone; their controllers' other fields are plain placeholders.
using System;
using System.Reflection;
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterBoardScenes() {
		Player.RegisterScene("WordFinder", WordFinder);
		Player.RegisterScene("TimeChallenge", () => BuildModeScene<TimeChallengeController>("TimeChallenge"));
		Player.RegisterScene("FollowMyLead", () => BuildModeScene<FollowMyLeadController>("FollowMyLead"));
	}

	/// <summary>Side length of a wheel's hexagon and distance between neighbouring wheel centres, in world units (100 pixels each).</summary>
	const float HexSide = 0.9f, WheelSpacing = 2.4f;

	/// <summary>
	/// USE: Board board = BuildBoard(controller, root); then set controller.boardRef = board (BuildModeScene does both).
	/// Makes "Board" under root with Wheel0..Wheel6 laid out as the links expect: Wheel4 in the middle, and round it
	/// (clockwise from the top) Wheel1, Wheel2, Wheel5, Wheel6, Wheel3, Wheel0, each in the direction of the hex vertex
	/// whose segment links to that neighbour. Each wheel has letterContainersGO[0..5] ("Segment0".. with a Segment and its
	/// "Letter" PackedSprite and "Circle" UIButton), ArrowInternal0..5, the ArrowExternal arrows that TieArrowsToLinks
	/// reads, and its spin button "RotateButtonClicked" (press Wheel3/RotateButtonClicked).
	/// </summary>
	static Board BuildBoard(BaseGameModeController controller, Transform root) {
		Board board = Add<Board>("Board", root);
		board.gameController = controller;
		board.hexSideLength = HexSide;
		board.hexPositionOffset = Vector3.zero;
		board.wheelScripts = new Wheel[Board.NUM_WHEELS];
		// Direction (degrees clockwise from up) of each wheel from the middle wheel; Wheel4 is the middle.
		float[] direction = { 300f, 0f, 60f, 240f, -1f, 120f, 180f };
		// External arrows each wheel carries (ArrowExternal i fills wheelArrows[i + 6]).
		int[][] external = { new[] { 1, 2, 3 }, new[] { 2, 3 }, new[] { 3, 4 }, new[] { 1, 2 }, new[] { 2, 3 }, new[] { 4 }, new int[0] };
		for (int w = 0; w < Board.NUM_WHEELS; w++) {
			Wheel wheel = Add<Wheel>("Wheel" + w, board.transform);
			if (direction[w] >= 0) {
				float a = direction[w] * Mathf.Deg2Rad;
				wheel.transform.localPosition = new Vector3(Mathf.Sin(a) * WheelSpacing, Mathf.Cos(a) * WheelSpacing, 0f);
			}
			wheel.wheelNum = w;
			wheel.boardRef = board;
			for (int s = 0; s < 6; s++) {
				Segment seg = Add<Segment>("Segment" + s, wheel.transform);
				seg.segmentID = s;
				Add<PackedSprite>("Letter", seg.transform);
				Add<UIButton>("Circle", seg.transform);
				wheel.letterContainersGO[s] = seg.gameObject;
			}
			for (int i = 0; i < 6; i++) Add<PackedSprite>("ArrowInternal" + i, wheel.transform);
			foreach (int i in external[w]) Add<PackedSprite>("ArrowExternal" + i, wheel.transform);
			wheel.spinButton = Button(wheel, "RotateButtonClicked", wheel.transform);
			board.wheelScripts[w] = wheel;
		}
		return board;
	}

	/// <summary>The side buttons' handlers, by the controllers' field names (only the fields a controller has are made).</summary>
	static readonly (string field, string handler)[] SideButtons = {
		("exitButton", "ExitGameButtonPress"), ("newGameButton", "NewGameButtonPress"), ("passButton", "PassButtonPress"),
		("helpButton", "HintPress"), ("clearButton", "ClearWordButtonPress"), ("enterButton", "SubmitWordPress"),
		("whizzButton", "WhizzPress"), ("statsButton", "StatsPress"),
	};

	/// <summary>
	/// USE: T c = BuildModeScene&lt;T&gt;("BrainGame", c => { /* hand-wire the mode's own fields here */ });
	/// Makes "RootGameObject" carrying the controller T and everything a mode scene shares: the board (BuildBoard),
	/// BaseGameModeController's fields (uiManager, wheelSpinAS, wheelSpinStopAS[7]), the side buttons named after their
	/// handlers (ExitGameButtonPress, NewGameButtonPress, PassButtonPress, HintPress, ClearWordButtonPress, SubmitWordPress,
	/// WhizzPress, StatsPress; for the fields T has), "ScorePanel" holding scoreST, numWordsFoundST and topScoringWordST
	/// (the controllers slide scoreST's parent), the dialog box dialogBoxGO with "Buttons" (DialogBoxYesPressed,
	/// DialogBoxNoPressed), "ReturnMainMenuText", "NewGameText" and "UsingHelpContainer", the points award controller with
	/// its PointsAward instances, the stats popup (BuildStatsPopup), then the wiring callback, then SceneKit.Fill for
	/// every other plain field (bgMusicArray gets 3 sources).
	/// </summary>
	static T BuildModeScene<T>(string sceneName, Action<T> wire = null) where T : BaseGameModeController, new() {
		// The board is made first, so its wheels and segments wake before the controller (BrainGame loads its level into them in Awake).
		// The timed modes make their level in Start, which must come before the board's Start (it takes the controller's level):
		// there the controller's object comes first.
		bool boardFirst = typeof(T) == typeof(BrainGameController);
		GameObject root = boardFirst ? null : Obj("RootGameObject");
		Board board = BuildBoard(null, null);
		if (boardFirst) root = Obj("RootGameObject");
		T c = root.AddComponent<T>();
		Transform r = root.transform;
		board.transform.parent = r;
		board.gameController = c;
		c.boardRef = board;
		Type t = typeof(T);
		FieldInfo F(string name) { return t.GetField(name, BindingFlags.Instance | BindingFlags.Public); }

		foreach (var (field, handler) in SideButtons)
			F(field)?.SetValue(c, Button(c, handler, r));

		Transform scorePanel = Obj("ScorePanel", r).transform;
		foreach (string st in new[] { "scoreST", "numWordsFoundST", "topScoringWordST" })
			F(st)?.SetValue(c, Add<SpriteText>(st, scorePanel));

		GameObject dialog = Obj("dialogBoxGO", r);
		Transform buttons = Obj("Buttons", dialog.transform).transform;
		Button(c, "DialogBoxYesPressed", buttons);
		Button(c, "DialogBoxNoPressed", buttons);
		Add<SpriteText>("ReturnMainMenuText", dialog.transform).Text = "Return to the main menu?";
		Add<SpriteText>("NewGameText", dialog.transform).Text = "Start a new game?";
		Obj("UsingHelpContainer", dialog.transform);
		F("dialogBoxGO")?.SetValue(c, dialog);

		F("pointsAwardController")?.SetValue(c, BuildPointsAward(r));
		F("statsPopupRef")?.SetValue(c, BuildStatsPopup(c, r));

		wire?.Invoke(c);
		Fill(c, r, ("bgMusicArray", 3), ("wheelSpinStopAS", Board.NUM_WHEELS));
		return c;
	}

	/// <summary>The points award controller: four PointsAward instances of six character sprites each (digits 0..9, then the
	/// points, message and minus graphics at frames 10..12, whose widths charSizeArray holds).</summary>
	static PointsAwardController BuildPointsAward(Transform parent) {
		PointsAwardController pac = Add<PointsAwardController>("PointsAwardController", parent);
		pac.charSizeArray = new Vector2[13];
		for (int i = 0; i < pac.charSizeArray.Length; i++) pac.charSizeArray[i] = new Vector2(i < 10 ? 0.3f : 0.8f, 0.4f);
		pac.pointsAwardInstances = new PointsAward[4];
		for (int i = 0; i < pac.pointsAwardInstances.Length; i++) {
			PointsAward pa = Add<PointsAward>("PointsAward" + i, pac.transform);
			pa.controllerRef = pac;
			pa.characterPSs = new PackedSprite[6];
			for (int k = 0; k < pa.characterPSs.Length; k++) pa.characterPSs[k] = Add<PackedSprite>("Char" + k, pa.transform);
			pac.pointsAwardInstances[i] = pa;
		}
		return pac;
	}

	/// <summary>
	/// The Word Finder scene: the shared mode scene (with PassButtonPress); the find-this-word text carries the mesh renderer that
	/// its type-out flasher turns on and off. The fader, countdown, level-completed and time-up sprites, collider blocker,
	/// other texts and sounds are plain fields.
	/// </summary>
	static void WordFinder() {
		BuildModeScene<WordFinderController>("WordFinder", wf => {
			wf.findThisWordST = Add<SpriteText>("findThisWordST", wf.transform);
			wf.findThisWordST.gameObject.AddComponent<MeshRenderer>();
		});
	}
}
