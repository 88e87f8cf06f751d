/*
 * Shows one deck as a card in a suit's grid. Initialize binds the card to a DealsView and a deck
 * index and subscribes to that deck's state. Each state change then toggles the configured child
 * objects, recolours graphics, sets the lock glyph and deck label, and hides locked cards beyond
 * the current row of five. Play forwards to DealsView unless the deck is locked.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumberedDeckCard : MonoBehaviour
{
	private const int DeckNumberOffset = 10000;
	/// <summary>
	/// Rich-text prefix placed in the lock label when the deck is locked. Otherwise the label is
	/// emptied.
	/// </summary>
	private const string lockedCharacter = "<color=#FFC600>" + "\ue000" + "</color> ";

	[SerializeField]
	private TMP_Text	m_dealNumberText;
	[SerializeField]
	private TMP_Text	m_lockText;
	[SerializeField]
	private StateColor	m_cardColor;
	[SerializeField]
	private List<StateColor>	m_objectColors;
	[SerializeField]
	private List<StateObject>	m_stateObjects;

	private TMP_Text dealNumberText
	{
		get { return m_dealNumberText; }
	}
	
	private TMP_Text lockText
	{
		get { return m_lockText; }
	}

	private DealsView	dealsView { get; set; }
	private int			deckNumber { get; set; }

	private StateColor cardColor
	{
		get { return m_cardColor; }
	}
	
	private List<StateColor> objectColors
	{
		get { return m_objectColors; }
	}
	
	private List<StateObject> stateObjects
	{
		get { return m_stateObjects; }
	}
	
	/// <summary>
	/// Reads the bound deck's entry from the suit's state array, so it needs Initialize to have set
	/// dealsView and deckNumber first.
	/// </summary>
	private NumberedDeckStateInfo gameState { get { return dealsView.suitInfo.numberedDeckDetails.gameStates[deckNumber]; } }
	
	private CanvasGroup m_canvasGroup;
	private CanvasGroup canvasGroup {
		get {	return m_canvasGroup ? m_canvasGroup : m_canvasGroup = GetComponent<CanvasGroup>(); }
	}

	public void Initialize(DealsView dealsView, int deckNumber)
	{
		// When a card is rebound, it first unsubscribes from the old deck's state, so it doesn't
		// keep redrawing for that deck.
		if (this.dealsView != null)
			gameState.stateChanged -= UpdateDisplay;
		this.dealsView = dealsView;
		this.deckNumber = deckNumber;

		gameState.stateChanged += UpdateDisplay;

		UpdateDisplay(gameState);
	}

	private void OnDestroy()
	{
		gameState.stateChanged -= UpdateDisplay;		
	}

	public void Play()
	{
		// The click event is logged before the lock check, so taps on locked cards are also
		// recorded.
		UnityClickEvent.UpLoadTDEvent("TotalPlay","Event");
		if (gameState.locked)
			return;

		dealsView.Play(deckNumber);
	}

	private void UpdateDisplay(NumberedDeckStateInfo state)
	{
		foreach (StateObject stateObject in stateObjects)
			stateObject.UpdateActiveState(state);

		foreach (StateColor colorObject in objectColors)
			colorObject.UpdateActiveState(state);

		lockText.text = state.locked ? lockedCharacter : string.Empty;

		// Deck numbers are stored from 0 and shown from 1, so index 0 is labelled "#1".
		dealNumberText.text = string.Format(LocalizationText.Instance.GetText("Deck") + "\n#{0}", deckNumber + 1);
		LocalizationText.Instance.SetTextSize((TextMeshProUGUI)dealNumberText);

		// Locked cards stay visible only up to the end of the row that holds the last unlocked
		// deck. With 201 unlocked, ceil(40.2) = 41 gives a limit of 205, so indices 201 to 204
		// show as locked and 205 onward are hidden. With 1 unlocked the limit is 5.
		if (state.locked && deckNumber >= 5 * Mathf.CeilToInt(NumberedDecksManager.Instance.unlockedGames / 5.0f))
		{
			canvasGroup.alpha		= 0;
			canvasGroup.interactable = false;
		}
		else
		{
			canvasGroup.alpha		= 1;
			canvasGroup.interactable = true;
		}
	}

	[Serializable]
	private class StateObject
	{
		#pragma warning disable 0649
		[SerializeField]
		private GameObject	m_gameObject;
		[SerializeField]
		private bool		m_visibleWhenLocked;
		[SerializeField]
		private bool		m_visibleWhenUnlocked;
		[SerializeField]
		private bool		m_visibleWhenSolved;
		[SerializeField]
		private bool		m_visibleWhenMidGame;
		#pragma warning restore 0649

		private GameObject gameObject
		{
			get { return m_gameObject; }
		}
		
		public bool visibleWhenLocked
		{
			get { return m_visibleWhenLocked; }
		}
		
		public bool visibleWhenUnlocked
		{
			get { return m_visibleWhenUnlocked; }
		}

		public bool visibleWhenSolved
		{
			get { return m_visibleWhenSolved; }
		}
		
		public bool visibleWhenMidGame
		{
			get { return m_visibleWhenMidGame; }
		}

		public void UpdateActiveState(NumberedDeckStateInfo currentState)
		{
			// The object is active if any flag it has enabled matches the deck's state, so one
			// object can be shown in several states.
			gameObject.SetActive(
					(visibleWhenLocked && currentState.locked) ||
					(visibleWhenUnlocked && currentState.unlocked) ||
					(visibleWhenMidGame && currentState.midGame) ||
					(visibleWhenSolved && currentState.solved)
				);
		}
	}

	[Serializable]
	private class StateColor
	{
		#pragma warning disable 0649
		[SerializeField]
		private Graphic	m_graphic;
		[SerializeField]
		private Color	m_lockedColor;
		[SerializeField]
		private Color	m_unlockedColor;
		[SerializeField]
		private Color	m_solvedColor;
		[SerializeField]
		private Color	m_midGameColor;
		#pragma warning restore 0649
		
		private Graphic graphic
		{
			get { return m_graphic; }
		}
		
		private Color lockedColor
		{
			get { return m_lockedColor; }
		}
		
		private Color unlockedColor
		{
			get { return m_unlockedColor; }
		}
		
		private Color solvedColor
		{
			get { return m_solvedColor; }
		}
		
		private Color midGameColor
		{
			get { return m_midGameColor; }
		}

		public void UpdateActiveState(NumberedDeckStateInfo currentState)
		{
			// Colour checks run in a fixed order: locked, then solved, then mid-game, with
			// unlocked as the fallback, so the first match wins.
			if (currentState.locked)
			{
				graphic.color = lockedColor;
			}
			else if (currentState.solved)
			{
				graphic.color = solvedColor;
			}
			else if (currentState.midGame)
			{
				graphic.color = midGameColor;
			}
			else
			{
				graphic.color = unlockedColor;
			}
		}
	}
}
