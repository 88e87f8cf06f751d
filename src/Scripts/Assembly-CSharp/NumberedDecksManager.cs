/*
 * Keeps the static list of suits with their game-start callbacks and the helpers that convert
 * between suit ids and save keys. It also works out how many numbered decks are unlocked. On Awake
 * it creates UnlockedDecks and listens to that object's count and to the "100GamesWon" pref,
 * recomputing the unlocked total on each change. It passes the previous and new totals through
 * unlockedGamesChanged.
 */
using AUDIO;
using CodeStage.AntiCheat.ObscuredTypes;
using Library.Scripts.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class NumberedDecksManager : PridaLia.Singleton<NumberedDecksManager>
{
	private const string AppendedSaveId = "GameStates";

	/// <summary>
	/// List position is the suit index used for seed offsets and the in-progress save keys, so
	/// reordering entries changes every suit's seeds.
	/// </summary>
	public static List<SuitInfo> suits = new List<SuitInfo>()
	{
		new SuitInfo("1exSeeded", "LEADERBOARD_ID_1EX_SEEDED",
			seed => UpDownManager.Instance.start1SuitExtendedSeeded(seed)),
		new SuitInfo("1Seeded", "NumberedDecks_0",
			seed => UpDownManager.Instance.start1SuitSeeded(seed)),
		new SuitInfo("2Seeded", "LEADERBOARD_ID_2_SEEDED",
			seed => UpDownManager.Instance.start2SuitSeeded(seed)),
		new SuitInfo("3Seeded", "LEADERBOARD_ID_3_SEEDED",
			seed => UpDownManager.Instance.start3SuitSeeded(seed)),
		new SuitInfo("4Seeded", "LEADERBOARD_ID_4_SEEDED",
			seed => UpDownManager.Instance.start4SuitSeeded(seed)),
		new SuitInfo("5Seeded", "LEADERBOARD_ID_5_SEEDED",
			seed => UpDownManager.Instance.start5SuitSeeded(seed)),
	};

	public Dictionary<string, NumberedDeckDetails> availableDecks = new Dictionary<string, NumberedDeckDetails>();

	/// <summary>
	/// The offset is larger than MaxGames, so seed ranges for different suits do not overlap.
	/// </summary>
	public const int SuitOffset = 10000;
	public const int MaxDecksUnlockedPurchases = 5;
	public const int MaxGames = 1021;
	public const string NumberedDeckDetailsId = "NumberedDeckDetails";
	public const string UnlockedGamesId = NumberedDeckDetailsId + ".NumberedDeckDetails";
	public const string DecksUnlockedId = "com.zalmevel.flipflopsolitaire.200decksunlocked";

	private UnlockedDecks m_unlockedDecks;
	private int	m_unlockedGames = 1;

	public static string SuitIdToSaveId(string suitId)
	{
		return suitId + AppendedSaveId;
	}

	public static string SaveIdToSuitId(string saveId)
	{
		// Removes the "GameStates" suffix, so "2SeededGameStates" becomes "2Seeded". The input is
		// expected to pass IsSaveId.
		return saveId.Substring(0, saveId.Length - AppendedSaveId.Length);
	}

	public static bool IsSaveId(string saveID)
	{
		return saveID.EndsWith(AppendedSaveId);
	}

	public UnlockedDecks unlockedDecks
	{
		get { return m_unlockedDecks; }
		private set { m_unlockedDecks = value; }
	}


	protected override void Awake()
	{
		base.Awake();
		
		unlockedDecks = new UnlockedDecks();

		EventPrefs.AddListener("100GamesWon", DeckCountChanged, false);

		unlockedDecks.countChanged += DeckCountChanged;
		UpdatedUnlockedGamesCount(false);
	}

	private void DeckCountChanged(int decksUnlocked)
	{
        UpdatedUnlockedGamesCount(true);
	}

	#region Unlocked Games

	private void DeckCountChanged(string key)
	{
		UpdatedUnlockedGamesCount(true);
	}

	public int unlockedGames
    {
		get { return m_unlockedGames; }
		private set
		{
			// Stored values are kept between 1 and MaxGames.
			m_unlockedGames = Mathf.Clamp(value, 1, MaxGames);
		}
	}

	public Action<int, int> unlockedGamesChanged { get; set; }

	private void UpdatedUnlockedGamesCount(bool saveToIcloud)
	{
		// The base is 1, plus 200 per purchased deck pack, so 2 packs give 401. With the full game
		// the base is MaxGames and the pack count is set to 5, giving 2021, which the setter
		// clamps to 1021.
		int newValue = 1;

		if (StoreKitManager.FullGameUnlocked)
		{
			newValue = MaxGames;

			NumberedDecksManager.Instance.unlockedDecks.count = MaxDecksUnlockedPurchases;
		}

		newValue += 200 * unlockedDecks.count;

		if (unlockedGames == newValue)
			return;

		var prevUnlockedGames = unlockedGames;

		unlockedGames = newValue;

		// Both the old and new totals are passed so listeners such as NumberedDeckDetails can
		// update only the decks in between.
		if (unlockedGamesChanged != null)
			unlockedGamesChanged(prevUnlockedGames, unlockedGames);
	}

	#endregion
}
