// The numbered deals part of the Main scene: NumberedDecksManager, the numbered deals display with a DealsView and scroll view per suit, the deck row and deck card prefabs, and the layout adjusters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Library.Scripts.UI.DisplayCollection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static FlipFlopHost.SceneKit;

namespace FlipFlopHost
{
	static partial class MainScene
	{
		internal static NumberedDecksManager decksManager;
		internal static NumberedDecksDisplayableItem dealsDisplay;
		internal static List<DealsView> dealsViews;

		const string DeckPackId = "com.zalmevel.flipflopsolitaire.200decksunlocked";

		static TWButton dealsBack, buyDecks;
		static NumberedDeckRow deckRowPrefab;

		static void BuildDeals()
		{
			decksManager = Add<NumberedDecksManager>("NumberedDecksManager");
			Add<iPhoneXAdjust>("iPhoneXAdjust");
			BuildDeckPrefabs();

			// A canvas in pixels of a 750 x 1334 screen (0.0075 world units a pixel), woken by MainMenuManager.Start.
			GameObject display = UI("numbered deals", null, 0f, 0f, 750f, 1334f, false);
			display.transform.localScale = new Vector3(0.0075f, 0.0075f, 1f);
			Canvas canvas = Add<Canvas>(display);
			canvas.renderMode = RenderMode.WorldSpace;
			CanvasScaler scaler = Add<CanvasScaler>(display);
			scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			scaler.referenceResolution = new Vector2(750f, 1334f);
			Add<AdjustCanvasScaler>(display);
			Add<CanvasGroup>(display);
			dealsDisplay = Add<NumberedDecksDisplayableItem>(display);
			DisableComponentVisibilityUpdated disabler = Add<DisableComponentVisibilityUpdated>(display);
			Set(disabler, "m_toChange", canvas);
			Set(disabler, "m_enabledOnVisible", true);
			Set(disabler, "m_displayableItem", dealsDisplay);

			TextMeshProUGUI header = UText("deals title", display.transform, "Numbered Deals", 0f, 560f);
			Label(header, TextLocalizatorEnum.TextState.numbereddeals);
			iPhoneXAdjustThis headerAdjust = Add<iPhoneXAdjustThis>(header.gameObject);
			headerAdjust.position = new Vector3(0f, -60f, 0f);
			headerAdjust.scale = new Vector3(-0.1f, -0.1f, 0f);
			headerAdjust.rectTransform = (RectTransform)header.transform;
			headerAdjust.rtWidth = 600f;
			headerAdjust.rtHeight = 80f;

			dealsBack = UIButton("deals back", display.transform, "Back", -280f, 560f);
			Label(dealsBack.GetComponent<TMP_Text>(), TextLocalizatorEnum.TextState.back);
			NotiPhoneXAdjustThis backAdjust = Add<NotiPhoneXAdjustThis>(dealsBack.gameObject);
			backAdjust.position = new Vector3(0f, 30f, 0f);
			backAdjust.scale = Vector3.zero;
			backAdjust.rectTransform = (RectTransform)dealsBack.transform;
			backAdjust.rtWidth = 160f;
			backAdjust.rtHeight = 80f;

			GameObject notch = UI("notch cover", display.transform, 0f, 640f, 750f, 60f);
			Add<Image>(notch).color = Color.black;
			Set(Add<DisplayOnDevice>(notch), "m_iPhoneX", true);

			// The suit tabs and pages, moved and sized for the screen's aspect ratio.
			GameObject pages = UI("suit pages", display.transform, 0f, 0f, 750f, 1180f);
			AspectRatioAdjuster adjuster = Add<AspectRatioAdjuster>(pages);
			adjuster.iPhone = Aspect(true, new Vector3(0f, -30f, 0f), Vector3.zero, null, 0f, 0f);
			adjuster.iPhoneTall = Aspect(true, Vector3.zero, Vector3.zero, null, 0f, 0f);
			adjuster.iPhoneX = Aspect(true, new Vector3(0f, -80f, 0f), Vector3.zero, (RectTransform)pages.transform, 750f, 1450f);
			adjuster.iPad = Aspect(false, Vector3.zero, new Vector3(0.9f, 0.9f, 1f), (RectTransform)pages.transform, 830f, 1100f);

			string[] names = { "1 suit", "2 suits", "3 suits", "4 suits", "5 suits", "ex single" };
			string[] titles = { "Single Suit", "Two Suit", "Three Suit", "Four Suit", "Five Suit", "Ex Single Suit" };
			string[] suitIds = { "1Seeded", "2Seeded", "3Seeded", "4Seeded", "5Seeded", "1exSeeded" };
			TextLocalizatorEnum.TextState[] keys = { TextLocalizatorEnum.TextState.singlesuit, TextLocalizatorEnum.TextState.twosuit,
				TextLocalizatorEnum.TextState.threesuit, TextLocalizatorEnum.TextState.foursuit, TextLocalizatorEnum.TextState.fivesuit,
				TextLocalizatorEnum.TextState.exsinglesuit };
			dealsViews = new List<DealsView>();
			for (int i = 0; i < suitIds.Length; i++)
				dealsViews.Add(BuildDealsView(pages.transform, names[i] + " deals", titles[i], suitIds[i], i == 0));

			// A tab shows its suit's view and hides the others (persistent onClick calls).
			for (int i = 0; i < names.Length; i++) {
				GameObject tab = UI(names[i], pages.transform, -300f + 120f * i, 480f, 110f, 60f);
				Label(UText(tab, titles[i]), keys[i]);
				Button button = Add<Button>(tab);
				for (int j = 0; j < dealsViews.Count; j++)
					button.onClick.AddListener(j == i ? (UnityAction)dealsViews[j].Show : dealsViews[j].Hide);
			}

			// Buys the next deck pack; its text says which decks it unlocks.
			buyDecks = UIButton("buy decks", pages.transform, "", 0f, -450f);
			buyDecks.argument = DeckPackId + "0";
			Add<AllDecksPurchasedText>(buyDecks.gameObject);
			Add<HideBelowIOSVersion>(buyDecks.gameObject);
		}

