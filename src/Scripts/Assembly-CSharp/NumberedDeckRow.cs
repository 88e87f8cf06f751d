/*
 * Builds a row of five deck cards from a prefab on Awake. Initialize shows the first details.count
 * of them, bound to consecutive decks starting at startDeckIndex, and hides the rest, such as in a
 * final row with a single deck.
 */
using UnityEngine;

public class NumberedDeckRow : MonoBehaviour
{
	[SerializeField]
	private NumberedDeckCard m_numberedDeckCardPrefab;

	#region Properties

	private NumberedDeckCard numberedDeckCardPrefab
	{
		get {return m_numberedDeckCardPrefab;	}
	}

	private NumberedDeckCard[] numberedDeckCards { get { return m_numberedDeckCards; } }
	
	#endregion
	
	#region MonoBehavior Functions
	
	private NumberedDeckCard[] m_numberedDeckCards = new NumberedDeckCard[5];

	private void Awake()
	{
		for (int i = 0; i < numberedDeckCards.Length; i++)
		{
			numberedDeckCards[i] = GameObject.Instantiate(numberedDeckCardPrefab, transform);
		}
	}
	
	#endregion

	public void Initialize(NumberedDeckRowDetails details)
	{
		for (int i = 0; i < numberedDeckCards.Length; i++)
		{
			numberedDeckCards[i].gameObject.SetActive(i < details.count);

			if (i < details.count)
				numberedDeckCards[i].Initialize(details.dealsView, details.startDeckIndex + i);
		}
	}
}
