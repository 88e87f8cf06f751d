// Main menu, free plays, ads, options, achievements, notifications, purchases, back button, update notes,
// more games, audio and haptics (J3, J10-J14, J16, J17, J20, J21, J24).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using FlipFlopHost;
using UnityEngine;
using Xunit;

namespace FlipFlop.Tests
{
	public class MenuTests : Harness
	{
		public MenuTests()
		{
			// A new process starts with no video ad known and no plugin calls.
			UnityHelper.AdVdioSwitch = false;
			AndroidPluginStandIn.movedToBack = false;
			AndroidPluginStandIn.calls.Clear();
		}

		// A returning player (tutorial done) with these prefs saved before the start.
		void Returning(Action prefs = null, float seconds = 8f)
		{
			ObscuredPrefs.CryptoKey = "YOUR_OBSCURED_PREFS_KEY";
			ObscuredPrefs.SetBool("doneTut_Main", true);
			prefs?.Invoke();
			PlayerPrefs.Save();
			Launch(seconds);
		}

		// What the screen shows, runs of spaces as one.
		string Show() { return Regex.Replace(Run("show"), " {2,}", " "); }

		// The player quits and starts the game again.
		void Restart()
		{
			Run("quit");
			// A new process: the SDK bridge's callbacks and the audio settings kept in statics are gone.
			UnityHelper.OnAdsSucceed = null;
			UnityHelper.OnAdsFailed = null;
			UnityHelper.OnPurchaseSucceed = null;
			UnityHelper.OnPurchaseFailed = null;
			foreach (var field in typeof(AUDIO.AudioManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			Launch(8f);
		}

		static string Line(string show, string name)
		{
			return show.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": ")) ?? "";
		}

		static int Coins(string key) { return ObscuredPrefs.GetInt(key, 0); }

		static int Dealt() { return MainScene.upDown.allHands.Sum(h => h.cards.Count); }

		static int Calls(string method) { return AndroidPluginStandIn.calls.Count(c => c == method); }

		// A Single Suit game one move from the win: 51 cards on the foundations, the last king on column 1.
		static void NearWin(int moves, float time)
		{
			var cards = new System.Collections.Generic.List<string>();
			for (int f = 0; f < 4; f++)
				for (int v = 1; v <= (f == 3 ? 12 : 13); v++)
					cards.Add(cards.Count + ":0:" + v + ":1:0:" + (5 + f));
			cards.Add("51:0:13:1:0:0");
			ObscuredPrefs.SetString("saveFile_1", string.Join(",", cards) + "||0|" + moves + "|" + time + "|12345");
		}

		static string Plain(string text) { return Regex.Replace(text, "<[^>]*>", ""); }

		[Fact]
		public void J3_MainMenu_CardsShowStatsOpenOnTapAndRememberTheOpenCard()
		{
			Returning(() => {
				ObscuredPrefs.SetInt("totalPlays_2", 7);
				ObscuredPrefs.SetInt("totalWins_2", 3);
				ObscuredPrefs.SetInt("bestMoves_2", 120);
			});
			string menu = Show();
			foreach (string title in new[] { "Single Suit", "Two Suit", "Three Suit", "Four Suit", "Five Suit", "Ex Single Suit" })
				Assert.Contains(": " + title + "\n", menu);
			Assert.Equal("single suit plays: Total plays: 0", Line(menu, "single suit plays"));
			Assert.Contains("two suit,", menu.Split('\n').Last());

			Run("tap two suit");
			Run("wait 1");
			string open = Show();
			Assert.Equal("two suit plays: Total plays: 7", Line(open, "two suit plays"));
			Assert.Equal("two suit wins: Total wins: 3", Line(open, "two suit wins"));
			Assert.Equal("two suit fewest moves: Fewest moves: 120", Line(open, "two suit fewest moves"));
			Assert.Equal("two suit unlock: Win a Single Suit game to unlock", Line(open, "two suit unlock"));
			Assert.True(MainScene.menuCards[1].expanded);
			Assert.False(MainScene.menuCards[2].expanded);

			// Started again, the two suit card is the open one.
			Restart();
			Assert.True(MainScene.menuCards[1].expanded);
			Assert.Equal("two suit plays: Total plays: 7", Line(Show(), "two suit plays"));

			// Choice menu: a standard game takes the choice buttons away, not while its click is off.
			TWButton standard = GameObject.Find("standard game").GetComponent<TWButton>();
			standard.DisableClick();
			Run("tap standard game");
			Run("wait 1");
			Assert.True(MainScene.menuChoice.activeSelf);
			standard.enable();
			Run("tap standard game");
			Run("wait 1");
			Assert.False(MainScene.menuChoice.activeSelf);

			// Exit menu: asked of the SDK, its exit callback shows it over the menu, "no" takes it away.
			UnityHelper.Unity_ExitApp();
			Run("wait 1");
			Assert.Contains("exit question: Exit the game?", Show());
			Run("tap no");
			Run("wait 1");
			Assert.False(MainScene.menuExit.activeSelf);
			Assert.True(MainScene.mainMenu.visible);
		}
			

		

