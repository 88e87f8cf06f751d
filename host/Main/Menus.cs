// The Main scene's menus: main menu with its six mode cards, choice and exit menus, options, achievements list, more games, update notes, fonts.
using System.Collections.Generic;
using Library.Scripts.UI.DisplayCollection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static FlipFlopHost.SceneKit;
using TextKey = TextLocalizatorEnum.TextState;

namespace FlipFlopHost
{
	static partial class MainScene
	{
		internal static MainMenuManager mainMenu;
		internal static OptionsMenuManager optionsMenu;
		internal static AchievementsListManager achievementsList;
		internal static List<MenuCardObject> menuCards;
		internal static GameObject menuContent, menuExit, menuChoice;
		internal static NoodleMoreGamesView moreGamesView;
		internal static closeMessage updateNotes;

		static readonly string[] menuModeNames = { "single suit", "two suit", "three suit", "four suit", "five suit", "ex single suit" };
		static readonly string[] menuModeTitles = { "Single Suit", "Two Suit", "Three Suit", "Four Suit", "Five Suit", "Ex Single Suit" };
		static readonly TextKey[] menuModeKeys = { TextKey.singlesuit, TextKey.twosuit, TextKey.threesuit, TextKey.foursuit, TextKey.fivesuit, TextKey.exsinglesuit };
		static readonly int[] menuSaveCodes = { 1, 2, 3, 4, 5, -1 };

		static void BuildMenus()
		{
			// Main menu: the content (title card with the choice menu and the options / achievements title cards, the mode cards) starts hidden.
			mainMenu = Add<MainMenuManager>("MainMenu");
			menuContent = Obj("MenuContent", mainMenu.transform, 0f, 0f, false);
			mainMenu.mainMenuContent = menuContent;
			mainMenu.cardCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 1.06f), new Keyframe(1f, 1f));
			GameObject title = Obj("TitleCard", menuContent.transform, 0f, -16.780376f);
			title.transform.localScale = new Vector3(8f, 8f, 8f);
			mainMenu.titleCard = title;
			Text("FlipFlopTitle", title.transform, "Flip Flop Solitaire", 0f, 0.5f);
			mainMenu.titleCardBack = Sprite("TitleCardBack", title.transform, 0f, 0f, "titleCardBack").gameObject;
			TWButton options = Button("options", title.transform, null, "show", "Options", null, -0.35f, 0.3f);
			Label(options.text, TextKey.options);
			mainMenu.titleCardOptions = options.gameObject;
			TWButton achievements = Button("achievements", title.transform, null, "show", "Achievements", null, 0.35f, 0.3f);
			Label(achievements.text, TextKey.achievements);
			mainMenu.titleCardAchievements = achievements.gameObject;
			menuChoice = Obj("ModeButtons", title.transform, 0f, 0.15f);
			mainMenu.modeButtons = menuChoice;
			Label(Button("standard game", menuChoice.transform, mainMenu.gameObject, "transitionFromChoiceMenu", "Standard game", null, -0.3f, 0f).text, TextKey.standardgame);
			Label(Button("numbered deals", menuChoice.transform, mainMenu.gameObject, "goToNumberedDeals", "Numbered deals", null, 0.3f, 0f).text, TextKey.numbereddeals);

			// Six mode cards stacked from the top; each rises 2.46 when it or a card under it is opened.
			menuCards = new List<MenuCardObject>();
			for (int i = 0; i < 6; i++)
				menuCards.Add(BuildMenuCard(i));
			mainMenu.menucards = menuCards.ToArray();
			mainMenu.freeplayFive = Text("five suit free plays", menuCards[4].transform, "", 0.3f, -0.05f);
			mainMenu.freeplaySingle = Text("ex single suit free plays", menuCards[5].transform, "", 0.3f, -0.05f);

			// Exit menu (shown from the SDK's exit callback), off-screen below.
			menuExit = Obj("ExitMenu", mainMenu.transform, 0f, -10.25f, false);
			mainMenu.exitMenu = menuExit;
			Label(Text("exit question", menuExit.transform, "Exit the game?", 0f, 1f), TextKey.exitgame);
			Label(Button("yes", menuExit.transform, mainMenu.gameObject, "QuitGame", "Yes", null, -1f, 0f).text, TextKey.yes);
			Label(Button("no", menuExit.transform, mainMenu.gameObject, "HideExitMenu", "No", null, 1f, 0f).text, TextKey.no);

