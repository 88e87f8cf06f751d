// The table of the Main scene: UpDownManager with its card and pile prefabs, bars, pause menu, game-complete screen, hint overlay, palette, background pattern, achievements and share helpers.
using UnityEngine;
using TMPro;
using static FlipFlopHost.SceneKit;
using TextKey = TextLocalizatorEnum.TextState;

namespace FlipFlopHost
{
	static partial class MainScene
	{
		internal static UpDownManager upDown;
		internal static ColorPalette palette;
		internal static AchievementHandler achievementHandler;
		internal static GamecenterHandler gamecenter;
		internal static iCloudHandler icloud;
		internal static TweetAScreenshot screenshots;
		internal static TweetAScreenshot2 screenshots2;
		internal static BGPatternBuilder bgPattern;
		internal static CardArtManager cardArt;
		internal static CardInfoData cardInfoData;
		internal static GameObject pauseMenu, gameCompleteObject, noPlaysRemainObject, hintOverlay, topBar, botBar;
		internal static CardInfo cardPrefab;
		internal static HandManager handPrefab;
		internal static tk2dCameraAnchor bottomAnchor;
		static GameObject achievementPage;

		static readonly string[] patternNames = { "01", "02", "03", "04", "05", "06", "07", "08", "09" };

		// A tk2d sprite with the renderer Unity puts beside it (the scripts read its sorting layer).
		static tk2dSprite Spr(string name, Transform parent, float x = 0f, float y = 0f, params string[] names)
		{
			tk2dSprite s = SceneKit.Sprite(name, parent, x, y, names);
			Add<MeshRenderer>(s.gameObject);
			return s;
		}