		// One suit's page: title, solved count, and the deck list that reuses its rows.
		static DealsView BuildDealsView(Transform parent, string name, string title, string suitId, bool shown)
		{
			GameObject page = UI(name, parent, 0f, 0f, 750f, 1000f);
			Add<CanvasGroup>(page);
			DealsView view = Add<DealsView>(page);
			if (!shown)
				Set(view, "m_visible", false);
			Set(view, "m_titleName", title);
			Set(view, "m_suitId", suitId);
			Set(view, "m_titleText", UText("suit title", page.transform, title, 0f, 400f));
			Set(view, "m_completeDecksText", UText("solved decks", page.transform, "", 0f, 360f));
			Set(view, "m_parentDisplayableItem", dealsDisplay);

			GameObject list = UI("deck scroll view", page.transform, 0f, 40f, 700f, 560f);
			ScrollRect scrollRect = Add<ScrollRect>(list);
			scrollRect.horizontal = false;
			scrollRect.movementType = ScrollRect.MovementType.Elastic;
			GameObject viewport = UI("deck list", list.transform, 0f, 0f, 700f, 300f);
			ScrollHelper helper = Add<ScrollHelper>(viewport);
			Set(helper, "m_scrollRect", scrollRect);
			Set(helper, "m_startImpulse", new Vector2(0f, 600f));
			Set(helper, "m_acceleration", new Vector2(0f, 400f));
			GameObject content = UI("content", viewport.transform, 0f, 0f, 700f, 140f);
			GameObject rows = UI("rows", content.transform, 0f, 0f, 700f, 140f);
			GridLayoutGroup grid = Add<GridLayoutGroup>(rows);
			grid.cellSize = new Vector2(700f, 130f);
			grid.spacing = new Vector2(0f, 10f);
			grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.constraintCount = 1;
			scrollRect.viewport = (RectTransform)viewport.transform;
			scrollRect.content = (RectTransform)content.transform;

			NumberedDecksScrollView scroll = Add<NumberedDecksScrollView>(list);
			Set(scroll, "m_viewportRectTransform", (RectTransform)viewport.transform);
			Set(scroll, "m_content", (RectTransform)content.transform);
			Set(scroll, "m_layoutGroup", grid);
			Set(scroll, "m_numberedDeckRowPrefab", deckRowPrefab);
			Set(scroll, "m_dealsView", view);
			Set(scroll, "m_deckRangeText", UText("deck range", page.transform, "", 0f, 320f));
			return view;
		}