			// More games: a panel above the screen whose tab peeks in with the menu; tapped, it slides down over a fade.
			moreGamesView = Add<NoodleMoreGamesView>("MoreGames", mainMenu.transform, 0f, 9f);
			mainMenu.moreGames = moreGamesView.gameObject;
			TWButton moreGamesTab = Button("more games", moreGamesView.transform, moreGamesView.gameObject, "toggle", "More games", null, 0f, -3.3f);
			Label(moreGamesTab.text, TextKey.moregames);
			mainMenu.moreGamesButton = moreGamesTab;
			moreGamesView.button = moreGamesTab;
			Text("more games list", moreGamesView.transform, "Games by Zalmevel and Milera", 0f, 5.5f);
			GameObject fade = Obj("MoreGamesFade", mainMenu.transform, 0f, 0f, false);
			moreGamesView.fadeBG = Add<SpriteRenderer>(fade);
			moreGamesView.fadeBG.color = new Color(0f, 0f, 0f, 0f);
			fade.transform.localScale = new Vector3(20f, 20f, 1f);

			// Update notes (closeMessage): shown once per notes version.
			updateNotes = Add<closeMessage>("UpdateNotes", mainMenu.transform, 0f, 0f);
			updateNotes.updateNotesText = Text("update notes", updateNotes.transform, "", 0f, 1f);
			updateNotes.updateNotes_txt = Resources.Load<TextAsset>("UpdateNotes");
			Button("close notes", updateNotes.transform, updateNotes.gameObject, "close", "Close", null, 0f, -1.5f);

			// A UI canvas: the version text and an animated UI button (ButtonText through StateMachineBehaviourForwarder, with its tap sound).
			GameObject canvas = Obj("MenuCanvas", menuContent.transform, 0f, -4.4f);
			canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
			Add<Canvas>(canvas);
			GameObject version = Obj("version", canvas.transform);
			Add<RectTransform>(version);
			Add<Text>(version);
			Add<GameVersion>(version);
			GameObject rate = Obj("rate", canvas.transform, 200f, 15f);
			Add<RectTransform>(rate);
			Button ui = Add<Button>(rate);
			ui.transition = Selectable.Transition.Animation;
			Animator animator = Add<Animator>(rate);
			animator.behaviours.Add(ScriptableObject.CreateInstance<StateMachineBehaviourForwarder>());
			Add<ButtonSoundEventHelper>(rate);
			GameObject rateText = Obj("rate label", rate.transform);
			Add<RectTransform>(rateText);
			Add<TextMeshProUGUI>(rateText).text = "RATE";
			Add<ButtonText>(rateText);
			ui.onClick.AddListener(() => UnityHelper.Unity_Reviews());

