using TMPro;
using UnityEngine;
/// <summary>
/// Attached to any text widget that shows how many decks the next purchase unlocks, or a request for more once all purchases are made.
/// </summary>
public class AllDecksPurchasedText : MonoBehaviour
{
	private TMP_Text m_text;

	public TMP_Text text
	{
		get {return	m_text ? m_text	: m_text = GetComponent<TMP_Text>(); }
	}

	private void Awake()
	{
		// Subscribed in Awake so the store finishing initialisation refreshes the text, since
		// FullGameUnlocked changes the range.
		StoreKitManager.Instance.onInit += UpdateText;
	}
	
	private void Start()
	{
		UpdateText();
		NumberedDecksManager.Instance.unlockedDecks.countChanged += DecksUnlockedChanged;
	}
	
	private void OnDestroy()
	{
		// Either manager may already be destroyed during teardown; unsubscribing is then skipped.
		if (NumberedDecksManager.Instance)
			NumberedDecksManager.Instance.unlockedDecks.countChanged -= DecksUnlockedChanged;
		if (StoreKitManager.Instance)
			StoreKitManager.Instance.onInit -= UpdateText;
	}
	
	private void DecksUnlockedChanged(int decksUnlocked)
	{
		UpdateText();
	}
	
	private void UpdateText()
	{
		// Once every deck purchase is made, the request text replaces the next range and is
		// centred.
		if (NumberedDecksManager.Instance.unlockedDecks.count == NumberedDecksManager.MaxDecksUnlockedPurchases)
		{
			text.text = LocalizationText.Instance.GetText("RequestMore");
			text.alignment = TextAlignmentOptions.Center;
		}
		else
		{
			text.alignment = TextAlignmentOptions.Left;

			// Each purchase adds 200 decks, plus the free game and the tutorial: 2 purchases show
			// 402 to 602, or 422 to 622 with the full game.
			int purchaseCount = NumberedDecksManager.Instance.unlockedDecks.count * 200;
			//accounts for the first free game
			purchaseCount++;
			//accounts for the tutorial
			purchaseCount++;
			if (StoreKitManager.FullGameUnlocked)
				purchaseCount += 20;
            string nextPurchase;
            NumberedDecksManager.Instance.unlockedDecks.TryGetNextAvailableDeckPurchase(out nextPurchase);

            text.text = string.Format(LocalizationText.Instance.GetText("Unlockdecks"),
					purchaseCount,
					purchaseCount + 200);
		}

		LocalizationText.Instance.SetTextSize((TextMeshProUGUI)text);
	}
}
