using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Bramerix.Scripts.PlayerPrefs;
using CodeStage.AntiCheat.ObscuredTypes;
using FlipFlopHost;
using Library.Scripts.Utils;
using NorneFen.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FlipFlop.Tests
{
	// J25 library calls, J22 server settings, J23 SDK bridge, J18 localization.
	public static class LibraryTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

		// Collects what is logged while it lives.
		sealed class Logs : IDisposable
		{
			public readonly List<(string text, LogType type)> all = new List<(string, LogType)>();
			public Logs() { Application.logMessageReceived += On; }
			void On(string text, string stack, LogType type) { all.Add((text, type)); }
			public IEnumerable<string> Exceptions => all.Where(l => l.type == LogType.Exception).Select(l => l.text);
			public void Dispose() { Application.logMessageReceived -= On; }
		}

		static T Make<T>(string name, bool enabled = true) where T : MonoBehaviour
		{
			T c = new GameObject(name).AddComponent<T>();
			c.enabled = enabled;
			return c;
		}

		public class Inner
		{
			[JSONField] public string label = "";
			[JSONField] public int level;
		}

		public class Record
		{
			[JSONField] public int score;
			[JSONField] public string name = "";
			[JSONField] public float time;
			[JSONField] public bool won;
			[JSONField] public int[] moves = new int[3];
			[JSONField] public Inner inner = new Inner();
			[JSONField] public Inner[] rows = { new Inner(), new Inner() };
			[JSONField("cloud")] public int cloudOnly;
			public int notJson;
		}

		public class J25Library : Harness
		{
			[Fact]
			public void J25_LibraryCalls_PrefsFileEventPrefsJsonAndMd5()
			{
				IPlayerPrefs prefs = new XPlayerPrefsWrapper("library");
				prefs.SetString("name", "Ann");
				prefs.SetInt("wins", 7);
				prefs.SetFloat("time", 12.5f);
				prefs.Save();
				IPlayerPrefs back = new XPlayerPrefsWrapper("library");
				Assert.Equal(("Ann", 7, 12.5f), (back.GetString("name"), back.GetInt("wins"), back.GetFloat("time")));

				var heard = new List<string>();
				EventPrefs.AddListener("lib_job", heard.Add, false);
				EventPrefs.SetBool("lib_job", true);
				EventPrefs.RemoveListener("lib_job", heard.Add);
				Assert.True(EventPrefs.GetBool("lib_job", false));
				Assert.Equal(new[] { "lib_job" }, heard);

				var record = new Record { score = 42, name = "deal \"7\"", time = 61.5f, won = true, moves = new[] { 3, 1, 2 },
					inner = new Inner { label = "in", level = 2 }, rows = new[] { new Inner { label = "a", level = 1 }, new Inner { label = "b", level = 5 } } };
				var copy = new Record();
				Assert.True(JSONFields.FromJSONString(copy, JSONFields.ToJSONString(record, "")));
				Assert.Equal((42, "deal \"7\"", 61.5f, true), (copy.score, copy.name, copy.time, copy.won));
				Assert.Equal(new[] { 3, 1, 2 }, copy.moves);
				Assert.Equal(("in", 2), (copy.inner.label, copy.inner.level));
				Assert.Equal("a1 b5", string.Join(" ", copy.rows.Select(r => r.label + r.level)));

				Assert.Equal("20FF00", ColorX.RGBToHex(new Color(31.6f / 255, 1f, 0f)));
				Assert.Equal("900150983cd24fb0d6963f7d28e17f72", GameConfig.GetMD5Hash("abc"));
				GameConfig.SeveCurrentDataTime("lastPlayed");
				Assert.Equal(GameConfig.AcquireCurrentDataTime(), GameConfig.GetCurrentDataTime("lastPlayed"));
			}

			[Fact]
			public void EventPrefsListenersHearSetAndDeleteOfTheirKeyUntilRemoved()
			{
				var first = new List<string>();
				var second = new List<string>();
				UnityEngine.Events.UnityAction<string> one = first.Add, two = second.Add;
				EventPrefs.AddListener("lib_a", one, true);
				EventPrefs.AddListener("lib_a", two, false);
				EventPrefs.SetBool("lib_b", true);
				EventPrefs.SetBool("lib_a", false);
				EventPrefs.DeleteKey("lib_a");
				EventPrefs.RemoveListener("lib_a", one);
				EventPrefs.SetBool("lib_a", true);
				EventPrefs.RemoveListener("lib_a", two);
				EventPrefs.DeleteKey("lib_a");
				Assert.Equal(new[] { "lib_a", "lib_a", "lib_a" }, first);
				Assert.Equal(new[] { "lib_a", "lib_a", "lib_a" }, second);
			}

			[Fact]
			public void EventPrefsSharesObscuredPrefsStorage()
			{
				ObscuredPrefs.SetString("saveFile_3", "a game");
				EventPrefs.DeleteKey("saveFile_3");
				Assert.False(ObscuredPrefs.HasKey("saveFile_3"));
				EventPrefs.SetBool("lib_seeded", true);
				EventPrefs.Save();
				PlayerPrefs.Reload();
				Assert.True(EventPrefs.GetBool("lib_seeded", false));
				Assert.Equal(1, ObscuredPrefs.GetInt("lib_seeded"));
			}

			[Fact]
			public void XPlayerPrefsWritesKeyLineValueLineWithInvariantFloats()
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
				comma.NumberFormat.NumberDecimalSeparator = ",";
				CultureInfo.CurrentCulture = comma;
				try {
					var prefs = new XPlayerPrefs("format");
					prefs.setString("note", "two\nlines");
					prefs.setFloat("time", 1.5f);
					prefs.setBool("won", true);
					prefs.setInt("moves", -3);
					prefs.setDateTime("when", new DateTime(2020, 1, 2));
					prefs.save();
					Assert.Equal("note\ntwolines\ntime\n1.5\nwon\n1\nmoves\n-3\nwhen\n" + new DateTime(2020, 1, 2).Ticks + "\n",
						File.ReadAllText(Path.Combine(Application.persistentDataPath, "format.txt")));
					var back = new XPlayerPrefs("format");
					Assert.Equal((1.5f, true, new DateTime(2020, 1, 2)), (back.getFloat("time"), back.getBool("won"), back.getDateTime("when")));
				} finally {
					CultureInfo.CurrentCulture = culture;
				}
			}

			[Fact]
			public void XPlayerPrefsReadsPairsAndDropsItsFileWhenEmptied()
			{
				string file = Path.Combine(Application.persistentDataPath, "hand.txt");
				File.WriteAllText(file, "a\n1\nb\n0\ndangling");
				var prefs = new XPlayerPrefs("hand");
				Assert.Equal((1, false, false, 9), (prefs.getInt("a"), prefs.getBool("b", true), prefs.hasKey("dangling"), prefs.getInt("none", 9)));
				prefs.deleteAll();
				prefs.save();
				Assert.False(File.Exists(file));
			}

			[Theory]
			[InlineData(true)]
			[InlineData(false)]
			public void PlayerPrefsSerializerRoundTripsThroughThePrefsFile(bool encrypt)
			{
				bool was = PlayerPrefsSerializer.encryptMe;
				PlayerPrefsSerializer.encryptMe = encrypt;
				try {
					Assert.Null(PlayerPrefsSerializer.Load<ModeData>("mode_2"));
					PlayerPrefsSerializer.Save("mode_2", new ModeData { bestScore = 900, leastMoves = 120, bestTime = 61.5f });
					PlayerPrefs.Reload();
					var back = (ModeData)PlayerPrefsSerializer.Load<ModeData>("mode_2");
					Assert.Equal((900, 120, 61.5f), (back.bestScore, back.leastMoves, back.bestTime));
					Assert.Equal(encrypt, !PlayerPrefs.HasKey("mode_2"));
				} finally {
					PlayerPrefsSerializer.encryptMe = was;
				}
			}

			[Fact]
			public void JSONFieldsPicksFieldsByUrlAndSkipsWhatItCannotFill()
			{
				Assert.Equal("score,name,time,won,moves,inner,rows", string.Join(",", JSONFields.ToJSON(new Record(), "web").Keys));
				Assert.Equal("score,name,time,won,moves,inner,rows,cloudOnly", string.Join(",", JSONFields.ToJSON(new Record(), "").Keys));
				Assert.Contains("\"name\":null,", JSONFields.ToJSONString(new Record { name = null, inner = null }, ""));
				var record = new Record { name = "kept" };
				Assert.False(JSONFields.FromJSONString(record, "not json"));
				Assert.True(JSONFields.FromJSONString(record, "{\"moves\":[1,2,3,4],\"score\":\"12\",\"notJson\":5,\"name\":null,\"inner\":null}"));
				Assert.Equal(new[] { 0, 0, 0 }, record.moves);
				Assert.Equal((12, "kept", 0), (record.score, record.name, record.notJson));
			}

			[Fact]
			public void MiniJsonUtilParsesPresentKeysAndLeavesMissingOnes()
			{
				var dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize("{\"n\":5,\"f\":1.5,\"e\":\"Android\",\"bad\":\"Nope\",\"d\":\"2020-01-02\"}");
				int n = 0, missing = 3;
				float f = 0f;
				RuntimePlatform e = RuntimePlatform.LinuxPlayer, bad = RuntimePlatform.LinuxPlayer;
				DateTime d = default;
				Assert.True(MiniJSON.Util.ParseInt(dict, "n", ref n) && MiniJSON.Util.ParseFloat(dict, "f", ref f)
					&& MiniJSON.Util.ParseEnum(dict, "e", ref e) && MiniJSON.Util.ParseDateTime(dict, "d", ref d));
				Assert.False(MiniJSON.Util.ParseInt(dict, "gone", ref missing) || MiniJSON.Util.ParseEnum(dict, "bad", ref bad));
				Assert.Equal((5, 1.5f, RuntimePlatform.Android, new DateTime(2020, 1, 2), 3, RuntimePlatform.LinuxPlayer), (n, f, e, d, missing, bad));
			}

			[Fact]
			public void UnlockedDecksUnlockEachPackOnceAndOfferTheFirstLockedOne()
			{
				var decks = new UnlockedDecks();
				var heard = new List<int>();
				decks.countChanged = heard.Add;
				Assert.True(decks.TryGetNextAvailableDeckPurchase(out string id));
				Assert.Equal(("com.zalmevel.flipflopsolitaire.200decksunlocked0", 0), (id, decks.count));
				decks.Unlock(0);
				decks.Unlock(0);
				decks.Unlock(2);
				Assert.Equal(new[] { 1, 2 }, heard);
				PlayerPrefs.Reload();
				var again = new UnlockedDecks();
				Assert.True(again.TryGetNextAvailableDeckPurchase(out id));
				Assert.Equal(("com.zalmevel.flipflopsolitaire.200decksunlocked1", 2), (id, again.count));
				foreach (int i in new[] { 1, 3, 4 })
					again.Unlock(i);
				Assert.False(again.TryGetNextAvailableDeckPurchase(out id));
				Assert.Equal(("", 5), (id, again.count));
				again.count = 9;
				Assert.Equal(5, again.count);
			}

			[Theory]
			[InlineData(-5f, 100f)]
			[InlineData(2.5f, 125f)]
			[InlineData(15f, 200f)]
			public void RemapClampedHoldsTheValueInsideItsRange(float value, float expected)
			{
				Assert.Equal(expected, value.RemapClamped(0f, 10f, 100f, 200f), 3);
			}

			[Theory]
			[InlineData(false, 15f)]
			[InlineData(true, 30f)]
			public void GameVersionShowsTheTrackedVersionRaisedInDebugBuilds(bool debug, float y)
			{
				Debug.isDebugBuild = debug;
				var go = new GameObject("Version");
				go.AddComponent<RectTransform>();
				Text text = go.AddComponent<Text>();
				go.AddComponent<GameVersion>();
				EngineHost.Frame(0.02f);
				Assert.Equal("ver 1.0.0 (1)", text.text);
				Assert.Equal(y, go.GetComponent<RectTransform>().anchoredPosition.y);
			}

			[Fact]
			public void SDKPackageManagerSettingComesFromResourcesElseIsMadeOnce()
			{
				FieldInfo cached = typeof(SDKPackageManagerSetting).GetField("instance", Any);
				try {
					cached.SetValue(null, null);
					SDKPackageManagerSetting made = SDKPackageManagerSetting.Instance;
					Assert.Same(made, SDKPackageManagerSetting.Instance);
					Assert.False(made.enableOppoMode);
					cached.SetValue(null, null);
					var asset = ScriptableObject.CreateInstance<SDKPackageManagerSetting>();
					asset.enableOppoMode = true;
					Resources.Register("SDKPackageManagerSetting", asset);
					Assert.Same(asset, SDKPackageManagerSetting.Instance);
				} finally {
					cached.SetValue(null, null);
				}
			}

			// Issue 7 point 3: newer server files replace the local ones and the server's version file is kept;
			// a file or version file that fails to come keeps what is there.
			[Fact]
			public void HotUpdateResCopiesNewerServerFilesAndTheServerVersionFile()
			{
				string local = Path.Combine(Application.persistentDataPath, "Data");
				string server = Path.Combine(data, "server");
				void Write(string path, string text) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, text); }
				Write(Path.Combine(local, "Res", "version"), "a.txt,1\nb.txt,1\nm.txt,1\n");
				Write(Path.Combine(local, "Cfg", "version"), "c.txt,1\n");
				Write(Path.Combine(local, "a.txt"), "old a");
				Write(Path.Combine(local, "b.txt"), "old b");
				Write(Path.Combine(local, "c.txt"), "old c");
				Write(Path.Combine(local, "m.txt"), "old m");
				Write(Path.Combine(server, "res", "version"), "a.txt,2\nb.txt,1\nn.txt,1\nm.txt,2\n");
				Write(Path.Combine(server, "res", "a.txt"), "new a");
				Write(Path.Combine(server, "res", "b.txt"), "server b");
				Write(Path.Combine(server, "res", "n.txt"), "new n");
				Write(Path.Combine(server, "cfg", "version"), "c.txt,3\n");
				Write(Path.Combine(server, "cfg", "c.txt"), "new c");

				HotUpdateRes hot = new GameObject("HotUpdate").AddComponent<HotUpdateRes>();
				typeof(HotUpdateRes).GetField("serverpathRes", Any).SetValue(hot, Path.Combine(server, "res") + "/");
				typeof(HotUpdateRes).GetField("serverPathCfg", Any).SetValue(hot, Path.Combine(server, "cfg") + "/");
				hot.Init();
				EngineHost.Run(1f);

				string Read(params string[] parts) => File.ReadAllText(Path.Combine(local, Path.Combine(parts)));
				Assert.Equal("new a|old b|new n|new c|old m", string.Join("|", Read("a.txt"), Read("b.txt"), Read("n.txt"), Read("c.txt"), Read("m.txt")));
				Assert.Equal("a.txt,2\nb.txt,1\nn.txt,1\n", Read("Res", "version"));
				Assert.Equal("c.txt,3\n", Read("Cfg", "version"));

				File.Delete(Path.Combine(server, "cfg", "version"));
				hot.Init();
				EngineHost.Run(1f);
				Assert.Equal("c.txt,3\n", Read("Cfg", "version"));
			}
		}

		public class J22ServerSettings : Harness
		{
			const string Url = "www.settings-host.example/gamesettings/flipflop.txt";

			static void Cache(string text)
			{
				ObscuredPrefs.CryptoKey = "YOUR_OBSCURED_PREFS_KEY";
				ObscuredPrefs.SetString("serverSettings", text);
				ObscuredPrefs.Save();
			}

			[Fact]
			public void J22_ServerSettings_FetchedFromTheSettingsUrlAndCached()
			{
				string root = Path.Combine(data, "www");
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, Url)));
				File.WriteAllText(Path.Combine(root, Url), "interstitialTime=45\nshowAds=1\n");
				Cache("interstitialTime=30\nold=kept");
				Environment.SetEnvironmentVariable("FLIPFLOP_WWW_ROOT", root);
				Launch();
				ServerSettingsManager settings = MainScene.serverSettings;
				Assert.Equal((45, true, "kept"), (settings.getInt("interstitialTime", 0), settings.getBool("showAds", false), settings.getString("old", "")));
				Assert.Equal("interstitialTime=45\nshowAds=1\n", ObscuredPrefs.GetString("serverSettings"));
				Assert.True(settings.settingsRetrieved);
			}

			[Fact]
			public void FailedFetchKeepsTheCachedSettingsAsParsed()
			{
				Cache("ads=1\r\nnoequals\r\nlimit=30\nname=a=b\n");
				ServerSettingsManager settings = Make<ServerSettingsManager>("ServerSettings");
				EngineHost.Run(0.5f);
				Assert.False(settings.settingsRetrieved);
				Assert.Equal((true, false, true), (settings.getBool("ads", false), settings.getBool("limit", true), settings.getBool("missing", true)));
				Assert.Equal((30, 7, "a", "d"), (settings.getInt("limit", 0), settings.getInt("missing", 7), settings.getString("name", ""), settings.getString("noequals", "d")));
				Assert.Equal("ads=1\r\nnoequals\r\nlimit=30\nname=a=b\n", ObscuredPrefs.GetString("serverSettings"));
			}
		}

		public class J23SdkBridge : Harness
		{
			public J23SdkBridge()
			{
				ClearCallbacks();
			}

			static void ClearCallbacks()
			{
				UnityHelper.OnAdsSucceed = null;
				UnityHelper.OnAdsFailed = null;
				UnityHelper.OnPurchaseSucceed = null;
				UnityHelper.OnPurchaseFailed = null;
			}

			static UnityHelper Helper()
			{
				return new GameObject("UnityHelper").AddComponent<UnityHelper>();
			}

			[Fact]
			public void J23_SdkBridge_VideoRewardsItsTypeAndPurchaseEndsUnpaid()
			{
				Launch();
				var rewarded = new List<string>();
				int failed = 0, paid = 0;
				UnityHelper.OnAdsSucceed += rewarded.Add;
				UnityHelper.OnPurchaseFailed += () => failed++;
				UnityHelper.OnPurchaseSucceed += p => paid++;
				UnityHelper.Unity_PlayVideoAD("numSuits_2");
				Assert.True(MainScene.upDown.AdStated);
				UnityHelper.Unity_Billing(AlvaraConstant.unlockFullGame);
				Run("wait 0.2");
				Assert.Equal(new[] { "numSuits_2" }, rewarded);
				Assert.False(MainScene.upDown.AdStated);
				Assert.Equal((1, 0, false), (failed, paid, StoreKitManager.FullGameUnlocked));
				ClearCallbacks();
			}

			[Fact]
			public void PaidBillingAnswerReachesOnPurchaseSucceedWithTheProduct()
			{
				Helper();
				var products = new List<string>();
				UnityHelper.OnPurchaseSucceed += products.Add;
				AndroidPluginStandIn.SetBillingPaidForTest(true);
				try {
					UnityHelper.Unity_Billing(AlvaraConstant.DecksUnlocked0);
					EngineHost.Run(0.2f);
				} finally {
					AndroidPluginStandIn.SetBillingPaidForTest(false);
					ClearCallbacks();
				}
				Assert.Equal(new[] { AlvaraConstant.DecksUnlocked0 }, products);
			}

			// The plugin calls these by name; each keeps what it is told.
			[Theory]
			[InlineData("Unity_GetLanguageTypeCallBack", "Current_LanguageType")]
			[InlineData("Unity_GetPlatformTypeCallBack", "Current_PlatformType")]
			[InlineData("Unity_GetChannelIDCallBack", "Current_ChannelID")]
			[InlineData("Unity_GetGameIDCallBack", "Current_GameID")]
			[InlineData("Unity_CurrentIDCallBack", "Current_IdfaID")]
			[InlineData("Unity_GetSIMTypeCallBack", "Current_SIMCardType")]
			[InlineData("Unity_GetVersionCallBack", "strVersion")]
			public void PluginAnswerByNameSetsItsState(string callback, string field)
			{
				FieldInfo state = typeof(UnityHelper).GetField(field, Any);
				object was = state.GetValue(null);
				Helper();
				try {
					AndroidPluginStandIn.UnitySendMessage("UnityHelper", callback, "answer-7");
					EngineHost.Run(0.1f);
					Assert.Equal("answer-7", state.GetValue(null));
				} finally {
					state.SetValue(null, was);
				}
			}

			[Fact]
			public void PriceAnswerReplacesThePlaceholderPrices()
			{
				UnityHelper helper = Helper();
				StoreKitManager store = Make<StoreKitManager>("StoreKitManager", false);
				Assert.Equal(" -", store.GetProductPrice(AlvaraConstant.unlockFullGame));
				helper.Unity_BillingPriceCallBack("fullgameunlock,$4.99|pack9,$0.99");
				Assert.Equal(("$4.99", "$0.99", "-"), (store.GetProductPrice("fullgameunlock"), store.GetProductPrice("pack9"), store.GetProductPrice(AlvaraConstant.DecksUnlocked0)));
			}

			[Fact]
			public void VideoAvailabilityIsPolledEveryTenSecondsAndSetByTheAnswer()
			{
				UnityHelper helper = Helper();
				UnityHelper.AdVdioSwitch = false;
				AndroidPluginStandIn.calls.Clear();
				EngineHost.Run(9.5f);
				Assert.DoesNotContain("Android_GetVideoAD", AndroidPluginStandIn.calls);
				EngineHost.Run(1f);
				Assert.Equal(1, AndroidPluginStandIn.calls.Count(c => c == "Android_GetVideoAD"));
				Assert.True(UnityHelper.AdVdioSwitch);
				helper.Unity_GetVideoADCallBack("0");
				Assert.True(UnityHelper.AdVdioSwitch);
				helper.Unity_GetVideoADCallBack("1");
				Assert.False(UnityHelper.AdVdioSwitch);
			}

			[Fact]
			public void NoticeStateTwoShowsTheNoticeOnlyTheFirstTime()
			{
				FieldInfo first = typeof(UnityHelper).GetField("bFirstNotice", Any);
				UnityHelper helper = Helper();
				first.SetValue(null, true);
				AndroidPluginStandIn.calls.Clear();
				helper.Unity_NoticeStateCallBack("2");
				helper.Unity_NoticeStateCallBack("1");
				Assert.Equal(1, UnityHelper.IsAnnouncementButtonSwitch);
				helper.Unity_NoticeStateCallBack("2");
				Assert.Equal(1, UnityHelper.IsAnnouncementButtonSwitch);
				helper.Unity_NoticeStateCallBack("0");
				Assert.Equal((0, 1), (UnityHelper.IsAnnouncementButtonSwitch, AndroidPluginStandIn.calls.Count(c => c == "Android_Notice")));
				first.SetValue(null, true);
			}

			[Theory]
			[InlineData(false, "CALL", "")]
			[InlineData(true, "CALL", "CALL")]
			[InlineData(true, "RING", "")]
			public void PhoneStateIsKeptOnlyWhenSwitchedOnAndKnown(bool on, string answer, string expected)
			{
				UnityHelper helper = Helper();
				UnityHelper.m_PhoneStatic = string.Empty;
				UnityHelper.Switch = on;
				try {
					helper.Unity_PhoneStateCallBack(answer);
					Assert.Equal(expected, UnityHelper.m_PhoneStatic);
				} finally {
					UnityHelper.Switch = false;
					UnityHelper.m_PhoneStatic = string.Empty;
				}
			}

			[Theory]
			[InlineData("Unity_ReviewsCallBack", "2", 1)]
			[InlineData("Unity_ReviewsCallBack", "1", 0)]
			[InlineData("Unity_RestoreCallBack", "1,", 0)]
			[InlineData("Unity_LoginCallBack", "2|player1", 0)]
			[InlineData("Unity_ShareCircleCallBack", "Game|score", 0)]
			public void AnswersParseWithoutFaultAndOnlyADoneReviewOpensTheStore(string callback, string answer, int opened)
			{
				UnityHelper helper = Helper();
				int bought = 0;
				UnityHelper.OnPurchaseSucceed += p => bought++;
				using (var logs = new Logs()) {
					helper.gameObject.SendMessage(callback, answer);
					Assert.Empty(logs.Exceptions);
				}
				ClearCallbacks();
				Assert.Equal((opened, 0), (Application.openedURLs.Count, bought));
			}

			[Fact]
			public void DebugCallbackSwitchesAlvaraLoggerAndEventsReachThePlugin()
			{
				UnityHelper helper = Helper();
				using (var logs = new Logs()) {
					try {
						helper.Unity_SetDebugCallBack("false");
						AlvaraLogger.LogError("quiet line");
						helper.Unity_SetDebugCallBack("true");
						AlvaraLogger.LogError("loud line");
						UnityClickEvent.UpLoadTDEvent("WinGame");
						UnityClickEvent.UpLoadTDEvent("Deal", new Dictionary<string, string> { { "mode", "2" } });
					} finally {
						AlvaraLogger.SetDebug(true);
					}
					Assert.DoesNotContain(logs.all, l => l.text.Contains("quiet line"));
					Assert.Contains(logs.all, l => l.text.Contains("loud line"));
					Assert.Contains(logs.all, l => l.text.Contains("Android_EventStatistics(WinGame|Event)"));
					Assert.Contains(logs.all, l => l.text.Contains("Android_EventStatistics(Deal|{\"mode\":\"2\"})"));
				}
			}
		}

		public class J18Localization : Harness
		{
			static XElement Texts() => XDocument.Parse(Resources.Load<TextAsset>("FlipFlopLocalTexts").text).Root;

			static LocalizationText Make(string language)
			{
				Environment.SetEnvironmentVariable("FLIPFLOP_LANGUAGE", language);
				EngineHost.Reset();
				return new GameObject("LocalizationText").AddComponent<LocalizationText>();
			}

			[Fact]
			public void J18_Localization_ChineseLabelsAndFontFromTheSystemLanguage()
			{
				Environment.SetEnvironmentVariable("FLIPFLOP_LANGUAGE", "ChineseSimplified");
				Launch();
				Assert.Equal("退出", LocalizationText.Instance.GetText("quit"));
				TextMeshPro more = GameObject.Find("more games").GetComponent<TextMeshPro>();
				Assert.Equal(("更多游戏", MainScene.fontData.ChineseSimplified), (more.text, more.font));
				Assert.Contains("新手", Run("show"));
				Run("tap novice");
				Run("wait 8");
				Assert.Contains("undo: 撤销", Run("show"));
			}

			// The three branches of the system-language switch.
			[Theory]
			[InlineData("English", "English")]
			[InlineData("ChineseTraditional", "ChineseSimplified")]
			[InlineData("Arabic", "English")]
			public void EveryKeyGivesItsTextInTheChosenLanguage(string system, string shown)
			{
				LocalizationText texts = Make(system);
				Assert.Equal(shown, texts.languageName);
				foreach (XElement key in Texts().Elements("TextKey")) {
					string text = key.Element(shown)?.Value;
					Assert.False(string.IsNullOrEmpty(text), key.Attribute("name").Value);
					Assert.Equal(text.UnescapeCharacters(), texts.GetText(key.Attribute("name").Value));
				}
			}

			[Fact]
			public void EveryKeyTheCodeAsksForIsInTheTexts()
			{
				var keys = new HashSet<string>(Texts().Elements("TextKey").Select(k => k.Attribute("name").Value));
				string dir = AppContext.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "src", "FlipFlop.csproj")))
					dir = Path.GetDirectoryName(dir.TrimEnd('/'));
				var asked = Directory.GetFiles(Path.Combine(dir, "src"), "*.cs", SearchOption.AllDirectories)
					.SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetText\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
					.Concat(Enum.GetNames(typeof(TextLocalizatorEnum.TextState))).ToList();
				Assert.True(asked.Count > 100);
				Assert.Empty(asked.Where(k => !keys.Contains(k)).Distinct());
			}

			[Fact]
			public void MissingEmptyAndRepeatedKeysFallBackAsTheCodeSays()
			{
				Resources.Register("FlipFlopLocalTexts", new TextAsset("<?xml version=\"1.0\"?><T>"
					+ "<TextKey name=\"two\"><English>a\\nb</English><ChineseSimplified>甲</ChineseSimplified></TextKey>"
					+ "<TextKey name=\"empty\"><English></English></TextKey>"
					+ "<TextKey name=\"dup\"><English>x</English></TextKey><TextKey name=\"dup\"><English>y</English></TextKey>"
					+ "<TextKey name=\"zhOnly\"><ChineseSimplified>乙</ChineseSimplified></TextKey></T>"));
				LocalizationText texts = new GameObject("LocalizationText").AddComponent<LocalizationText>();
				Assert.Equal("a\nb|Not found: empty|dup has been found multiple times in the XML allowed only once!|zhOnly|unknown",
					string.Join("|", new[] { "two", "empty", "dup", "zhOnly", "unknown" }.Select(texts.GetText)));
				texts.LanguageOnChanged(SystemLanguage.ChineseSimplified);
				Assert.Equal("甲|乙", texts.GetText("two") + "|" + texts.GetText("zhOnly"));
			}

			[Theory]
			[InlineData(SystemLanguage.Chinese, true)]
			[InlineData(SystemLanguage.English, false)]
			public void SetTextSizeSwitchesToTheChineseFontForChinese(SystemLanguage language, bool chinese)
			{
				LocalizationText texts = new GameObject("LocalizationText").AddComponent<LocalizationText>();
				texts.gameFontData = ScriptableObject.CreateInstance<GameFontData>();
				texts.gameFontData.ChineseSimplified = ScriptableObject.CreateInstance<TMP_FontAsset>();
				var english = ScriptableObject.CreateInstance<TMP_FontAsset>();
				TextMeshPro label = new GameObject("Label").AddComponent<TextMeshPro>();
				label.font = english;
				texts.LanguageOnChanged(language);
				texts.SetTextSize(label);
				Assert.Same(chinese ? texts.gameFontData.ChineseSimplified : english, label.font);
			}
		}
	}
}