			BuildOptionsMenu();
			BuildAchievementsList();
		}

		static MenuCardObject BuildMenuCard(int i)
		{
			int code = menuSaveCodes[i];
			string mode = menuModeNames[i];
			MenuCardObject card = Add<MenuCardObject>("MenuCard " + mode, menuContent.transform, 0f, -0.3f - 0.75f * i);
			card.saveCode = code;
			card.cardLayer = i;
			card.reverseIndex = 5 - i;
			card.menuManager = mainMenu;
			Transform t = card.transform;
			card.shadow1 = Sprite("shadow 1", t, 0f, -0.01f, "menuCardShadow");
			card.shadow2 = Sprite("shadow 2", t, 0f, -0.02f, "menuCardShadow");
			card.cardFront = Text("card front", t);
			card.topBar = Text("top bar", t, "", 0f, 0.02f);
			card.faceBG = Text("face", t, "", 0.45f, 0f);
			card.faceExpression = Text("face expression", t, "", 0.45f, 0f);

			// The card's header is its button: tapped, the card opens (toggleVisiblity).
			card.cardButton = Button(mode, t, card.gameObject, "toggleVisiblity", menuModeTitles[i], null, -0.2f, 0f);
			card.cardButton.useDisabledStateArt = false;
			card.title = card.cardButton.text;
			Label(card.title, menuModeKeys[i]);

			card.bestTime = Button(mode + " best time", t, card.gameObject, "openLeaderboard", "", "bestTime_" + code, -0.2f, -0.1f);
			card.totalPlays = Button(mode + " fewest moves", t, card.gameObject, "openLeaderboard", "", "bestMoves_" + code, -0.2f, -0.16f);
			card.highscore = Button(mode + " high score", t, card.gameObject, "openLeaderboard", "", "bestScore_" + code, -0.2f, -0.22f);
			card.leastMoves = Button(mode + " plays", t, card.gameObject, "openLeaderboard", "", "totalPlays_" + code, -0.2f, -0.28f);
			card.totalWins = Button(mode + " wins", t, card.gameObject, "openLeaderboard", "", "totalWins_" + code, -0.2f, -0.34f);
			card.undolessWins = Button(mode + " undo-free wins", t, card.gameObject, "openLeaderboard", "", "bestUndos_" + code, -0.2f, -0.40f);
			card.undolessWins.gameObject.SetActive(false);

			// "Win X to unlock": a text only, its button never sends.
			GameObject unlock = Obj(mode + " unlock", t, 0.2f, -0.3f, false);
			TWButton unlockButton = Add<TWButton>(unlock);
			unlockButton.text = Add<TextMeshPro>(unlock);
			Add<BoxCollider>(unlock).enabled = false;
			unlockButton.enabled = false;
			card.toUnlockText = unlockButton;

			card.playButton = Button("play", t, card.gameObject, "play", "Play", null, 0.3f, -0.2f);
			card.playButton.alsoDisable = Text("play icon", card.playButton.transform);
			Label(card.playButton.text, TextKey.play);
			card.playButton.gameObject.SetActive(false);
			if (code != 1) {
				card.playVideoButton = Button("play video", t, card.gameObject, "PlayVideo", "Watch a video", null, 0.3f, -0.2f);
				card.playVideoButton.alsoDisable = Text("play video icon", card.playVideoButton.transform);
				Label(card.playVideoButton.text, TextKey.playvideo);
				card.playVideoButton.gameObject.SetActive(false);
			}
			return card;
		}

		static void BuildOptionsMenu()
		{
			optionsMenu = Add<OptionsMenuManager>("OptionsMenu");
			optionsMenu.mainMenu = mainMenu;
			GameObject content = Obj("OptionsContent", optionsMenu.transform, 0f, -28f, false);
			optionsMenu.content = content;
			Transform c = content.transform;
			Label(Text("options title", c, "Options", 0f, 4.4f), TextKey.options);
			Label(Button("back", c, optionsMenu.gameObject, "hide", "Back", null, 0f, -4.2f).text, TextKey.back);

			// Sample cards showing the palette, card back and big numbers.
			GameObject samples = Obj("SampleCards", c, -0.14f, 0.2f);
			optionsMenu.sampleCardsObject = samples.transform;
			optionsMenu.sampleCards = new List<CardInfo> { BuildSampleCard(samples.transform, 1, 0, -1.2f), BuildSampleCard(samples.transform, 12, 1, 0f), BuildSampleCard(samples.transform, 7, 2, 1.2f) };

			GameObject page1 = Obj("OptionsPage1", c);
			GameObject page2 = Obj("OptionsPage2", c, 0f, 0f, false);
			optionsMenu.page1 = page1;
			optionsMenu.page2 = page2;
			Transform p1 = page1.transform, p2 = page2.transform;
			GameObject om = optionsMenu.gameObject;
			TWButton color = Button("card color", p1, om, "nextColor", "Card color", null, 0f, 1.6f);
			Label(color.text, TextKey.cardcolor);
			TWButton back = Button("card back", p1, om, "nextCardBack", "Card back", null, 0f, 1f);
			Label(back.text, TextKey.cardback);
			TWButton pattern = Button("background", p1, om, "nextBackground", "Background", null, 0f, 0.4f);
			Label(pattern.text, TextKey.background);
			optionsMenu.TMP_bigNumbers = Button("big numbers", p1, om, "toggleBigNumbers", "Small card numbers", null, 0f, -0.2f).text;
			TWButton suit = Button("single suit color", p1, om, "toggleSingleSuit", "Single suit color", null, -0.4f, -0.8f);
			Label(suit.text, TextKey.singlesuitcolor);
			optionsMenu.TMP_suit = Text("suit", p1, "C", 1.8f, -0.8f);
			optionsMenu.disableForFree = new[] { color, back, pattern, suit };

			// Volume: a knob dragged along its bar (ZUISlider) setting the level through AudioSlider.
			Label(Text("volume label", p1, "Volume", 0f, -1.5f), TextKey.volume);
			GameObject bar = Sprite("volume bar", p1, 0f, -2.1f, "sliderBar").gameObject;
			bar.transform.localScale = new Vector3(2.4f, 1f, 1f);
			ZUISlider slider = Add<ZUISlider>("volume slider", p1, 0f, -2.1f);
			Add<BoxCollider>(slider.gameObject);
			slider.bar = bar;
			slider.audioSlider = Add<AudioSlider>(slider.gameObject);
			slider.audioSlider.minLevel = 0f;
			slider.audioSlider.maxLevel = 1f;
			slider.TMP_Expression = Text("volume face", slider.transform, "L", 0f, 0.4f);
			Label(Button("next page", p1, om, "gotoPage2", "Next", null, 1.5f, -3.3f).text, TextKey.nextpage);

			TWButton battery = Button("conserve battery", p2, om, "toggleConserveBattery", "Conserve battery: Off", null, 0f, 1.6f);
			optionsMenu.conserveBattery = battery;
			optionsMenu.TMP_conserveBattery = battery.text;
			optionsMenu.TMP_clockMode = Button("clock", p2, om, "toggleClockMode", "Clock:", null, 0f, 1f).text;
			optionsMenu.TMP_haptics = Button("haptics", p2, om, "toggleHaptics", "Haptics: ", null, 0f, 0.4f).text;
			optionsMenu.TMP_ambientAudio = Button("ambient audio", p2, om, "nextAmbient", "Ambient audio:", null, 0f, -0.2f).text;
			Label(Button("previous page", p2, om, "gotoPage1", "Previous", null, -1.5f, -3.3f).text, TextKey.prevpage);
		}

		static CardInfo BuildSampleCard(Transform parent, int value, int suit, float x)
		{
			CardInfo card = Add<CardInfo>("sample card " + (x < 0 ? 1 : x > 0 ? 3 : 2), parent, x, 3f);
			card.value = value;
			card.suit = suit;
			Transform t = card.transform;
			card.cardArtBack = Sprite("cardArtBack", t, 0f, 0f, "cardBack");
			card.dropShadow = Sprite("dropShadow", t, 0f, 0f, "cardShadow");
			card.rearDropShadow = Sprite("rearDropShadow", t, 0f, 0f, "cardShadow");
			card.dropShadowBottom = Sprite("dropShadowBottom", t, 0f, 0f, "cardShadow");
			card.topStitch = Sprite("topStitch", t, 0f, 0.4f, "stitch");
			card.topStitch.gameObject.SetActive(false);
			card.cardFront = Text("cardFront", t, "A");
			card.cardBack = Text("cardBack", t);
			card.topBar = Text("topBar", t, "", 0f, 0.45f);
			card.smNum = Text("smNum", t, "", -0.25f, 0.4f);
			card.smSuitSprite = Text("smSuit", t, "", 0.25f, 0.4f);
			card.suitSprite = Text("suit", t, "", 0f, -0.229f);
			return card;
		}

		static void BuildAchievementsList()
		{
			// The list page itself (AchievementHandler's texts and page buttons) is the Game area's; it moves it into this content.
			achievementsList = Add<AchievementsListManager>("AchievementsList");
			achievementsList.mainMenu = mainMenu;
			GameObject content = Obj("AchievementsContent", achievementsList.transform, 0f, -42f, false);
			achievementsList.content = content;
			Label(Text("achievements title", content.transform, "Achievements", 0f, 3.1f), TextKey.achievements);
			Label(Button("back", content.transform, achievementsList.gameObject, "hide", "Back", null, 0f, -4.5f).text, TextKey.back);
		}

		static void WireMenus()
		{
			mainMenu.purchaseManager = purchaseManager;
			mainMenu.storekitManager = storeKit;
			mainMenu.iCloud = icloud;
			mainMenu.numberedDealsDisplay = dealsDisplay;
			mainMenu.numberedDeckView = dealsDisplay as NumberedDecksDisplayableItem;
			mainMenu.titleCardOptions.GetComponent<TWButton>().target = optionsMenu.gameObject;
			mainMenu.titleCardAchievements.GetComponent<TWButton>().target = achievementsList.gameObject;
			foreach (MenuCardObject card in menuCards)
				card.gameManager = upDown;

			optionsMenu.manager = upDown;
			optionsMenu.colorPaletteManager = palette;
			optionsMenu.backgroundManager = bgPattern;
			optionsMenu.purchaseManager = purchaseManager;
			foreach (CardInfo card in optionsMenu.sampleCards)
				card.gameManager = upDown;

			achievementsList.manager = upDown;
			achievementsList.achievements = achievementHandler;

			moreGamesView.cam = UnityEngine.Camera.main;
		}
	}
}
