// The Main scene's services: tutorial, notifications, stamp card, ads, purchases, SDK bridge, audio, back button, localization and helpers.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static FlipFlopHost.SceneKit;

namespace FlipFlopHost
{
	static partial class MainScene
	{
		internal static TutorialManager tutorial;
		internal static NotificationManager notifications;
		internal static FreeplayRewardsCard rewardsCard;
		internal static AdManager adManager;
		internal static PurchaseManager purchaseManager;
		internal static StoreKitManager storeKit;
		internal static PurchasingBlock purchasingBlock;
		internal static ServerSettingsManager serverSettings;
		internal static UnityHelper unityHelper;
		internal static AUDIO.AudioManager audioManager;
		internal static NoodleBackHandler backHandler;
		internal static LocalizationText localization;


		static void BuildServices()
		{
			// Roots that call DontDestroyOnLoad stay roots of their own.
			backHandler = Add<NoodleBackHandler>("NoodleBackHandler");
			localization = Add<LocalizationText>("LocalizationText");
			unityHelper = Add<UnityHelper>("UnityHelper");
			Add<UnityClickEvent>(unityHelper.gameObject);
			Add<AlvaraLogger>(unityHelper.gameObject);
			BuildAudio();
			serverSettings = Add<ServerSettingsManager>("ServerSettings");
			purchaseManager = Add<PurchaseManager>("PurchaseManager");
			BuildNotifications();
			BuildRewardsCard();
			adManager = Add<AdManager>("AdManager");
			adManager.manager = purchaseManager;
			adManager.settings = serverSettings;
			adManager.rewardsCard = rewardsCard;
			BuildStore();
			BuildTutorial();

			NoodleRoundedCorners corners = Add<NoodleRoundedCorners>("RoundedCorners");
			corners.phoneList = Resources.Load<TextAsset>("RoundedCornerPhones");
			// The seconds-since-last-ad timer is switched on a moment after the scene starts.
			GameObject adTimer = Obj("AdTimer", null, 0f, 0f, false);
			Add<NoodleTimer>(adTimer);
			EnableAfterTime enabler = Add<EnableAfterTime>("EnableAfterTime");
			enabler.toEnable = adTimer;
			enabler.seconds = 0.2f;
		}

		static void WireServices()
		{
			tutorial.manager = upDown;
			rewardsCard.manager = upDown;
			rewardsCard.mainMenu = mainMenu;
			adManager.game = upDown;
			storeKit.mainMenu = mainMenu;
			// The title card's way into the purchase menu; the pitch button shows once that menu has closed.
			TWButton unlock = Button("unlock full game", mainMenu.titleCard.transform, storeKit.gameObject, "showMenu", "Unlock full game", null, 0f, 0.45f);
			Label(unlock.text, TextLocalizatorEnum.TextState.unlockfullgame);
			localization.gameFontData = fontData;
		}

		// A button whose collider is known before its Awake, so disable() works while it is still inactive.
		static TWButton SvcButton(string name, Transform parent, GameObject target, string message, string label, float x, float y, float w = 3f, float h = 1f)
		{
			TWButton b = Button(name, parent, target, message, label, "", x, y);
			b.collider = b.GetComponent<BoxCollider>();
			b.collider.size = new Vector3(w, h, 1f);
			return b;
		}

		static tk2dSprite SvcBackdrop(string name, Transform parent)
		{
			tk2dSprite s = Sprite(name, parent, 0f, 0f, "backdrop");
			s.size = new Vector2(40f, 40f);
			s.color = Color.clear;
			return s;
		}

		static float SvcHalfHeight()
		{
			Camera cam = UnityEngine.Camera.main;
			return cam != null ? cam.orthographicSize : 5f;
		}