		static void BuildGame()
		{
			Camera cam = UnityEngine.Camera.main;
			float halfH = cam != null ? cam.orthographicSize : 5f;
			float halfW = halfH * Screen.width / Screen.height;

			// Foundations at the top, the tableau under them, boosters and reinforcements along the bottom (piles 1.48 apart).
			GameObject game = Obj("UpDownManager", null, -2.96f, 0f);
			upDown = Add<UpDownManager>(game);
			upDown.modeName = "";
			upDown.foundationVertSpacing = halfH - 1.7f;
			upDown.tableauVertSpacing = halfH - 3f;
			upDown.boosterVertPos = upDown.reinforcementVertPos = -halfH + 0.1f;
			upDown.dealpileVertPos = -halfH - 3.5f;

			// Screen anchors (tk2dCameraAnchor at the corners and the bottom edge).
			bottomAnchor = Add<tk2dCameraAnchor>("AnchorBottom", null, 0f, -halfH);
			tk2dCameraAnchor anchorUL = Add<tk2dCameraAnchor>("AnchorUL", null, -halfW, halfH);
			tk2dCameraAnchor anchorUR = Add<tk2dCameraAnchor>("AnchorUR", null, halfW, halfH);
			tk2dCameraAnchor anchorLL = Add<tk2dCameraAnchor>("AnchorLL", null, -halfW, -halfH);
			upDown.bottomAnchor = bottomAnchor;

			// Palette: 6 columns (5 suits and the card back) by 10 rows; row 0 of the palettes is the top row.
			palette = Add<ColorPalette>("ColorPalette");
			palette.image = PaletteTexture();
			palette.mainCamera = cam;
			palette.manager = upDown;
			upDown.palettes = palette;

			// Background pattern and its PatternSprite prefab (Resources "PatternSprite").
			GameObject patternPrefab = Prefab("PatternSprite");
			tk2dSprite ps = Add<tk2dSprite>(patternPrefab);
			ps.spriteNames.AddRange(patternNames);
			ps.size = new Vector2(5f, 5f);
			Add<MeshRenderer>(patternPrefab);
			Resources.Register("PatternSprite", patternPrefab);
			bgPattern = Add<BGPatternBuilder>("Background", null, 0f, halfH);
			bgPattern.Anchor_UL = anchorUL.transform;
			bgPattern.Anchor_UR = anchorUR.transform;
			bgPattern.Anchor_LL = anchorLL.transform;
			bgPattern.templateSprite = Spr("PatternTemplate", bgPattern.transform, 0f, 0f, patternNames);
			bgPattern.templateSprite.size = new Vector2(5f, 5f);
			bgPattern.invertableShader = new Material(Shader.Find("Invertable"));

			BuildCardPrefab();
			BuildHandPrefab();
			upDown.cardPrefab = cardPrefab;
			upDown.handPrefab = handPrefab;

			// Achievements, game center, iCloud, screenshots, card art.
			achievementHandler = Add<AchievementHandler>("AchievementHandler");
			achievementPage = Obj("AchievementPage", achievementHandler.transform);
			achievementHandler.achievementText = Text("AchievementNames", achievementPage.transform, "", -1.2f, 1f);
			achievementHandler.descriptionText = Text("AchievementDescriptions", achievementPage.transform, "", 1.2f, 1f);
			achievementHandler.numCompleteText = Text("AchievementsComplete", achievementPage.transform, "0/102", 0f, 3.6f);
			achievementHandler.btn_prev = Button("previous page", achievementPage.transform, achievementHandler.gameObject, "prevPage", "<", null, -1.5f, -3.6f);
			achievementHandler.btn_next = Button("next page", achievementPage.transform, achievementHandler.gameObject, "nextPage", ">", null, 1.5f, -3.6f);
			gamecenter = Add<GamecenterHandler>("GamecenterHandler");
			gamecenter.achievements = achievementHandler;
			achievementHandler.gamecenter = gamecenter;
			icloud = Add<iCloudHandler>("iCloudHandler");
			icloud.achievementsManager = achievementHandler;
			screenshots = Add<TweetAScreenshot>("Screenshots");
			screenshots2 = Add<TweetAScreenshot2>("Screenshots2");
			cardArt = Add<CardArtManager>("CardArtManager");
			cardInfoData = ScriptableObject.CreateInstance<CardInfoData>();
			cardInfoData.name = "CurrentCard";
			upDown.achievements = achievementHandler;
			upDown.gamecenter = gamecenter;
			upDown.icloud = icloud;
			upDown.screenshots = screenshots;

			BuildBars(halfH);
			BuildPauseMenu();
			BuildGameComplete();

			// No plays remaining: shown instead of a deal when a mode's free plays are spent.
			noPlaysRemainObject = Obj("NoPlaysRemaining", null, 0f, 0f, false);
			Text("NoPlaysText", noPlaysRemainObject.transform, "No plays remaining", 0f, 1f);
			Button("get plays", noPlaysRemainObject.transform, game, "RestartPlayvideoButton", "Watch a video for 3 plays", null, 0f, -0.5f);
			upDown.noPlaysRemainObject = noPlaysRemainObject;

			// Hint overlay: a dark sprite over the table; a tap cancels the hints.
			// No text on it: a TWButton fades its own text, and that would cancel the overlay's fades.
			hintOverlay = Obj("hint overlay");
			Add<BoxCollider>(hintOverlay);
			TWButton cancel = Add<TWButton>(hintOverlay);
			cancel.target = game;
			cancel.message = "cancelHintsButton";
			hintOverlay.transform.localPosition = new Vector3(0f, 0f, -5f);
			cancel.GetComponent<BoxCollider>().size = new Vector3(halfW * 2f, halfH * 2f, 0.1f);
			cancel.audioOn = false;
			tk2dSprite dark = Add<tk2dSprite>(hintOverlay);
			dark.size = new Vector2(halfW * 2f, halfH * 2f);
			dark.color = new Color(0f, 0f, 0f, 0f);
			Add<MeshRenderer>(hintOverlay);
			hintOverlay.SetActive(false);
			upDown.hintOverlay = hintOverlay;
			upDown.hintOverlaySprite = dark;
		}

		static Texture2D PaletteTexture()
		{
			Color[] bases = {
				new Color(0.86f, 0.24f, 0.24f), new Color(0.20f, 0.40f, 0.80f), new Color(0.22f, 0.62f, 0.34f),
				new Color(0.93f, 0.62f, 0.13f), new Color(0.55f, 0.30f, 0.70f), new Color(0.15f, 0.65f, 0.70f),
				new Color(0.35f, 0.35f, 0.40f), new Color(0.90f, 0.45f, 0.60f)
			};
			Color[] backs = {
				new Color(0.29f, 0.55f, 0.80f), new Color(0.80f, 0.25f, 0.25f), new Color(0.25f, 0.55f, 0.35f),
				new Color(0.20f, 0.20f, 0.25f), new Color(0.55f, 0.35f, 0.65f), new Color(0.85f, 0.60f, 0.20f),
				new Color(0.40f, 0.40f, 0.45f), new Color(0.15f, 0.35f, 0.55f), new Color(0.60f, 0.20f, 0.35f),
				new Color(0.10f, 0.45f, 0.45f)
			};
			int rows = backs.Length;
			Texture2D tex = new Texture2D(6, rows);
			for (int p = 0; p < rows; p++) {
				int y = rows - 1 - p;
				for (int s = 0; s < 5; s++)
					tex.SetPixel(s, y, bases[(p + s) % bases.Length]);
				tex.SetPixel(5, y, backs[p]);
			}
			tex.Apply();
			tex.name = "palettes";
			return tex;
		}

