/*
 * Drives one suit's panel of numbered decks. On Awake it finds its SuitInfo by the serialized suit
 * id and has that suit's NumberedDeckDetails load its saved states. It then listens for changes to
 * the solved count and to the manager's unlocked-game count so the "solved/unlocked" label stays
 * current. Play starts a coroutine that hides the parent panel, waits, and then hands the deck
 * number to the details object, which launches the seeded game.
 */
using Library.Scripts.UI.DisplayCollection;
using System.Collections;
using System.Collections.Generic;
using Library.Scripts.Utils;
using TMPro;
using UnityEngine;
using Library.Scripts.UI.DisplayCollection.Tweens;
using UnityEngine.SocialPlatforms;
/// <summary>
/// An interactable view to allow the player to play and save data for the total deals available. 
/// </summary>
public class DealsView : TweenDisplayableItem
{
	#region Const

	#endregion
	#region Serialized Properties

	[SerializeField]
	private string	m_titleName;
	[SerializeField]
	private string	m_suitId;
	[SerializeField]
	private TMP_Text	m_titleText;
	[SerializeField]
	private DisplayableItem	m_parentDisplayableItem;
	[SerializeField]
	private TMP_Text	m_completeDecksText;

	private string titleName
	{
		get { return m_titleName; }
	}
	
	public string suitId
	{
		get { return m_suitId; }
	}

	private TMP_Text titleText
	{
		get { return m_titleText;	}
	}
	
	private DisplayableItem parentDisplayableItem
	{
		get { return m_parentDisplayableItem; }
	}
	
	private TMP_Text completeDecksText
	{
		get { return m_completeDecksText; }
	}

	#endregion

	//Properties
	#region Private Properties
	
	public SuitInfo suitInfo
	{
		get { return m_suitInfo; }
		private set { m_suitInfo = value; }
	}

	private bool startingGame { get; set; }

	#endregion

	//Private Data
	#region Private Data

	private SuitInfo m_suitInfo;

	#endregion

	#region MonoBehavior Functions
	
	protected override void OnValidate()
	{
		titleText.text = titleName;

		base.OnValidate();	
	}

	protected override  void Awake()
	{
		base.Awake();
		
		titleText.text = titleName;

		suitInfo = NumberedDecksManager.suits.Find(suit => suit.suitId == suitId);
		// Initialize registers the details with the manager and loads the saved solved states, so
		// it has to run before the handler is attached and before UpdatedCompleteDecksText reads
		// numSolved.
		suitInfo.numberedDeckDetails.Initialize(this);
		suitInfo.numberedDeckDetails.numSolvedChanged += NumSolvedChanged;

		NumberedDecksManager.Instance.unlockedGamesChanged += UnlockedGamesChanged;
		
		UpdatedCompleteDecksText();
	}

	protected override  void OnEnable()
	{
		base.OnEnable();

		// If the object is disabled while PlayGameAsync is running, the coroutine stops before
		// clearing the flag, so it is reset here to let Play work again.
		startingGame = false;
	}
	
	protected override  void OnDestroy()
	{
		base.OnDestroy();
		suitInfo.numberedDeckDetails.numSolvedChanged -= NumSolvedChanged;

		if (NumberedDecksManager.Instance)
			NumberedDecksManager.Instance.unlockedGamesChanged -= UnlockedGamesChanged;
	}
	
	#endregion

	public void Play(int deckNumber)
	{
		// Ignores repeated taps while a game launch is already under way.
		if (startingGame)
			return;

		startingGame = true;
		StartCoroutine(PlayGameAsync(deckNumber));
	}

	private IEnumerator PlayGameAsync(int deckNumber)
	{
		// The half-second wait gives the parent panel time to hide before the menu and bars change
		// and the game starts.
		parentDisplayableItem.visible = false;
		
		yield return new WaitForSeconds(0.5f);
		
		MainMenuManager.Instance.hideMenu(0);

		UpDownManager.Instance.bringInBars();

		suitInfo.numberedDeckDetails.Play(deckNumber);

		startingGame = false;
	}

	private void UnlockedGamesChanged(int prevUnlockedCount, int unlockedCount)
	{
		UpdatedCompleteDecksText();
	}

	private void NumSolvedChanged(int count)
	{
		UpdatedCompleteDecksText();
	}

	private void UpdatedCompleteDecksText()
	{
		// The solved count is capped at the unlocked count. For example, 250 solved with 201
		// unlocked shows "201/201".
		completeDecksText.text = string.Format("{0}/{1}",
				Mathf.Min(suitInfo.numberedDeckDetails.numSolved, NumberedDecksManager.Instance.unlockedGames),
				NumberedDecksManager.Instance.unlockedGames
			);
	}

	public void ShowLeaderboard()
	{
    }

	private void LoggedInShowLeaderboard()
	{
    }
}
