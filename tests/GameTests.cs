// Jobs J1, J2, J4-J9 through the host scene, and the rules they rest on: Deck, isLegalMove, clickedCard, undo, saves, game complete.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using FlipFlopHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FlipFlop.Tests
{
	public class GameTests : Harness
	{
		static UpDownManager Game { get { return MainScene.upDown; } }

		static readonly string[] pileNames = { "t1", "t2", "t3", "t4", "t5", "f1", "f2", "f3", "f4", "f5", "b1", "b2", "r", "d" };

		// A returning player's prefs, written before the host starts: tutorial and tips done, battery saving on (30 frames a second).
		static void Prefs(params (string key, object value)[] prefs)
		{
			ObscuredPrefs.CryptoKey = "YOUR_OBSCURED_PREFS_KEY";
			foreach (string tip in new[] { "Main", "20", "Empty", "Multi", "Quit", "OneSuit", "Column", "TapOrDrag" })
				ObscuredPrefs.SetBool("doneTut_" + tip, true);
			ObscuredPrefs.SetBool("conserveBattery", true);
			foreach (var (key, value) in prefs) {
				if (value is bool b)
					ObscuredPrefs.SetBool(key, b);
				else if (value is int i)
					ObscuredPrefs.SetInt(key, i);
				else if (value is float f)
					ObscuredPrefs.SetFloat(key, f);
				else
					ObscuredPrefs.SetString(key, (string)value);
			}
			ObscuredPrefs.Save();
		}

		// A saved game in UpDownManager's format: "id:suit:value:faceUp:shadow:pile,..|undos|numUndos|numMoves|time|seed",
		// piles by their allHands index. A table is "t1:~9S,5S f1:AS b1:2H r:~3S": t tableau, f foundation, b booster,
		// r reinforcements; a card is its value and suit (S H D C X), "~" face down.
		static string Save(string table, int moves = 0, int seed = 4321)
		{
			var cards = new List<string>();
			foreach (string pile in table.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				string[] p = pile.Split(':');
				foreach (string c in p[1].Split(',')) {
					string v = c.TrimStart('~');
					int value = Array.IndexOf(new[] { "", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" }, v.Substring(0, v.Length - 1));
					cards.Add(cards.Count + ":" + "SHDCX".IndexOf(v[v.Length - 1]) + ":" + value + ":" + (c[0] == '~' ? 0 : 1) + ":1:" + Array.IndexOf(pileNames, p[0]));
				}
			}
			return string.Join(",", cards) + "||0|" + moves + "|12.5|" + seed;
		}

		// A returning player starts a mode from its menu card ("single suit" is open from the start) and the saved table comes back.
		void Resume(string table, string card = "single suit", params (string key, object value)[] prefs)
		{
			string mode = card == "single suit" ? "1" : "2";
			Prefs(prefs.Append(("saveFile_" + mode, (object)Save(table))).ToArray());
			Launch(5);
			if (card != "single suit")
				Run("tap " + card);
			Run("tap play");
			Run("wait 1");
		}

		static string Pile(HandManager h) { return string.Join(",", h.cards.Select(c => (c.faceUp ? "" : "~") + c.value)); }

		static string Table() { return string.Join(" ", Game.allHands.Select(Pile)); }

		[Fact]
		public void J1_Launch_LoadingSliderFillsThenMainActivates()
		{
			Commands.Start();
			UnityEngine.UI.Slider slider = UnityEngine.Object.FindObjectOfType<Loader>().loadingSlider;
			var values = new List<float>();
			for (int i = 0; i < 100 && SceneManager.GetActiveScene().name == "Loader"; i++) {
				values.Add(slider.value);
				Run("wait 0.1");
			}
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			Assert.True(values.Count > 10);
			Assert.Equal(values.OrderBy(v => v), values);
			Assert.Equal(1f, slider.value);
			Assert.Null(UnityEngine.Object.FindObjectOfType<Loader>());
			Run("wait 1");
			Assert.Contains("How well do you know solitaire?", Run("show"));
		}

		[Theory]
		[InlineData("novice", false, "On the five columns a card goes on a card one higher OR one lower")]
		[InlineData("expert", true, "Columns build up or down by one, regardless of suit.")]
		public void J2_FirstLaunchTutorial_QuestionDealStepsThenHints(string answer, bool expert, string secondStep)
		{
			Launch(6);
			Run("tap " + answer);
			Run("wait 2");
			Assert.Contains("tutorial 0 " + answer, Run("show"));
			Assert.Equal(expert, ObscuredPrefs.GetBool("expertTutorial", !expert));
			Run("tap next");
			Run("wait 1.5");
			Assert.Contains(secondStep, Run("show"));
			foreach (int step in new[] { 2, 5, 4 }) {
				Run("tap next");
				Run("wait 1.5");
				Assert.Contains("tutorial " + step + " ", Run("show"));
			}
			Assert.False(Game.gettingHints);
			Run("tap next");
			Run("wait 1.5");
			Assert.True(Game.gettingHints);
			Assert.True(MainScene.hintOverlay.activeSelf);
			Assert.DoesNotContain("tutorial ", Run("show"));
			Assert.Equal(25, Game.reinforcements.cards.Count);
			Assert.Equal(new[] { 1, 6, 7, 8, 10 }, Game.tableau.Select(h => h.cards.Last().value));
			Run("quit");
			PlayerPrefs.Reload();
			Assert.True(ObscuredPrefs.GetBool("doneTut_Main", false));
		}

		// A move a player could make now (a face-up top card of a column or booster onto a column one apart, or an ace
		// up), dealing reinforcements until there is one; returns the card, its target and the moves made.
		(CardInfo card, HandManager to) FindMove(ref int moves, CardInfo not = null)
		{
			for (int deals = 0; deals < 5; deals++) {
				foreach (CardInfo c in Game.tableau.Concat(Game.boosters).Where(h => h.cards.Count > 0).Select(h => h.cards.Last())) {
					HandManager to = c.value == 1 ? Game.foundations.First(f => f.cards.Count == 0)
						: Game.tableau.FirstOrDefault(h => h != c.parentHand && h.cards.Count > 0 && Math.Abs(h.cards.Last().value - c.value) == 1);
					if (c.faceUp && c != not && to != null)
						return (c, to);
				}
				Run("card reinforcements");
				Run("wait 1");
				moves++;
			}
			return (null, null);
		}

		[Fact]
		public void J4_PlayAGame_SingleSuitDealThenTapDragAndReinforcements()
		{
			Prefs();
			Launch(5);
			Run("tap play");
			Run("wait 7");
			Assert.All(Game.tableau, h => Assert.Matches("^~\\d+,~\\d+,~\\d+,~\\d+,\\d+$", Pile(h)));
			Assert.All(Game.boosters, h => Assert.Matches("^\\d+$", Pile(h)));
			Assert.Matches("^(~\\d+,){24}~\\d+$", Pile(Game.reinforcements));
			Assert.All(Enumerable.Range(1, 13), v => Assert.Equal(4, Game.allCards.Count(c => c.value == v && c.suit == 0)));
			Assert.Equal(1, ObscuredPrefs.GetInt("totalPlays_1", 0));
			Run("card reinforcements");
			Run("wait 1");
			Assert.All(Game.tableau, h => Assert.Equal(6, h.cards.Count(c => c.faceUp) + 4));
			Assert.Equal(20, Game.reinforcements.cards.Count);
			Assert.Contains("Move: 1", Run("show"));
			int moves = 1;
			var (card, _) = FindMove(ref moves);
			HandManager from = card.parentHand;
			Run("card " + from.name);
			HandManager at = card.parentHand;
			Assert.True(at.name.StartsWith("foundation") ? card.value == at.cards.Count : Math.Abs(at.cards[at.cards.Count - 2].value - card.value) == 1);
			Assert.NotSame(from, at);
			Run("wait 1");
			var (dragged, to) = FindMove(ref moves, card);
			Run("drag " + dragged.parentHand.name + " " + (dragged.parentHand.cards.Count - 1) + " " + to.name);
			Assert.Same(to, dragged.parentHand);
			Assert.Contains("Moves: " + (moves + 2), Run("show"));
		}

		[Fact]
		public void J5_Undo_MoveRevealAndReinforcementsThenVideoAfterThree()
		{
			Resume("t1:~9S,5S t2:6S t3:QS t4:2S t5:9S r:~3S,~4S,~7S,~JS,~KS");
			string start = Table();
			Run("card tableau 1");
			Run("wait 1");
			Assert.Equal("9 6,5", Pile(Game.tableau[0]) + " " + Pile(Game.tableau[1]));
			Run("tap undo");
			Run("wait 1");
			Assert.Equal(start, Table());
			Assert.Contains("UndosRemaining: 2/3", Run("show"));
			Run("card reinforcements");
			Run("wait 1");
			Assert.Empty(Game.reinforcements.cards);
			Run("tap undo");
			Run("wait 1");
			Assert.Equal(start, Table());
			Run("card tableau 1");
			Run("wait 1");
			Run("tap undo");
			Run("wait 1");
			Assert.Equal(start, Table());
			string show = Run("show");
			Assert.Contains("undo video", show);
			Assert.DoesNotContain("UndosRemaining", show);
			for (int i = 0; i < 40 && !Run("show").Contains("undo video,"); i++)
				Run("wait 0.5");
			Run("tap undo video");
			Run("wait 0.5");
			Assert.Contains("UndosRemaining: 3/3", Run("show"));
		}

		[Fact]
		public void J6_Hints_EachMoveSampledThenReinforcementsPulsedAndTapCancels()
		{
			Resume("t1:5S t2:6S t3:9S t4:QS t5:2S r:~3S,~4S,~7S,~JS,~KS");
			string start = Table();
			Run("tap hint");
			Run("wait 0.4");
			Assert.Equal(0.68f, Game.hintOverlaySprite.color.a, 2);
			var sampled = new List<string>();
			for (int i = 0; i < 60 && Game.gettingHints; i++) {
				CardInfo c = Game.allCards.FirstOrDefault(x => x.autoMoveActive);
				HandManager near = c == null ? null : Game.allHands.OrderBy(h => (h.transform.position - c.transform.position).sqrMagnitude).First();
				if (near != null && (near != c.parentHand || near == Game.reinforcements) && !sampled.Contains(c.value + " " + near.name))
					sampled.Add(c.value + " " + near.name);
				Run("wait 0.1");
			}
			Assert.Equal(new[] { "5 tableau 2", "6 tableau 1", "13 reinforcements" }, sampled);
			Run("wait 0.5");
			Assert.False(MainScene.hintOverlay.activeSelf);
			Assert.Equal(start, Table());
			Run("tap hint");
			Run("wait 0.5");
			Run("tap hint overlay");
			Assert.False(Game.allCards[0].autoMoveActive);
			Run("wait 0.5");
			Assert.False(Game.gettingHints);
			Assert.False(MainScene.hintOverlay.activeSelf);
			Assert.Equal(start, Table());
			// Cancelled while its sample waits to go back, then asked again: only the new hint runs.
			Run("tap hint");
			Run("wait 1");
			Run("tap hint overlay");
			Run("tap hint");
			Run("wait 0.5");
			Assert.Equal(new[] { 5 }, Game.allCards.Where(c => c.autoMoveActive).Select(c => c.value));
		}

		[Fact]
		public void J7_PauseMenu_ResumeRestartDealNewGameAndQuit()
		{
			Prefs();
			Launch(5);
			Assert.Contains("single suit plays: Total plays: 0", Run("show"));
			Run("tap play");
			Run("wait 7");
			string deal = Table();
			Run("card reinforcements");
			Run("tap menu");
			Assert.Contains("PauseTitle: Paused", Run("show"));
			Run("tap resume");
			Run("wait 0.5");
			Assert.False(MainScene.pauseMenu.activeSelf);
			Run("tap menu");
			Run("tap restart deal");
			Run("wait 7");
			Assert.Equal(deal, Table());
			Assert.Equal(1, ObscuredPrefs.GetInt("totalPlays_1", 0));
			Run("tap menu");
			Run("tap new game");
			Run("wait 7");
			Assert.NotEqual(deal, Table());
			Assert.Contains("Moves: 0", Run("show"));
			Run("tap menu");
			Run("tap quit");
			Run("wait 2");
			Assert.Contains("single suit plays: Total plays: 2", Run("show"));
		}

		[Fact]
		public void J8_SaveAndResume_PausedGameComesBackOnPlay()
		{
			Prefs();
			Launch(5);
			Run("tap play");
			Run("wait 7");
			Run("card reinforcements");
			Run("wait 2");
			string table = Table();
			object seed = SceneKit.Get(Game, "gameSeed").ToString();
			float time = (float)SceneKit.Get(Game, "time");
			Run("pause");
			Launch(5);
			Run("tap play");
			Run("wait 1");
			Assert.Equal(table, Table());
			Assert.Equal(seed, SceneKit.Get(Game, "gameSeed").ToString());
			Assert.InRange((float)SceneKit.Get(Game, "time"), time, time + 1.5f);
			Assert.Contains("Move: 1", Run("show"));
			Run("tap undo");
			Run("wait 1");
			Assert.Equal(25, Game.reinforcements.cards.Count);
		}

		static string Suit(int to, string suit = "S") { return string.Join(",", Enumerable.Range(1, to).Select(v => (v == 1 ? "A" : v == 11 ? "J" : v == 12 ? "Q" : v == 13 ? "K" : v.ToString()) + suit)); }

		static readonly string Won = "f1:" + Suit(13) + " f2:" + Suit(13) + " f3:" + Suit(13) + " f4:" + Suit(12) + " t1:KS";

		[Fact]
		public void J9_GameComplete_LastCardUpShowsWinSavesRecordsUnlocksAndShares()
		{
			Resume(Won, "single suit", ("totalPlays_1", 1));
			Assert.True(ObscuredPrefs.HasKey("saveFile_1"));
			Run("card tableau 1");
			Run("wait 2");
			Run("tap results");
			Run("wait 1");
			string show = Run("show");
			foreach (string line in new[] { "Game complete!", "New best time: 00:1", "Your first win in this mode!", "New fewest moves: 1", "Total wins: 1", "Win rate: 100%" })
				Assert.Contains(line, show);
			Assert.Equal(1, ObscuredPrefs.GetInt("totalWins_1", 0));
			Assert.Equal(1, ObscuredPrefs.GetInt("bestMoves_1", 0));
			Assert.InRange(ObscuredPrefs.GetFloat("bestTime_1", 0f), 12.5f, 14f);
			Assert.Equal(1, ObscuredPrefs.GetInt("UnlockTwoSuit", 0));
			Assert.False(ObscuredPrefs.HasKey("saveFile_1"));
			Run("tap share time");
			Run("wait 0.5");
			byte[] png = File.ReadAllBytes(Path.Combine(data, "cache", "shared img.png"));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		}

		[Theory]
		[InlineData(1, 4, "0:52")]
		[InlineData(2, 4, "0:26 1:26")]
		[InlineData(3, 4, "0:26 1:13 3:13")]
		[InlineData(5, 5, "0:13 1:13 2:13 3:13 4:13")]
		public void Deck_FoldsTheSetsIntoTheModesSuits(int suits, int sets, string expected)
		{
			var deck = new Deck();
			UnityEngine.Random.InitState(11);
			deck.setupNewDeck(suits, sets);
			Assert.Equal(expected, string.Join(" ", deck.deck.GroupBy(c => c.suit).OrderBy(g => g.Key).Select(g => g.Key + ":" + g.Count())));
			Assert.All(Enumerable.Range(1, 13), v => Assert.Equal(sets, deck.deck.Count(c => c.value == v)));
		}

		// A 4-set deal as Deck lays it: 20 hidden tableau cards, the 5 revealed, 2 boosters, 5 reinforcement piles of 5.
		[Theory]
		[InlineData("7,7,7,7,2", "10,12", "1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5", true)]
		[InlineData("7,7,7,7,2", "8,12", "1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5", false)]
		[InlineData("7,7,7,7,2", "10,12", "1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,6", false)]
		[InlineData("2,3,4,5,9", "10,12", "9,9,9,9,2 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5", false)]
		[InlineData("2,3,4,5,9", "10,12", "9,9,9,9,2 11,11,11,11,3 1,2,3,4,5 1,2,3,4,5 1,2,3,4,5", true)]
		public void Deck_SolvabilityCheckFailsFourOfAKindWithoutANeighbour(string revealed, string boosters, string reinforcements, bool fails)
		{
			var deck = new Deck();
			foreach (string v in Enumerable.Repeat("13", 20).Concat((revealed + "," + boosters + "," + reinforcements.Replace(' ', ',')).Split(',')))
				deck.deck.Add(new CardValues { suit = 0, value = int.Parse(v) });
			Assert.Equal(fails, deck.failedSolvabilityCheck(4));
		}

		// One two-suit table: t1 5S, t2 6H, t3 AH, t4 a run 7S 6S, t5 19 cards under a 6S, f1 AS, boosters 2S 2H.
		[Theory]
		[InlineData("tableau 1", 0, "tableau 2", false, true)]
		[InlineData("tableau 1", 0, "tableau 3", false, false)]
		[InlineData("tableau 1", 0, "tableau 1", false, false)]
		[InlineData("tableau 4", 1, "tableau 2", false, true)]
		[InlineData("tableau 4", 1, "tableau 5", false, false)]
		[InlineData("tableau 1", 0, "tableau 5", false, true)]
		[InlineData("booster 1", 0, "foundation 1", true, true)]
		[InlineData("booster 2", 0, "foundation 1", true, false)]
		[InlineData("tableau 3", 0, "foundation 2", true, true)]
		[InlineData("tableau 1", 0, "foundation 2", true, false)]
		[InlineData("tableau 4", 1, "foundation 2", true, false)]
		public void IsLegalMove_ColumnsOneApartFoundationsSameSuitUpAndTwentyCards(string pile, int index, string target, bool foundation, bool legal)
		{
			Resume("t1:5S t2:6H t3:AH t4:~QS,7S,6S t5:" + string.Join(",", Enumerable.Repeat("~KH", 18)) + ",6S f1:AS b1:2S b2:2H", "two suit");
			HandManager from = Game.allHands.First(h => h.name == pile), to = Game.allHands.First(h => h.name == target);
			Assert.Equal(legal, Game.isLegalMove(from.cards[index], to, foundation));
		}

		[Fact]
		public void TwentyCardLimit_DragOntoAFullColumnIsBlockedWithTheMaxedIndicatorAndTip()
		{
			Resume("t1:5S t2:" + string.Join(",", Enumerable.Repeat("~KS", 19)) + ",6S", "single suit", ("doneTut_20", false));
			string before = Table();
			Run("drag tableau 1 0 tableau 2");
			Assert.Equal(before, Table());
			Assert.True(Game.tableau[1].maxedIndicator.activeSelf);
			Assert.Contains("A column holds at most 20 cards", Run("show"));
		}

		// The tips that pop on their events, each the first time (tip 6, the 20-card limit, is above).
		[Theory]
		[InlineData("Empty", "t1:5S t2:6S", 0, "card tableau 1", "An empty column!")]
		[InlineData("OneSuit", "t1:~9S,5S t2:6S", 44, "card tableau 1", "Tip: a run of cards moves together only when it is all one suit")]
		[InlineData("TapOrDrag", "t1:~9S,5S t2:6S", 59, "card tableau 1", "Tip: tap a card to move it to its best spot")]
		[InlineData("Quit", "t1:5S t2:9S t3:QS t4:2S t5:7S", 0, "tap hint", "No moves left? Deal the reinforcements")]
		[InlineData("Column", "t1:6S,5H t2:9S", 0, "card tableau 1 0;card tableau 1 0;card tableau 1 0", "Only a run of one suit, each card one apart, moves together")]
		public void LaterTips_PopOnTheirEvents(string tip, string table, int moves, string commands, string text)
		{
			Prefs(("doneTut_" + tip, false), ("saveFile_2", Save(table, moves)));
			Launch(5);
			Run("tap two suit");
			Run("tap play");
			Run("wait 1");
			foreach (string command in commands.Split(';')) {
				Assert.DoesNotContain(text, Run("show"));
				Run(command);
			}
			Run("wait 1");
			Assert.Contains(text, Run("show"));
			Run("tap next");
			Run("wait 1");
			Assert.True(ObscuredPrefs.GetBool("doneTut_" + tip, false));
		}

		// Two-suit tables; the taps are made in turn and the last tapped card lands on the expected pile.
		[Theory]
		[InlineData("t1:5S t2:6S f1:AS,2S,3S,4S", "tableau 1", "foundation 1")]
		[InlineData("t1:5H t2:6S f1:AS,2S,3S,4S", "tableau 1", "tableau 2")]
		[InlineData("t1:QS t2:4H t3:5S t4:6S t5:KH", "tableau 3", "tableau 4")]
		[InlineData("t1:5S t2:4H t3:QS t4:QS t5:6S", "tableau 1", "tableau 2")]
		[InlineData("t1:5S t3:6H t4:QS t5:QS", "tableau 1", "tableau 3")]
		[InlineData("t1:5H t2:KS t3:6S t4:6H t5:7H", "tableau 1;tableau 4", "tableau 3")]
		public void ClickedCard_GoesToAFoundationFirstElseTheBestColumn(string table, string taps, string expected)
		{
			Resume(table, "two suit");
			CardInfo card = null;
			foreach (string pile in taps.Split(';')) {
				card = Game.allHands.First(h => h.name == pile).cards.Last();
				Run("card " + pile);
			}
			Assert.Equal(expected, card.parentHand.name);
		}

		[Fact]
		public void SaveRoundTrip_NumberedDealComesBackFromItsFileWithSuitsAndUndos()
		{
			Prefs();
			Launch(5);
			MainScene.dealsViews[1].Play(1);
			Run("wait 8");
			Run("card reinforcements");
			Run("wait 1");
			string table = string.Join(" ", Game.allHands.Select(h => Pile(h) + "/" + string.Concat(h.cards.Select(c => c.suit))));
			Assert.Equal("2Seeded", (string)Game.modeName);
			Run("pause");
			int seed = int.Parse(SceneKit.Get(Game, "gameSeed").ToString());
			Assert.True(File.Exists(UpDownManager.getSeededSaveLocation("2Seeded", seed)));
			Launch(5);
			MainScene.dealsViews[1].Play(1);
			Run("wait 1.5");
			Assert.Equal(table, string.Join(" ", Game.allHands.Select(h => Pile(h) + "/" + string.Concat(h.cards.Select(c => c.suit)))));
			Assert.Equal(5, Game.undoHistory.Count);
		}

		[Fact]
		public void GameComplete_ALaterWinKeepsBetterRecordsAndAddsToTheTotals()
		{
			Resume(Won, "single suit", ("totalPlays_1", 3), ("totalWins_1", 1), ("bestTime_1", 5f), ("bestMoves_1", 1), ("bestScore_1", 9999), ("UnlockTwoSuit", 1));
			Run("card tableau 1");
			Run("wait 2");
			Run("tap results");
			Run("wait 1");
			string show = Run("show");
			foreach (string line in new[] { "Time: 00:1", "Best time: 00:05", "Moves: 1 / Fewest moves: 1", "High score: 9999", "Total wins: 2", "Win rate: 66% (+16%)" })
				Assert.Contains(line, show);
			Assert.Equal(5f, ObscuredPrefs.GetFloat("bestTime_1", 0f));
			Assert.Equal(9999, ObscuredPrefs.GetInt("bestScore_1", 0));
			Assert.Equal(2, ObscuredPrefs.GetInt("totalWins_1", 0));
		}

		// A Two Suit win unlocks Three Suit only when Two Suit itself was unlocked (won with free plays, it does not).
		[Theory]
		[InlineData(1, 1)]
		[InlineData(0, 0)]
		public void GameComplete_UnlocksTheNextModeInTheChain(int twoUnlocked, int threeUnlocked)
		{
			Resume("f1:" + Suit(13) + " f2:" + Suit(13, "H") + " f3:" + Suit(13) + " f4:" + Suit(12, "H") + " t1:KH", "two suit", ("UnlockTwoSuit", twoUnlocked));
			Run("card tableau 1");
			Assert.True(Game.gameComplete);
			Assert.Equal(threeUnlocked, ObscuredPrefs.GetInt("UnlockThreeSuit", 0));
			Assert.Equal(0, ObscuredPrefs.GetInt("UnlockFourSuit", 0));
		}
	}
}
