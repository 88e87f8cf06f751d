// Numbered deals (J15, issue 4), layout per device (J19) and the scene helpers (J26).
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using FlipFlopHost;
using Library.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace FlipFlop.Tests
{
	public class DealsTests : Harness
	{
		const string PacksKey = "com.zalmevel.flipflopsolitaire.200decksunlocked";

		// A returning player: tutorial done, update notes seen, deck packs bought (set before Launch, read at start).
		static void ReturningPlayer(int packs = 0)
		{
			ObscuredPrefs.CryptoKey = "YOUR_OBSCURED_PREFS_KEY";
			ObscuredPrefs.SetBool("doneTut_Main", true);
			ObscuredPrefs.SetInt("update_latest", 6);
			ObscuredPrefs.SetByteArray(PacksKey, Enumerable.Range(0, 5).Select(i => (byte)(i < packs ? 1 : 0)).ToArray());
			ObscuredPrefs.Save();
		}

		static NumberedDeckStateInfo Deck(string suitId, int deck)
		{
			return NumberedDecksManager.suits.Find(s => s.suitId == suitId).numberedDeckDetails.gameStates[deck];
		}

		// Every pile's cards, hidden ones too, as the game holds them.
		static string Table()
		{
			return string.Join("|", MainScene.upDown.allHands.Select(h => h.name + ":" + string.Join(",", h.cards.Select(c => c.suit + "/" + c.value))));
		}

		static string Seed() { return SceneKit.Get(MainScene.upDown, "gameSeed").ToString(); }

		void PlayDeck(string tab, int index = 0)
		{
			Run("tap numbered deals");
			Run("wait 1");
			Run("tap " + tab);
			Run("wait 1");
			Run("tap deck " + index);
			Run("wait 10");
		}

		[Fact]
		public void J15_NumberedDeals_DeckOneDealsItsSeededGameAndShowsMidGameOnceSaved()
		{
			ReturningPlayer();
			Launch();
			Canvas canvas = MainScene.dealsDisplay.GetComponent<Canvas>();
			Assert.False(canvas.enabled);
			Run("tap numbered deals");
			Assert.True(canvas.enabled);
			string shown = Run("show");
			Assert.Contains("solved decks: 0/1", shown);
			Assert.Contains("deck range: Decks #1 - 10", shown);
			Assert.Contains("deck: Deck / #1", shown);
			Assert.Contains("buy decks: Unlock decks 2 to 202", shown);
			Assert.DoesNotContain("in progress", shown);
			Run("tap deck");
			Run("wait 10");
			Assert.Equal("1Seeded", MainScene.upDown.modeName);
			Assert.Equal("10000", Seed());
			Assert.Equal(52, MainScene.upDown.allCards.Count);
			Assert.False(canvas.enabled);
			Run("tap menu");
			Run("tap quit");
			Run("wait 3");
			Assert.Contains("in progress: in progress", Run("show"));
			Assert.True(Deck("1Seeded", 0).midGame);
		}

		// Issue 4: the state comes from the saved key at start, and follows the key when the save is cleared.
		[Fact]
		public void SavedDeckIsMidGameAfterARestartAndClearingTheSaveTurnsItBack()
		{
			ReturningPlayer();
			Launch();
			PlayDeck("1 suit");
			string dealt = Table();
			Run("tap menu");
			Run("tap quit");
			Launch();
			Run("tap numbered deals");
			Assert.Contains("in progress: in progress", Run("show"));
			Run("tap deck");
			Run("wait 10");
			Assert.Equal(dealt, Table());
			Run("tap menu");
			Run("tap restart deal");
			Run("wait 10");
			Assert.False(Deck("1Seeded", 0).midGame);
			Assert.False(EventPrefs.GetBool(UpDownManager.getEventPrefsSeededSaveName("1Seeded", 10000), false));
			Assert.Equal(dealt, Table());
		}

		// Deck N of a suit is seed 10000 * suit index + N - 1; an unsaved deck deals the same game at every launch.
		[Fact]
		public void DeckNumberMapsToItsSuitSeedAndDealsTheSameGameEveryLaunch()
		{
			ReturningPlayer(1);
			Launch();
			PlayDeck("2 suits", 1);
			Assert.Equal("2Seeded", MainScene.upDown.modeName);
			Assert.Equal("20001", Seed());
			string dealt = Table();
			Launch();
			Assert.False(Deck("2Seeded", 1).midGame);
			PlayDeck("2 suits", 1);
			Assert.Equal(dealt, Table());
			Launch();
			PlayDeck("2 suits", 0);
			Assert.Equal("20000", Seed());
			Assert.NotEqual(dealt, Table());
		}

		// A win completes the deck by its seed (UpDownManager.doGameComplete): solved, counted and saved.
		[Fact]
		public void CompletingADeckBySeedMarksItSolvedCountsAndSavesIt()
		{
			ReturningPlayer(1);
			Launch();
			Run("tap numbered deals");
			Run("wait 1");
			NumberedDecksManager.Instance.availableDecks["3Seeded"].CompleteGame(30006);
			Run("tap 3 suits");
			Run("wait 1");
			string shown = Run("show");
			Assert.Contains("solved decks: 1/201", shown);
			Assert.Contains("solved: solved", shown);
			Assert.True(Deck("3Seeded", 6).solved);
			Run("quit");
			Launch();
			Run("tap numbered deals");
			Assert.True(Deck("3Seeded", 6).solved);
			Assert.False(Deck("3Seeded", 5).solved);
			Assert.Equal(1, NumberedDecksManager.suits.Find(x => x.suitId == "3Seeded").numberedDeckDetails.numSolved);
		}

		// Decks 1 and 6 solved; the count shows no more solved decks than unlocked ones.
		[Theory]
		[InlineData(0, false, "solved decks: 1/1", "buy decks: Unlock decks 2 to 202")]
		[InlineData(2, false, "solved decks: 2/401", "buy decks: Unlock decks 402 to 602")]
		[InlineData(5, false, "solved decks: 2/1001", "buy decks: All decks unlocked!")]
		[InlineData(0, true, "solved decks: 2/1021", "buy decks: All decks unlocked!")]
		public void SavedPacksAndFullGameSetTheUnlockedDecksAndSolvedCount(int packs, bool fullGame, string count, string buyText)
		{
			ReturningPlayer(packs);
			ObscuredPrefs.SetByteArray("1SeededGameStates", new byte[] { 1, 0, 0, 0, 0, 1 });
			ObscuredPrefs.SetInt(StoreKitManager.UnlockedFullGameId, fullGame ? 1 : 0);
			ObscuredPrefs.Save();
			Launch();
			Run("tap numbered deals");
			string shown = Run("show");
			Assert.Contains(count, shown);
			Assert.Contains(buyText, shown);
			int unlocked = fullGame ? 1021 : 1 + 200 * packs;
			Assert.Equal(fullGame ? 5 : packs, NumberedDecksManager.Instance.unlockedDecks.count);
			Assert.Equal(unlocked, NumberedDecksManager.Instance.unlockedGames);
			Assert.True(Deck("1Seeded", unlocked - 1).unlocked);
			if (unlocked < 1021)
				Assert.True(Deck("1Seeded", unlocked).locked);
		}

		[Fact]
		public void PaidDeckPackUnlocksTheNext200DecksAndKeepsThem()
		{
			ReturningPlayer();
			Launch();
			Run("tap numbered deals");
			AndroidPluginStandIn.SetBillingPaidForTest(true);
			try {
				Run("tap buy decks");
				Run("wait 2");
			} finally {
				AndroidPluginStandIn.SetBillingPaidForTest(false);
			}
			string shown = Run("show");
			Assert.Contains("solved decks: 0/201", shown);
			Assert.Contains("buy decks: Unlock decks 202 to 402", shown);
			Assert.Contains("deck: Deck / #25", shown);
			Assert.True(Deck("1Seeded", 200).unlocked);
			Assert.True(Deck("1Seeded", 201).locked);
			Run("scroll 1 10");
			shown = Run("show");
			Assert.Contains("deck range: Decks #51 - 60", shown);
			Assert.Contains("deck: Deck / #51", shown);
			Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, ObscuredPrefs.GetByteArray(PacksKey));
			Launch();
			Assert.Equal(201, NumberedDecksManager.Instance.unlockedGames);
		}

		// Scrolled, the rows of decks 1-5 are reused for decks 51-55: winning deck 1 then must not mark deck 51.
		[Fact]
		public void ReusedRowShowsOnlyItsNewDecksState()
		{
			ReturningPlayer(1);
			Launch();
			Run("tap numbered deals");
			Run("wait 1");
			Run("scroll 1 10");
			NumberedDecksManager.Instance.availableDecks["1Seeded"].CompleteGame(10000);
			Run("wait 0.5");
			string shown = Run("show");
			Assert.Contains("deck: Deck / #51", shown);
			Assert.Contains("solved decks: 1/201", shown);
			Assert.DoesNotContain("solved: solved", shown);
		}

		// iPhone X (1125 x 2436, 18:9): the notch layout; the deals canvas matches width.
		[Fact]
		public void J19_LayoutPerDevice_IPhoneXMovesTheMenusAndDealsForTheNotch()
		{
			Environment.SetEnvironmentVariable("FLIPFLOP_SCREEN", "1125x2436");
			try {
				ReturningPlayer();
				Launch();
				Run("tap numbered deals");
				Transform pages = MainScene.dealsViews[0].transform.parent;
				Transform display = pages.parent;
				Assert.Equal(-80f, pages.localPosition.y, 3);
				Assert.Equal(new Vector2(750f, 1450f), ((RectTransform)pages).sizeDelta);
				Assert.True(display.Find("notch cover").gameObject.activeSelf);
				Assert.Equal(new Vector2(600f, 80f), ((RectTransform)display.Find("deals title")).sizeDelta);
				Assert.Equal(560f, display.Find("deals back").localPosition.y, 3);
				Assert.Equal(0f, display.GetComponent<CanvasScaler>().matchWidthOrHeight);
				Assert.Equal(-1f, iPhoneXAdjust.menuCardLayoutAdjust);
				Assert.Equal(-0.7f, iPhoneXAdjust.topBarY);
				Assert.Equal(-0.3f, MainScene.menuCards[0].normalY, 3);
			} finally {
				iPhoneXAdjust.menuCardLayoutAdjust = iPhoneXAdjust.menuTitleCardLayoutAdjust = iPhoneXAdjust.pauseMenuOverlay = 0f;
			}
		}

		// Each aspect ratio takes its branch: iPhone 2:3, iPhone tall 16:9, iPad 4:3, full screen 19:9 (not iPhone X).
		[Theory]
		[InlineData("640x960", -30f, 1f, 0f, 1f, -1.05f)]
		[InlineData("1080x1920", 0f, 1f, 0f, 1f, -1.05f)]
		[InlineData("1536x2048", 0f, 0.9f, 0f, 1f, -0.3f)]
		[InlineData("1080x2280", 0f, 1f, -0.8f, 0f, -1.05f)]
		public void AspectRatioPicksTheLayout(string screen, float pagesY, float pagesScale, float topBarY, float match, float menuCardY)
		{
			Environment.SetEnvironmentVariable("FLIPFLOP_SCREEN", screen);
			ReturningPlayer();
			Launch();
			Run("tap numbered deals");
			Transform pages = MainScene.dealsViews[0].transform.parent;
			Transform display = pages.parent;
			Assert.Equal(pagesY, pages.localPosition.y, 3);
			Assert.Equal(pagesScale, pages.localScale.x, 3);
			Assert.False(display.Find("notch cover").gameObject.activeSelf);
			Assert.Equal(590f, display.Find("deals back").localPosition.y, 3);
			Assert.Equal(match, display.GetComponent<CanvasScaler>().matchWidthOrHeight);
			Assert.Equal(topBarY, iPhoneXAdjust.topBarY);
			Assert.Equal(menuCardY, MainScene.menuCards[0].normalY, 3);
		}

		// The rate button (a UI Button with the Animation transition) plays its tap sound; the ad timer is switched on; the background is tiled; palette 7 is the default.
		[Fact]
		public void J26_SceneHelpers_RateButtonSoundsAdTimerStartsBackgroundTilesAndPaletteIsSet()
		{
			ReturningPlayer();
			Launch();
			AudioSource sfx = UnityEngine.Object.FindObjectOfType<AUDIO.AudioManager>().sfxSource;
			int played = sfx.playCount;
			Run("tap rate");
			Assert.Equal(played + 1, sfx.playCount);
			Assert.Same(UnityEngine.Object.FindObjectOfType<AUDIO.AudioManager>().uiTap, sfx.lastOneShot);
			Assert.NotNull(GameObject.Find("AdTimer"));
			tk2dSprite[] tiles = Tiles(MainScene.bgPattern);
			Assert.True(tiles.Length > 4);
			Assert.Equal(tiles.Length, tiles.Select(t => t.transform.position).Distinct().Count());
			Assert.Equal(7, PlayerPrefs.GetInt("palette", -1));
			Assert.Equal(MainScene.palette.image.height, MainScene.palette.palettes.Count);
		}

		// ButtonText swaps the icon glyphs H O I for their pressed forms while the Animator is in Pressed.
		[Fact]
		public void PressedButtonSwapsItsIconGlyphsUntilReleased()
		{
			ReturningPlayer();
			Launch();
			GameObject rate = GameObject.Find("rate");
			TMPro.TMP_Text label = rate.GetComponentInChildren<TMPro.TMP_Text>();
			label.text = "HOI";
			Button button = rate.GetComponent<Button>();
			button.OnPointerDown(new PointerEventData(null));
			Assert.Equal("abc", label.text);
			button.OnPointerUp(new PointerEventData(null));
			Assert.Equal("HOI", label.text);
		}

		// A press on a deck list gives it the start impulse, then speeds it up until released.
		[Fact]
		public void ScrollHelperPushesTheDeckListWhileHeld()
		{
			ReturningPlayer();
			Launch();
			Run("tap numbered deals");
			ScrollHelper helper = MainScene.dealsViews[0].GetComponentInChildren<ScrollHelper>();
			ScrollRect scroll = helper.GetComponentInParent<ScrollRect>();
			helper.OnPointerDown(new PointerEventData(null));
			Run("wait 0.5");
			Assert.True(scroll.velocity.y > 600f);
			helper.OnPointerUp(new PointerEventData(null));
			float released = scroll.velocity.y;
			Run("wait 0.5");
			Assert.True(scroll.velocity.y < released);
		}

		[Theory]
		[InlineData("iPhone10,3", true)]
		[InlineData("Pixel 7", false)]
		public void RoundedCornersComeFromThePhoneList(string model, bool rounded)
		{
			Environment.SetEnvironmentVariable("FLIPFLOP_DEVICE_MODEL", model);
			try {
				ReturningPlayer();
				Launch();
				Assert.Equal(rounded, NoodleRoundedCorners.instance.isRounded());
			} finally {
				Environment.SetEnvironmentVariable("FLIPFLOP_DEVICE_MODEL", null);
			}
		}

		// The seconds since the last ad count up by 5 only after a first launch was recorded.
		[Theory]
		[InlineData(1, 10)]
		[InlineData(0, 0)]
		public void AdTimerCountsOnlyAfterTheFirstLaunch(int firstLaunch, int seconds)
		{
			ReturningPlayer();
			PlayerPrefs.SetInt("firstLaunch", firstLaunch);
			PlayerPrefs.Save();
			Launch();
			int before = PlayerPrefs.GetInt("secondsSinceLastAd", 0);
			Run("wait 10");
			Assert.Equal(seconds, PlayerPrefs.GetInt("secondsSinceLastAd", 0) - before);
		}

		// The next pattern replaces every tile with one of the new pattern, in the same grid, and is kept.
		[Fact]
		public void NextBackgroundPatternRetilesAndIsSaved()
		{
			ReturningPlayer();
			Launch();
			BGPatternBuilder bg = MainScene.bgPattern;
			string grid = string.Join(";", Tiles(bg).Select(t => t.transform.position));
			bg.nextPattern();
			Run("wait 0.1");
			Assert.Equal(grid, string.Join(";", Tiles(bg).Select(t => t.transform.position)));
			Assert.All(Tiles(bg), t => Assert.Equal(bg.templateSprite.GetSpriteIdByName("02"), t.spriteId));
			Assert.Equal(2, ObscuredPrefs.GetInt("bgPattern", 1));
		}

		static tk2dSprite[] Tiles(BGPatternBuilder bg)
		{
			return bg.GetComponentsInChildren<tk2dSprite>().Where(t => t != bg.templateSprite).ToArray();
		}

		[Fact]
		public void ShareScreenshotWritesAPng()
		{
			ReturningPlayer();
			Launch();
			MainScene.screenshots2.takeScreenshot("Deal #1");
			Run("wait 0.5");
			byte[] png = File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "shared img.png"));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
		}
	}
}