		static void BuildCardPrefab()
		{
			GameObject card = Prefab("Card");
			BoxCollider box = Add<BoxCollider>(card);
			box.size = new Vector3(1f, 1.4f, 0.1f);
			cardPrefab = Add<CardInfo>(card);
			Add<TouchableObject>(card);
			Transform t = card.transform;
			cardPrefab.rearDropShadow = Spr("RearDropShadow", t, 0.05f, -0.05f, "shadow");
			cardPrefab.dropShadow = Spr("DropShadow", t, 0.05f, -0.05f, "shadow");
			cardPrefab.dropShadowBottom = Spr("DropShadowBottom", t, 0f, -0.7f, "shadowBottom");
			cardPrefab.cardArtBack = Spr("CardArtBack", t, 0f, 0f, "cardBack");
			cardPrefab.cardArtBack.size = new Vector2(1f, 1.4f);
			cardPrefab.cardBack = Text("CardBack", t, "");
			cardPrefab.cardFront = Text("CardFront", t, "A");
			cardPrefab.topBar = Text("SuitBar", t, "", 0f, 0.6f);
			cardPrefab.smNum = Text("Number", t, "", -0.3f, 0.45f);
			cardPrefab.smSuitSprite = Text("SmallSuit", t, "", 0.3f, 0.45f);
			cardPrefab.suitSprite = Text("Suit", t, "", 0f, -0.229f);
			cardPrefab.topStitch = Spr("TopStitch", t, 0f, 0.7f, "stitch");
			cardPrefab.topStitch.gameObject.SetActive(false);
			cardPrefab.wiggleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.5f, -1f), new Keyframe(0.75f, 0.5f), new Keyframe(1f, 0f));
		}

		static void BuildHandPrefab()
		{
			GameObject hand = Prefab("Hand");
			BoxCollider box = Add<BoxCollider>(hand);
			box.size = new Vector3(1f, 1.4f, 0.1f);
			handPrefab = Add<HandManager>(hand);
			Add<TouchableObject>(hand);
			handPrefab.stack = true;
			handPrefab.justification = HandManager.Justification.Left;
			handPrefab.cardSpacing = -1.45f;
			handPrefab.stackBase = Text("Base", hand.transform, "");
			handPrefab.stackBase.color = new Color(1f, 1f, 1f, 0f);
			GameObject maxed = Obj("MaxedIndicator", hand.transform, 0f, -9f, false);
			handPrefab.maxedIndicator = maxed;
			handPrefab.maxedNumber = Text("MaxedNumber", maxed.transform, "20");
		}

		static void BuildBars(float halfH)
		{
			GameObject game = upDown.gameObject;
			topBar = Obj("TopBar", null, 0f, halfH - 0.5f, false);
			upDown.menuButton = Button("menu", topBar.transform, game, "showPauseMenu", "Menu", null, -2f, 0f);
			Label(upDown.menuButton.text, TextKey.menu);
			upDown.tx_time = Text("Clock", topBar.transform, "", 1.5f, 0f);
			upDown.topBar = topBar;

			// The bar comes in by iPhoneXAdjust.botBarY (1 or more) and puts its buttons at iPhoneXAdjust.botBarButtons (1.1).
			botBar = Obj("BottomBar", null, 0f, -halfH - 1.6f, false);
			upDown.undoBtn = Button("undo", botBar.transform, game, "undoButton", "Undo", null, -1.5f, 0f);
			Label(upDown.undoBtn.text, TextKey.undo);
			upDown.remainUndoText = Text("UndosRemaining", upDown.undoBtn.transform, "3/3", 0.6f, 0.3f);
			upDown.undoPlayvideoBtn = Button("undo video", botBar.transform, game, "UndoMovePlayVideo", "Undo (video)", null, -1.5f, 0f);
			upDown.undoPlayvideoBtn.gameObject.SetActive(false);
			TWButton hint = Button("hint", botBar.transform, game, "getHints", "Hint", null, 1.5f, 0f);
			Label(hint.text, TextKey.hint);
			upDown.botBarUndo = upDown.undoBtn.transform;
			upDown.UndoPlayVideo = upDown.undoPlayvideoBtn.transform;
			upDown.botBarHint = hint.transform;
			upDown.botBar = botBar;
		}

		static void BuildPauseMenu()
		{
			GameObject game = upDown.gameObject;
			pauseMenu = Obj("PauseMenu", null, 0f, -10.25f, false);
			Transform t = pauseMenu.transform;
			Label(Text("PauseTitle", t, "Paused", 0f, 2.6f), TextKey.pause);
			Label(Button("resume", t, game, "hidePauseMenu", "Resume", null, 0f, 1.6f).text, TextKey.resume);
			upDown.pauseMenuNewGame = Button("new game", t, game, "restartModeButton", "New game", null, 0f, 0.8f);
			Label(upDown.pauseMenuNewGame.text, TextKey.newgame);
			upDown.pauseMenuPlayVideo = Button("play video", t, game, "RestartPlayvideoButton", "Play video for 3 plays", null, 0f, 0.8f);
			Label(upDown.pauseMenuPlayVideo.text, TextKey.playvideo);
			upDown.pauseMenuPlayVideo.gameObject.SetActive(false);
			upDown.pauseMenuRestartDeal = Button("restart deal", t, game, "restartDeal", "Restart deal", null, 0f, 0f);
			Label(upDown.pauseMenuRestartDeal.text, TextKey.restartdeal);
			upDown.pauseMenuPlayInfo = Text("PlaysRemaining", t, "", 0f, -0.6f);
			Label(Button("quit", t, game, "quit", "Quit", null, 0f, -1.4f).text, TextKey.quit);
			upDown.pauseMenu = pauseMenu;
		}

		static void BuildGameComplete()
		{
			GameObject game = upDown.gameObject;
			gameCompleteObject = Obj("GameComplete", null, 0f, -10.25f, false);
			Transform t = gameCompleteObject.transform;

			// The results text, shown line by line; tapping it skips the wait between lines.
			GameObject results = Obj("results", t, 0f, 1.5f);
			TextMeshPro resultsText = Add<TextMeshPro>(results);
			Add<BoxCollider>(results).size = new Vector3(5f, 5f, 0.1f);
			TWButton skip = Add<TWButton>(results);
			skip.text = resultsText;
			skip.target = results;
			skip.message = "skip";
			skip.audioOn = false;
			upDown.gameCompleteText = Add<TimedTextBoxInfoShower>(results);

			upDown.shareBestTime = Button("share time", t, game, "doShareTime", "Share", null, 2.3f, 2.6f).gameObject;
			upDown.shareFewestMoves = Button("share moves", t, game, "doShareMoves", "Share", null, 2.3f, 1.9f).gameObject;
			upDown.shareUndo = Button("share undos", t, game, "doShareUndos", "Share", null, 2.3f, 1.2f).gameObject;
			upDown.shareScore = Button("share score", t, game, "doShareScore", "Share", null, 2.3f, 0.5f).gameObject;
			upDown.shareBestTime.SetActive(false);
			upDown.shareFewestMoves.SetActive(false);
			upDown.shareUndo.SetActive(false);
			upDown.shareScore.SetActive(false);

			// The buttons come after the text (TimedTextBoxInfoShower.postTextShowableObjects).
			GameObject buttons = Obj("GameCompleteButtons", t, 0f, -2f, false);
			TWButton quit = Button("quit", buttons.transform, game, "quit", "Quit", null, -1.2f, 0f);
			upDown.quitButtonText = quit.text;
			Label(quit.text, TextKey.quit);
			upDown.quitButtonFace = Text("QuitFace", quit.transform, "K", 0f, 0.4f);
			upDown.newGame = Button("new game", buttons.transform, game, "restartModeButton", "New game", null, 1.2f, 0f);
			Label(upDown.newGame.text, TextKey.newgame);
			upDown.newGamePlayvideo = Button("play video", buttons.transform, game, "RestartPlayvideoButton", "Play video for 3 plays", null, 1.2f, 0f);
			Label(upDown.newGamePlayvideo.text, TextKey.playvideo);
			upDown.newGamePlayvideo.gameObject.SetActive(false);
			upDown.gameEndFreeplayInfo = Text("FreePlaysInfo", buttons.transform, "", 0f, -0.7f);
			upDown.gameCompleteText.postTextShowableObjects = new[] { buttons };
			upDown.gameCompleteObject = gameCompleteObject;
		}

		static void WireGame()
		{
			upDown.mainMenu = mainMenu;
			upDown.optionsMenu = optionsMenu;
			upDown.tutorialManager = tutorial;
			upDown.achievementsManager = achievementsList;
			upDown.adManager = adManager;
			upDown.purchaseManager = purchaseManager;
			achievementHandler.notifications = notifications;

			// The list page lives in the achievements panel, shown with it.
			achievementPage.transform.SetParent(achievementsList.content.transform, false);
		}
	}
}
