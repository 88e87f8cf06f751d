/*
 * Holds one suit's state for NumberedDecksManager.MaxGames decks. Initialize registers it with the
 * manager and reads a byte per deck from ObscuredPrefs as the solved flag. It builds a
 * NumberedDeckStateInfo for each deck and keeps numSolved and highestSolvedDeck current through
 * each deck's solveChanged. It also follows the manager's unlock-count changes and converts deck
 * numbers to seeds by the suit's list index. Save writes the solved flags back.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Library.Scripts.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Basic class to laod and save the state (beaten or not) of the total decks available to play.
/// </summary>
public class NumberedDeckDetails
{
	private NumberedDeckStateInfo[] m_gameStates = new NumberedDeckStateInfo[NumberedDecksManager.MaxGames];
	/// <summary>
	/// Starts at -1 so that the first assignment in Initialize always differs and raises
	/// numSolvedChanged, even when nothing is solved.
	/// </summary>
	private int m_numSolved = -1;

	public string id {
		get;
		private set;
	}

	private DealsView	dealsView { get; set; }
	private int			suitIndex { get; set; }

	public NumberedDeckStateInfo[] gameStates {
		get { return m_gameStates; }
	}

	public int rowCount {
		// With 1021 decks this gives ceil(204.2) = 205 rows of five.
		get { return Mathf.CeilToInt(gameStates.Length / 5.0f); }
	}

	public Action<int> numSolvedChanged { get; set; }

	public int numSolved {
		get	{ return m_numSolved; }
		private set	{
			if (m_numSolved == value)
				return;

			m_numSolved = value;

			if (numSolvedChanged != null)
				numSolvedChanged(value);
		}
	}

	public int highestSolvedDeck { get; private set; }

	public NumberedDeckRowDetails GetRow(int rowIndex)
	{
		int startIndex = rowIndex * 5;
		// The last row is cut short at the array end. Row 204 runs from 1020 to min(1025, 1021),
		// giving a count of 1.
		int endIndex = Mathf.Min((rowIndex + 1) * 5, gameStates.Length);
		
		int count = endIndex - startIndex;

		return new NumberedDeckRowDetails(dealsView, startIndex, count);
	}

	public NumberedDeckDetails(string id)
	{
		this.id	= id;
	}

	public void Initialize(DealsView dealsView)
	{
		this.dealsView = dealsView;

		suitIndex = NumberedDecksManager.suits.FindIndex(obj => obj.suitId == id);

		NumberedDecksManager.Instance.availableDecks.Add(id, this);

		byte[] savedStates = ObscuredPrefs.GetByteArray(NumberedDecksManager.SuitIdToSaveId(id), 0);

		int solvedCount = 0;

		for (int i = 0; i < gameStates.Length; i++)
		{
			// A deck counts as solved if its saved byte is non-zero. Decks past the end of the
			// saved array load as unsolved, and a deck is unlocked when its index is below the
			// manager's unlockedGames.
			gameStates[i] = new NumberedDeckStateInfo(this, i, i < NumberedDecksManager.Instance.unlockedGames, GameInProgress(i), i < savedStates.Length && Convert.ToBoolean(savedStates[i]));
			gameStates[i].solveChanged += SolveChanged;

			if (gameStates[i].solved)
			{
				solvedCount++;
				// The loop runs in ascending order, so this ends on the highest solved index. It
				// stays 0 if none is solved.
				highestSolvedDeck = i;
			}
		}

		numSolved = solvedCount;

		NumberedDecksManager.Instance.unlockedGamesChanged += UnlockedGamesChanged;
	}

	~NumberedDeckDetails()
	{
		for (int i = 0; i < gameStates.Length; i++)
			gameStates[i].solveChanged -= SolveChanged;
	}

	private void SolveChanged(NumberedDeckStateInfo stateInfo, bool solved)
	{
		if (solved)
		{
			// This goes through the numSolved setter, so numSolvedChanged fires for each change.
			numSolved++;
			highestSolvedDeck = Mathf.Max(highestSolvedDeck, stateInfo.deckNumber);
		}
		else
		{
			numSolved--;
		}
	}

	private void UnlockedGamesChanged(int prevUnlockedCount, int unlockedCount)
	{
		// Only the indices between the old and new counts change. Going from 1 to 201 unlocks
		// indices 1 to 200, and going back down relocks them.
		for (int i = prevUnlockedCount; i < unlockedCount; i++)
			gameStates[i].unlocked = true;

		for (int i = unlockedCount; i < prevUnlockedCount; i++)
			gameStates[i].unlocked = false;
	}

	public void Play(int deckNumber)
	{
		SuitInfo info = NumberedDecksManager.suits[suitIndex];
        if (info != null && info.beginGameAction != null)
            info.beginGameAction(NumberedDeckToSeed(deckNumber));
    }

	public void Save()
	{
		string suitSaveId = NumberedDecksManager.SuitIdToSaveId(id);

		byte[] savedGameStates = GetSavedGameStates();
		
		ObscuredPrefs.SetByteArray(suitSaveId, savedGameStates);
	}

	public byte[] GetSavedGameStates()
	{
		byte[] savedStates = new byte[gameStates.Length];

		for (int i = 0; i < gameStates.Length; i++)
			savedStates[i] = Convert.ToByte(gameStates[i].solved);
		 
		return savedStates;
	}

	/// <summary>
	/// From an external source, used to set a game as complete and save the data.
	/// </summary>
	/// <param name="seed">Seed.</param>
	public void CompleteGame(int seed, bool save=true)
	{
		int deckNumber = SeedtoNumberedDeck(seed);
		
		gameStates[deckNumber].solved	= true;

		if (save)
			Save();
	}
	
	public int NumberedDeckToSeed(int deckNumber)
	{
		// Suit index 2 with deck 7 gives 2 × 10000 + 7 = 20007, and SeedtoNumberedDeck subtracts
		// the same offset to get 7 back.
		return NumberedDecksManager.SuitOffset * suitIndex + deckNumber;
	}

	public int SeedtoNumberedDeck(int seed)
	{
		return seed - (NumberedDecksManager.SuitOffset * suitIndex);
	}

	public bool GameInProgress(int deckNumber)
	{
		return EventPrefs.GetBool(UpDownManager.getEventPrefsSeededSaveName(id, NumberedDeckToSeed(deckNumber)), false);
	}
}