		[Fact]
		public void J10_FreePlays_NoPlaysLeftInExSingleSuitThenTheVideoGivesThreeAndDeals()
		{
			Returning(() => {
				ObscuredPrefs.SetInt("lastOpenedSection", 5);
				ObscuredPrefs.SetInt("exSingleSuitCoins", 0);
			});
			Run("tap play");
			Run("wait 2");
			Assert.Contains("NoPlaysText: No plays remaining", Show());
			Assert.Equal(0, Dealt());
			Assert.Equal(-1, Coins("exSingleSuitCoins"));

			Run("wait 6");
			Assert.True(UnityHelper.AdVdioSwitch);
			Run("tap get plays");
			Run("wait 3");
			Assert.False(MainScene.noPlaysRemainObject.activeSelf);
			Assert.Equal(2, Coins("exSingleSuitCoins"));
			Assert.True(Dealt() > 0);
			Run("tap menu");
			Run("wait 1");
			Assert.Contains("Free plays left: 2", Show());
		}

		[Fact]
		public void FreePlayCoins_OneSpentPerGameInEachLimitedMode_NoneInSingleSuit()
		{
			string[] keys = { "twoSuitCoins", "threeSuitCoins", "fourSuitCoins", "fiveSuitCoins", "exSingleSuitCoins" };
			Returning(() => {
				foreach (string key in keys)
					ObscuredPrefs.SetInt(key, 2);
			});
			string[] cards = { "single suit", "two suit", "three suit", "four suit", "five suit", "ex single suit" };
			for (int i = 0; i < cards.Length; i++) {
				if (i > 0)
					Run("tap " + cards[i]);
				Run("wait 0.5");
				Run("tap play");
				Run("wait 1");
				Assert.True(Dealt() > 0, cards[i]);
				for (int k = 0; k < keys.Length; k++)
					Assert.Equal(k < i ? 1 : 2, Coins(keys[k]));
				Run("tap menu");
				Run("wait 0.5");
				Run("tap quit");
				Run("wait 1.5");
			}
		}

		[Fact]
		public void MenuCardVideo_WithNoPlaysLeftTheCardsVideoGivesThreePlaysAndStartsItsMode()
		{
			Returning(() => {
				ObscuredPrefs.SetInt("lastOpenedSection", 4);
				ObscuredPrefs.SetInt("fiveSuitCoins", -1);
			});
			Assert.DoesNotContain("play,", Show().Split('\n').Last());
			Run("wait 7");
			Run("tap play video");
			Run("wait 1");
			Assert.Equal("5", MainScene.upDown.modeName);
			Assert.True(Dealt() > 0);
			Assert.Equal(2, Coins("fiveSuitCoins"));
		}

		[Fact]
		public void J11_Ads_BannerOnTheMenuVideoPolledInterstitialAfterThirtySecondsOfPlay()
		{
			Returning();
			Assert.Equal(1, Calls("Android_BannerAD"));
			Assert.Equal(0, Calls("Android_GetVideoAD"));
			Assert.False(UnityHelper.AdVdioSwitch);
			Run("tap play");
			Run("wait 7");
			Assert.Equal(1, Calls("Android_GetVideoAD"));
			Assert.True(UnityHelper.AdVdioSwitch);

			Run("wait 18");
			Run("tap menu");
			Run("tap resume");
			Assert.Equal(0, Calls("Android_PopAD"));
			Run("wait 6");
			Run("tap menu");
			Run("tap resume");
			Run("wait 2");
			Assert.Equal(1, Calls("Android_PopAD"));
			Assert.False(MainScene.upDown.AdStated);
			Assert.Contains("Stamp1: ★", Show());
		}