		// A row of five deck cards; each card shows its deck number, lock, colour and state objects, and plays its deck when tapped.
		static void BuildDeckPrefabs()
		{
			GameObject card = Prefab("deck card");
			Add<RectTransform>(card).sizeDelta = new Vector2(130f, 130f);
			Add<CanvasGroup>(card);
			Image background = Add<Image>(card);
			NumberedDeckCard deckCard = Add<NumberedDeckCard>(card);
			TWButton play = UIButton("deck", card.transform, "", 0f, 10f);
			play.target = card;
			play.message = "Play";
			Set(deckCard, "m_dealNumberText", play.GetComponent<TextMeshProUGUI>());
			Set(deckCard, "m_lockText", UText("lock", card.transform, "", 0f, -40f));
			Image frame = Add<Image>(UI("frame", card.transform, 0f, 0f, 130f, 130f));
			Color locked = new Color(0.45f, 0.45f, 0.45f), unlocked = Color.white, solved = new Color(0.35f, 0.8f, 0.35f), midGame = new Color(1f, 0.8f, 0.2f);
			Set(deckCard, "m_cardColor", StateColor(background, locked, unlocked, solved, midGame));
			var colors = (IList)Get(deckCard, "m_objectColors");
			colors.Add(StateColor(background, locked, unlocked, solved, midGame));
			colors.Add(StateColor(frame, locked * 0.8f, new Color(0.2f, 0.4f, 0.9f), solved * 0.8f, midGame * 0.8f));
			var states = (IList)Get(deckCard, "m_stateObjects");
			states.Add(StateObject(Add<Image>(UI("lock icon", card.transform, 40f, 40f, 30f, 30f)).gameObject, true, false, false, false));
			states.Add(StateObject(Add<Image>(UI("play icon", card.transform, 40f, 40f, 30f, 30f)).gameObject, false, true, false, false));
			states.Add(StateObject(UText("in progress", card.transform, "in progress", 0f, -50f).gameObject, false, false, false, true));
			states.Add(StateObject(UText("solved", card.transform, "solved", 0f, -50f).gameObject, false, false, true, false));

			GameObject row = Prefab("deck row");
			Add<RectTransform>(row).sizeDelta = new Vector2(700f, 130f);
			deckRowPrefab = Add<NumberedDeckRow>(row);
			Set(deckRowPrefab, "m_numberedDeckCardPrefab", deckCard);
		}

		static void WireDeals()
		{
			dealsBack.target = mainMenu.gameObject;
			dealsBack.message = "backFromNumberDecks";
			buyDecks.target = storeKit.gameObject;
			buyDecks.message = "BuyProductID";
			// The deck pack button asks for the next pack not bought yet (no script in src keeps its argument).
			bool listening = false;
			Action nextPack = () => {
				if (decksManager == null || decksManager.unlockedDecks == null)
					return;
				if (decksManager.unlockedDecks.TryGetNextAvailableDeckPurchase(out string next)) {
					buyDecks.argument = next;
					buyDecks.enable();
				} else
					buyDecks.disable();
			};
			storeKit.onInit += () => {
				if (!listening && decksManager != null && decksManager.unlockedDecks != null) {
					listening = true;
					decksManager.unlockedDecks.countChanged += count => nextPack();
				}
				nextPack();
			};
		}

		static GameObject UI(string name, Transform parent, float x, float y, float width, float height, bool active = true)
		{
			GameObject go = Obj(name, parent, x, y, active);
			Add<RectTransform>(go).sizeDelta = new Vector2(width, height);
			return go;
		}

		static TextMeshProUGUI UText(string name, Transform parent, string text, float x, float y)
		{
			return UText(UI(name, parent, x, y, 300f, 60f), text);
		}

		static TextMeshProUGUI UText(GameObject go, string text)
		{
			TextMeshProUGUI t = Add<TextMeshProUGUI>(go);
			t.text = text;
			t.alignment = TextAlignmentOptions.Center;
			return t;
		}

		// A TWButton on a UI object: its label is a TextMeshProUGUI on the same object.
		static TWButton UIButton(string name, Transform parent, string label, float x, float y)
		{
			GameObject go = UI(name, parent, x, y, 160f, 80f);
			UText(go, label);
			return Add<TWButton>(go);
		}

		static AAA_Setting Aspect(bool addValues, Vector3 position, Vector3 scale, RectTransform rect, float width, float height)
		{
			return new AAA_Setting { addValues = addValues, position = position, scale = scale, rectTransform = rect, rtWidth = width, rtHeight = height };
		}

		static object Nested(string type, params object[] fieldsAndValues)
		{
			object o = Activator.CreateInstance(typeof(NumberedDeckCard).GetNestedType(type, BindingFlags.NonPublic), true);
			for (int i = 0; i < fieldsAndValues.Length; i += 2)
				Set(o, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
			return o;
		}

		static object StateColor(Graphic graphic, Color locked, Color unlocked, Color solved, Color midGame)
		{
			return Nested("StateColor", "m_graphic", graphic, "m_lockedColor", locked, "m_unlockedColor", unlocked, "m_solvedColor", solved, "m_midGameColor", midGame);
		}

		static object StateObject(GameObject go, bool locked, bool unlocked, bool solved, bool midGame)
		{
			return Nested("StateObject", "m_gameObject", go, "m_visibleWhenLocked", locked, "m_visibleWhenUnlocked", unlocked, "m_visibleWhenSolved", solved, "m_visibleWhenMidGame", midGame);
		}
	}
}