		static void BuildAudio()
		{
			audioManager = Add<AUDIO.AudioManager>("AudioManager");
			audioManager.drop = SvcClip("drop");
			audioManager.deal = SvcClip("deal");
			audioManager.flip = SvcClip("flip");
			audioManager.blocked = SvcClip("blocked");
			audioManager.win = SvcClip("win", 2f);
			audioManager.uiTap = SvcClip("uiTap");
			audioManager.notification = SvcClip("notification", 0.5f);
			audioManager.stamps = new List<AudioClip>();
			audioManager.stackCompletes = new List<AudioClip>();
			for (int i = 1; i <= 5; i++) {
				audioManager.stamps.Add(SvcClip("stamp" + i));
				audioManager.stackCompletes.Add(SvcClip("stackComplete" + i, 0.5f));
			}
			audioManager.ambients = List(SvcClip("ocean", 30f), SvcClip("creek", 30f), SvcClip("rainstorm", 30f));
			audioManager.sfxSource = Add<AudioSource>("SFX", audioManager.transform);
			audioManager.sfxSource.playOnAwake = false;
			audioManager.ambientSource = Add<AudioSource>("Ambient", audioManager.transform);
			audioManager.ambientSource.playOnAwake = false;
			audioManager.ambientSource.loop = true;
		}

		static AudioClip SvcClip(string name, float seconds = 0.2f)
		{
			return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
		}

		static void BuildNotifications()
		{
			// The notifier slides between local y 12 (hidden) and 10.04 (shown): its root puts 10.04 just under the screen's top.
			notifications = Add<NotificationManager>("Notifications", null, 0f, SvcHalfHeight() - 11f);
			GameObject n = Obj("Notification", notifications.transform, 0f, 12f, false);
			Sprite("NotificationBack", n.transform, 0f, 0f, "notification").size = new Vector2(10f, 1.6f);
			notifications.notification = n;
			notifications.notificationText = Text("NotificationText", n.transform);
		}

		// The stamp card: one stamp after each interstitial, five stamps give a free play.
		static void BuildRewardsCard()
		{
			rewardsCard = Add<FreeplayRewardsCard>("RewardsCard");
			Transform root = rewardsCard.transform;
			rewardsCard.notifications = notifications;
			GameObject backdrop = SvcBackdrop("StampBackdrop", root).gameObject;
			backdrop.SetActive(false);
			rewardsCard.backdrop = backdrop.GetComponent<tk2dSprite>();
			GameObject card = Obj("StampCard", root, 0f, -9f, false);
			rewardsCard.stampCardObject = card;
			Sprite("StampCardArt", card.transform, 0f, 0f, "stampcard").size = new Vector2(8f, 6f);
			Text("StampCardTitle", card.transform, "Thanks for watching! Here is a stamp.", 0f, 2.2f);
			rewardsCard.stampObjects = new GameObject[5];
			rewardsCard.stamps = new TextMeshPro[5];
			for (int i = 0; i < 5; i++) {
				float x = -3f + 1.5f * i;
				Sprite("StampSlot" + (i + 1), card.transform, x, 0.4f, "stampslot");
				TextMeshPro stamp = Text("Stamp" + (i + 1), card.transform, "★", x, 0.4f);
				stamp.gameObject.SetActive(false);
				rewardsCard.stampObjects[i] = stamp.gameObject;
				rewardsCard.stamps[i] = stamp;
			}
			rewardsCard.fiveSuitInfo = Text("StampInfoFiveSuit", card.transform, "Five stamps give a free <#f1a81f>Five Suit</color> play!", 0f, -1f).gameObject;
			rewardsCard.singleSuitInfo = Text("StampInfoExSingle", card.transform, "Five stamps give a free <#f1a81f>Ex Single Suit</color> play!", 0f, -1f).gameObject;
			rewardsCard.disableInfo = Text("StampInfoNoAds", card.transform, "Unlock the full game to turn ads off.", 0f, -1.7f).gameObject;
			rewardsCard.disableInfo.SetActive(false);
			rewardsCard.hideButton = SvcButton("collect", card.transform, rewardsCard.gameObject, "hide", "Collect", 0f, -2.5f);
		}