		[Fact]
		public void StampCard_FifthStampGivesOneExSingleSuitPlayWithItsNotification()
		{
			Returning(() => {
				ObscuredPrefs.SetInt("numStamps", 4);
				ObscuredPrefs.SetInt("exSingleSuitCoins", -1);
			});
			Run("tap play");
			Run("wait 1");
			MainScene.upDown.timer = 31f;
			Run("tap menu");
			Run("tap resume");
			Run("wait 2");
			string shown = Show();
			Assert.Contains("Stamp5: ★", shown);
			Assert.Contains("NotificationText: +1 Freeplay for Ex Single Suit !", shown);
			Assert.Equal(0, ObscuredPrefs.GetInt("numStamps", -1));
			Assert.True(ObscuredPrefs.GetBool("fiveSuitCoinNext", false));
			Run("tap collect");
			Run("wait 1");
			Assert.False(MainScene.rewardsCard.stampCardObject.activeSelf);
			Assert.False(MainScene.adManager.showingAd);

			// The free play deals an Ex Single Suit game.
			Run("tap menu");
			Run("tap quit");
			Run("wait 1.5");
			Run("tap ex single suit");
			Run("tap play");
			Run("wait 1");
			Assert.False(MainScene.noPlaysRemainObject.activeSelf);
			Assert.True(Dealt() > 0);
		}

		[Fact]
		public void J12_Options_EachOptionIsShownOnTheSampleCardsAndSavedOverARestart()
		{
			Returning();
			Run("tap options");
			Run("wait 1.5");
			ColorPalette palette = MainScene.optionsMenu.colorPaletteManager;
			CardInfo sample = MainScene.optionsMenu.sampleCards[0];
			Run("tap card color");
			Run("tap card back");
			Run("tap background");
			Run("tap big numbers");
			Run("tap single suit color");
			int next = 8 % palette.palettes.Count;
			Assert.Equal(next, palette.curPalette);
			Assert.Equal(palette.palettes[next].suits[0], sample.topBar.color);
			Assert.Equal(palette.palettes[1].background, sample.cardArtBack.color);
			Assert.Equal(4.37f, sample.smNum.fontSize);
			Assert.Equal(2, (int)MainScene.bgPattern.curPattern);
			string page1 = Show();
			Assert.Contains("big numbers: Big card numbers", page1);
			Assert.Contains("suit: D", page1);
			Run("slide volume slider 0.2");
			Assert.Equal(0.2f, MainScene.audioManager.sfxSource.volume, 2);
			Assert.Equal("K", MainScene.optionsMenu.GetComponentsInChildren<ZUISlider>(true)[0].TMP_Expression.text);

			Run("tap next page");
			Run("tap conserve battery");
			Run("tap clock");
			string page2 = Show();
			Assert.Contains("conserve battery: Conserve battery: On", page2);
			Assert.Contains("clock: Clock: Time of day", page2);
			Assert.Equal(30, Application.targetFrameRate);
			Run("tap previous page");
			Assert.True(MainScene.optionsMenu.page1.activeSelf);

			Restart();
			Assert.Equal(30, Application.targetFrameRate);
			Run("tap options");
			Run("wait 1.5");
			palette = MainScene.optionsMenu.colorPaletteManager;
			Assert.Equal(next, palette.curPalette);
			Assert.Equal(1, palette.curBackPalette);
			Assert.Equal(2, (int)MainScene.bgPattern.curPattern);
			Assert.Equal(0.2f, MainScene.audioManager.sfxSource.volume, 2);
			page1 = Show();
			Assert.Contains("big numbers: Big card numbers", page1);
			Assert.Contains("suit: D", page1);
			Run("tap next page");
			page2 = Show();
			Assert.Contains("conserve battery: Conserve battery: On", page2);
			Assert.Contains("clock: Clock: Time of day", page2);
		}

		[Fact]
		public void J24_AudioAndHaptics_VolumeAmbientAndHapticsDriveTheSoundsAndComeBackAfterARestart()
		{
			Returning();
			AUDIO.AudioManager audio = MainScene.audioManager;
			Assert.Null(audio.ambientSource.clip);
			Run("tap options");
			Run("wait 1.5");
			Run("slide volume slider 0.4");
			Run("tap next page");
			string[] ambients = { "ocean", "creek", "rainstorm" };
			for (int i = 0; i < 3; i++) {
				Run("tap ambient audio");
				Assert.Equal(ambients[i], audio.ambientSource.clip.name);
				Assert.True(audio.ambientSource.isPlaying);
				Assert.Equal(0.4f, audio.ambientSource.volume, 2);
			}
			Assert.Contains("ambient audio: Ambient audio: Rainstorm", Show());
			Run("tap ambient audio");
			Assert.Null(audio.ambientSource.clip);
			Run("tap ambient audio");
			Run("tap ambient audio");
			Assert.Contains("ambient audio: Ambient audio: Creek", Show());

			// Haptics on (the default): a tap sounds and vibrates; off: it only sounds.
			int vibrations = Vibration.count, sounds = audio.sfxSource.playCount;
			Run("tap clock");
			Assert.Equal(audio.uiTap, audio.sfxSource.lastOneShot);
			Assert.True(audio.sfxSource.playCount > sounds);
			Assert.True(Vibration.count > vibrations);
			Run("tap haptics");
			Assert.Contains("haptics: Haptics: Off", Show());
			vibrations = Vibration.count;
			Run("tap clock");
			Assert.Equal(vibrations, Vibration.count);

			Restart();
			audio = MainScene.audioManager;
			Assert.Equal(0.4f, audio.sfxSource.volume, 2);
			Assert.Equal("creek", audio.ambientSource.clip.name);
			Assert.Equal(0, AUDIO.AudioManager.GetHapticsAmt());
			vibrations = Vibration.count;
			Run("tap options");
			Run("wait 1.5");
			Assert.Equal(vibrations, Vibration.count);
		}