		// Purchases: the pitch button, the purchase menu that drops in from above, and the waiting blocker.
		static void BuildStore()
		{
			storeKit = Add<StoreKitManager>("StoreKitManager");
			storeKit.purchaseManager = purchaseManager;
			storeKit.adManager = adManager;
			GameObject target = storeKit.gameObject;

			storeKit.pitchButton = SvcButton("pitch", storeKit.transform, target, "showMenu", "Unlock full game!", 0f, 1.4f - SvcHalfHeight(), 5f, 1.2f).gameObject;
			storeKit.pitchButton.SetActive(false);

			// Hidden at local y 1 (above the screen), shown at -16 + purchaseMenuInY (the screen's middle).
			Transform anchor = Obj("PurchaseMenuAnchor", storeKit.transform, 0f, 16f).transform;
			GameObject menu = Obj("PurchaseMenu", anchor, 0f, 1f);
			storeKit.purchaseMenu = menu;
			Sprite("PurchaseMenuBack", menu.transform, 0f, 0f, "purchasemenu").size = new Vector2(10f, 14f);
			TextMeshPro title = Text("PurchaseTitle", menu.transform, "Unlock full game", 0f, 4.5f);
			Label(title, TextLocalizatorEnum.TextState.unlockfullgame);
			storeKit.buyText = Text("PurchasePitch", menu.transform, "No ads, unlimited plays and undos in every mode, and more numbered decks.", 0f, 2.8f);
			storeKit.costButtonText = Text("PurchasePrice", menu.transform, " -", 0f, 1.6f);
			storeKit.button1 = SvcButton("unlock", menu.transform, target, "unlockFullGame", "Unlock full game", 0f, 0.3f, 5f);
			Label(storeKit.button1.text, TextLocalizatorEnum.TextState.unlockfullgame);
			storeKit.button2 = SvcButton("restore", menu.transform, target, "RestorePurchases", "Restore purchases", 0f, -1.2f, 5f);
			Label(storeKit.button2.text, TextLocalizatorEnum.TextState.restorepurchases);
			storeKit.thanksText = Text("PurchaseThanks", menu.transform, "Thank you! The full game is unlocked.", 0f, 0.3f).gameObject;
			storeKit.thanksText.SetActive(false);
			TWButton back = SvcButton("back", menu.transform, target, "hideMenu", "Back", 0f, -4.5f);
			Label(back.text, TextLocalizatorEnum.TextState.back);

			purchasingBlock = Add<PurchasingBlock>("PurchasingBlock");
			GameObject block = Obj("PurchasingBlocker", purchasingBlock.transform, 0f, 0f, false);
			SvcBackdrop("PurchasingShade", block.transform).color = new Color(0f, 0f, 0f, 0.68f);
			block.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
			waitingAnimator waiting = Add<waitingAnimator>(block);
			waiting.card = Obj("WaitingCard", block.transform);
			Sprite("WaitingCardArt", waiting.card.transform, 0f, 0f, "waitingcard");
			Text("WaitingText", waiting.card.transform, "Please wait...", 0f, -1.5f);
			waiting.wiggleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.5f, -1f), new Keyframe(0.75f, 0.5f), new Keyframe(1f, 0f));
			purchasingBlock.block = block;
			purchasingBlock.waiting = waiting;
			storeKit.blocker = purchasingBlock;
		}

		// Tutorial steps: 9 the question, 0 > 1 > 2 > 5 > 4 the first-launch chain (4 ends it with the hints demo), the rest single tips.
		static readonly string[][] svcTutorialTexts = {
			/* 0 */ new[] { "Welcome to Flip Flop Solitaire! The goal is to move every card up onto the foundations at the top: one suit per pile, from Ace to King.",
				"Goal: build every card onto the foundations, Ace to King, by suit." },
			/* 1 */ new[] { "On the five columns a card goes on a card one higher OR one lower, in any suit: a 6 can go on a 5 or on a 7.",
				"Columns build up or down by one, regardless of suit." },
			/* 2 */ new[] { "Tap a card to send it to its best spot, or drag it where you want it. Moving a card turns over the hidden card under it.",
				"Tap to auto-move, drag to choose. Runs of one suit move together." },
			/* 3 */ new[] { "Tip: a run of cards moves together only when it is all one suit. Keep your runs to one suit to free your columns." },
			/* 4 */ new[] { "Out of moves? Tap the reinforcements to deal one card onto each column. Now let's look at some hints!",
				"Reinforcements: five cards, one onto each column. Here are your hints." },
			/* 5 */ new[] { "The two boosters hold a face-up card each. Play them onto the table whenever they fit.",
				"Boosters: two spare face-up cards, playable at any time." },
			/* 6 */ new[] { "A column holds at most 20 cards: that move would go over the limit." },
			/* 7 */ new[] { "An empty column! Any card, or any run of one suit, can move into it." },
			/* 8 */ new[] { "More suits now: columns still build up or down in any suit, but runs move together only when they share a suit, and each foundation takes one suit." },
			/* 9 */ new[] { "Welcome to Flip Flop Solitaire! How well do you know solitaire?" },
			/* 10 */ new[] { "No moves left? Deal the reinforcements, or open the menu to start a new game or restart this deal." },
			/* 11 */ new[] { "Tip: tap a card to move it to its best spot, or drag it to put it exactly where you want." },
			/* 12 */ new[] { "Only a run of one suit, each card one apart, moves together: the pulsing card breaks the run." },
		};

		static void BuildTutorial()
		{
			tutorial = Add<TutorialManager>("Tutorial");
			Transform root = tutorial.transform;
			GameObject target = tutorial.gameObject;
			tutorial.tapDelayTime = 0.75f;
			// Steps slide in from past the right edge and out past the left edge.
			Camera cam = UnityEngine.Camera.main;
			float halfW = cam != null ? cam.orthographicSize * cam.aspect : 3f;
			tutorial.leftAnchor = Obj("TutorialLeftAnchor", root, -halfW, 0f);
			tutorial.rightAnchor = Obj("TutorialRightAnchor", root, halfW, 0f);

			// The backdrop: tapping it anywhere moves to the next step; it is also the next-step button.
			TWButton next = SvcButton("next", root, target, "nextStep", "Tap to continue", 0f, 0f, 40f, 40f);
			tutorial.backdrop = Add<tk2dSprite>(next.gameObject);
			tutorial.backdrop.spriteNames.Add("backdrop");
			tutorial.backdrop.size = new Vector2(40f, 40f);
			tutorial.backdrop.color = Color.clear;
			tutorial.nextStepButton = next;
			next.gameObject.SetActive(false);

			tutorial.tutorials = new TutorialStep[svcTutorialTexts.Length];
			for (int i = 0; i < svcTutorialTexts.Length; i++) {
				TutorialStep step = Add<TutorialStep>("tutorial " + i, root, halfW + 5f, 3f);
				step.tutorialManager = tutorial;
				string[] texts = svcTutorialTexts[i];
				if (texts.Length == 2) {
					step.noviceTutorial = Text("tutorial " + i + " novice", step.transform, texts[0]);
					step.proTutorial = Text("tutorial " + i + " expert", step.transform, texts[1]);
					step.noviceTutorial.gameObject.SetActive(false);
					step.proTutorial.gameObject.SetActive(false);
				} else {
					step.proTutorial = step.noviceTutorial = Text("tutorial " + i + " text", step.transform, texts[0]);
				}
				step.gameObject.SetActive(false);
				tutorial.tutorials[i] = step;
			}
			TutorialStep question = tutorial.tutorials[9];
			TWButton novice = SvcButton("novice", question.transform, target, "setNovice", "Novice", -2f, -2f);
			Label(novice.text, TextLocalizatorEnum.TextState.novice);
			TWButton expert = SvcButton("expert", question.transform, target, "setExpert", "Expert", 2f, -2f);
			Label(expert.text, TextLocalizatorEnum.TextState.expert);

			tutorial.tutorials[0].nextStep = tutorial.tutorials[1];
			tutorial.tutorials[1].nextStep = tutorial.tutorials[2];
			tutorial.tutorials[2].nextStep = tutorial.tutorials[5];
			tutorial.tutorials[5].nextStep = tutorial.tutorials[4];
		}
	}
}