		[Fact]
		public void J13_Achievements_AWinUnlocksThoseWhoseRuleItMeetsWithANotificationAndTheListCountsThem()
		{
			Returning(() => NearWin(99, 55f));
			Run("tap play");
			Run("wait 1.5");
			Run("card tableau 1");
			Run("wait 1");
			Assert.Contains("NotificationText: First of many achievement complete! / Win a Single Suit game.", Show());
			// Wins 1, time under 60 s, no undos, 100 moves: "at least" and "at most" requirements met at their bounds.
			string[] won = { "1GAME", "HORSEFINGERS", "CARFINGERS", "AIRPLANEFINGERS", "PENCIL", "PEN", "NORMAL", "BIG" };
			string[] notWon = { "10GAME", "ROCKETSHIPFINGERS", "PAINT", "PLANET", "GALAXY" };
			foreach (string id in won)
				Assert.True(ObscuredPrefs.GetInt("achievement_1S_" + id, 0) == 1, id);
			foreach (string id in notWon)
				Assert.True(ObscuredPrefs.GetInt("achievement_1S_" + id, 0) == 0, id);

			Restart();
			Run("tap achievements");
			Run("wait 1.5");
			AchievementHandler list = MainScene.achievementsList.achievements;
			Assert.Equal("8/102", Plain(list.numCompleteText.text));
			Assert.Equal(8, list.achievementText.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
			Assert.Contains("<s>First of many</s>", list.achievementText.text);
			Assert.DoesNotContain("<s>Ten down</s>", list.achievementText.text);
			Run("tap next page");
			Assert.Contains("9</sup>", list.achievementText.text);
			Assert.Contains("<s>Pencil decisions</s>", list.achievementText.text);
			Assert.True(list.btn_prev.gameObject.activeSelf);
		}

		

		[Fact]
		public void J14_Notifications_QueuedSlideInStaySlideOutThenTheNextOneAchievedOnlyOnce()
		{
			Returning();
			AchievementHandler achievements = MainScene.achievementsList.achievements;
			achievements.checkAchievement("1S_1GAME", 1);
			achievements.checkAchievement("1S_1GAME", 1);
			achievements.checkAchievement("2S_1GAME", 1);
			Transform note = MainScene.notifications.notification.transform;
			float shown = 10.04f + iPhoneXAdjust.notifierShowAdjust;
			Run("wait 0.5");
			Assert.StartsWith("First of many", Plain(MainScene.notifications.notificationText.text));
			Assert.Equal(shown, note.localPosition.y, 2);
			Run("wait 4");
			Assert.Equal(shown, note.localPosition.y, 2);
			Run("wait 1.5");
			Assert.StartsWith("First things first", Plain(MainScene.notifications.notificationText.text));
			Run("wait 6");
			Assert.False(note.gameObject.activeSelf);
			Assert.Equal("2/102", Plain(achievements.numCompleteText.text));
		}

		[Fact]
		public void J16_Purchases_UnpaidBillingHidesTheBlockerRestoreFindsNothingPaidUnlocksTheFullGame()
		{
			Returning(() => {
				ObscuredPrefs.SetInt("lastOpenedSection", 1);
				ObscuredPrefs.SetInt("twoSuitCoins", -1);
			});
			PurchaseManager purchases = MainScene.purchaseManager;
			Run("tap unlock full game");
			Run("wait 1");
			Run("tap unlock");
			Assert.Equal(1, Calls("Android_Billing"));
			Assert.False(MainScene.purchasingBlock.isShowing());
			Assert.False(purchases.isPurchased());
			Run("tap restore");
			Assert.Equal(1, Calls("Android_Restore"));
			Assert.False(purchases.isPurchased());

			AndroidPluginStandIn.SetBillingPaidForTest(true);
			try {
				Run("tap unlock");
			} finally {
				AndroidPluginStandIn.SetBillingPaidForTest(false);
			}
			Assert.True(purchases.isPurchased());
			Assert.False(MainScene.purchasingBlock.isShowing());
			Assert.Contains("PurchaseThanks: Thank you! The full game is unlocked.", Show());
			Assert.False(MainScene.adManager.showAds);
			Assert.Equal(1, Calls("Android_CloseBannerAD"));

			// No play limit, no undo limit, no interstitial.
			Run("tap back");
			Run("wait 1.5");
			Run("tap play");
			Run("wait 1");
			Assert.True(Dealt() > 0);
			Assert.Equal(-1, Coins("twoSuitCoins"));
			Assert.False(MainScene.upDown.remainUndoText.gameObject.activeSelf);
			MainScene.upDown.timer = 31f;
			Run("tap menu");
			Run("tap resume");
			Assert.Equal(0, Calls("Android_PopAD"));
		}

		[Fact]
		public void J17_BackButton_RunsEachPanelsBackActionThenMovesTheActivityToTheBack()
		{
			Returning();
			Run("tap options");
			Run("wait 1.5");
			Run("key escape");
			Run("wait 1.5");
			Assert.False(MainScene.optionsMenu.visible);
			Assert.True(MainScene.mainMenu.visible);
			Assert.Contains("two suit", Show());

			// Numbered deals: back comes to the choice menu, whose stack is empty.
			Run("tap numbered deals");
			Run("wait 1.5");
			Assert.True(MainScene.dealsDisplay.visible);
			Run("key escape");
			Run("wait 1.5");
			Assert.False(MainScene.dealsDisplay.visible);
			Assert.Contains("standard game", Show());
			Assert.False(AndroidPluginStandIn.movedToBack);

			Run("key escape");
			Assert.True(AndroidPluginStandIn.movedToBack);
		}

		[Fact]
		public void J20_UpdateNotes_ShownOnceForTheirVersionThenClosed()
		{
			Returning();
			Assert.Contains("update notes: What's new:", Show());
			Run("tap close notes");
			Assert.DoesNotContain("update notes:", Show());
			Restart();
			Assert.False(MainScene.updateNotes.gameObject.activeSelf);
			Assert.DoesNotContain("update notes:", Show());
		}

		[Fact]
		public void J21_MoreGames_SlidesInOverAFadeWithOtherButtonsOffBackSlidesItOut()
		{
			Returning();
			foreach (string asset in new[] { "index.html", "assets/css/style.css", "assets/js/min/jquery-3.1.1.min.js" })
				Assert.True(File.Exists(Path.Combine(data, asset)), asset);
			NoodleMoreGamesView view = MainScene.moreGamesView;
			float outY = view.transform.localPosition.y;
			Run("tap more games");
			Run("wait 1");
			Assert.Equal(-5.47f, view.transform.localPosition.y, 2);
			Assert.Equal(0.8f, view.fadeBG.color.a, 2);
			Assert.True(view.button.enabled);
			Assert.All(UnityEngine.Object.FindObjectsOfType<TWButton>().Where(b => b != view.button), b => Assert.False(b.enabled, b.name));

			Run("key escape");
			Run("wait 1");
			Assert.Equal(outY, view.transform.localPosition.y, 2);
			Assert.False(view.fadeBG.gameObject.activeSelf);
			Assert.Contains("options,", Show().Split('\n').Last());

			// A web asset that fails to load leaves the copy already there.
			File.WriteAllText(Path.Combine(data, "index.html"), "kept");
			typeof(Application).GetProperty("streamingAssetsPath").SetValue(null, Path.Combine(data, "missing"));
			new GameObject("MoreGames").AddComponent<NoodleMoreGamesView>();
			Run("wait 1");
			Assert.Equal("kept", File.ReadAllText(Path.Combine(data, "index.html")));
		}
	}
}
