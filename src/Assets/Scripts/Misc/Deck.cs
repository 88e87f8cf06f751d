/*
 * Builds a multi-set card list and reshuffles it until a layout heuristic accepts the deal. It can
 * then rearrange the list for a tutorial, and pop hands cards out from the front.
 * failedSolvabilityCheck reads the list in deal order as tableau rows, two boosters and five-card
 * reinforcement piles. The deck therefore needs at least 52 cards, or 65 when five sets are used.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck {
	public int                  debugDeckSize;
	public List<CardValues>     deck;

	public Deck()
	{
		deck = new List<CardValues>();
	}

	public void setupNewDeck(int nSuits = 4, int setsInDeck = 4, bool tutorial=false) {
		deck.Clear();

		//create a card for every value... left to right, top to bottom.
		for (int i = 0; i < setsInDeck; i++)
			for (int j = 1; j < 14; j++) {
				CardValues c;
				
				c.suit = i;
				c.value = j;
				
				// Suits are folded by set index. With 4 sets, nSuits 2 gives suits 0,1,0,1 and
				// nSuits 3 gives 0,1,0,3. Any other nSuits keeps the set index.
				if(nSuits == 1) {
					c.suit = 0;
				} else if (nSuits == 2) {
					c.suit = c.suit % 2;
				} else if(nSuits == 3) {
					if(c.suit != 3)
						c.suit = c.suit % 2;
				}
				
				deck.Add(c);
			}
		
		shuffleAndSplitUp(nSuits);
		// Reshuffles with no attempt limit until the check passes.
		while(failedSolvabilityCheck(setsInDeck)) {
			shuffleAndSplitUp(nSuits);
		}

		if(tutorial) {
			//cut low cards down 4 spaces
			for(int i = 4; i < deck.Count; i++) {
				if(deck[i].value < 8) {
					CardValues temp = deck[i];
					deck.RemoveAt(i);
					deck.Insert(i-4, temp);
				}
			}

			//move cards that pair with the card before them to the front
			for(int i = 1; i < deck.Count; i++) {
				if(deck[i].value == deck[i-1].value) {
					CardValues temp = deck[i];
					deck.RemoveAt(i);
					deck.Insert(0, temp);
				}
			}

			// The first 1, 6, 7, 8 and 10 found are swapped into slots 20 to 24 in turn, so the
			// deck needs at least 25 cards.
			for(int i = 0; i < deck.Count; i++) {
				if(deck[i].value == 1) {
					CardValues temp = deck[i];
					deck[i] = deck[20];
					deck[20] = temp;
					break;
				}
			}
			for(int i = 0; i < deck.Count; i++) {
				if(deck[i].value == 6) {
					CardValues temp = deck[i];
					deck[i] = deck[21];
					deck[21] = temp;
					break;
				}
			}
			for(int i = 0; i < deck.Count; i++) {
				if(deck[i].value == 7) {
					CardValues temp = deck[i];
					deck[i] = deck[22];
					deck[22] = temp;
					break;
				}
			}
			for(int i = 0; i < deck.Count; i++) {
				if(deck[i].value == 8) {
					CardValues temp = deck[i];
					deck[i] = deck[23];
					deck[23] = temp;
					break;
				}
			}
			for(int i = 0; i < deck.Count; i++) {
				if(deck[i].value == 10) {
					CardValues temp = deck[i];
					deck[i] = deck[24];
					deck[24] = temp;
					break;
				}
			}
		}
	}

	public bool failedSolvabilityCheck(int nSetsInDeck) {
		List<List<int>> reinforcements = new List<List<int>>();
		int numReinforcements = 5;
		if(nSetsInDeck == 5)
			numReinforcements = 7;
			
		for(int i = 0; i < numReinforcements; i++) {
			reinforcements.Add(new List<int>());
		}
		List<int> boosters = new List<int>();
		List<int> revealed = new List<int>();
		
		// With 4 sets, the tableau uses cards 0 to 24 and its last row, cards 20 to 24, is
		// revealed. With 5 sets the last row takes eight cards, 20 to 27, and cards 21, 23, 25, 26
		// and 27 are revealed.
		int deckCount = 0;
		
		for(int i = 0; i < 5; i++) {
			for (int j = 0; j < 5; j++) {
				if((nSetsInDeck != 5 && i == 4) || (nSetsInDeck == 5 && i == 4 && j > 2)) {
					revealed.Add(deck[deckCount].value);
				}
				deckCount++;
				if(nSetsInDeck == 5 && j < 3 && i == 4) {
					revealed.Add(deck[deckCount].value);
					deckCount++;
				}
			}
		}
		for (int j = 0; j < 2; j++) {
			boosters.Add(deck[deckCount].value);
			deckCount++;
		}
		for(int i = 0; i < 5; i++) {
			for (int j = 0; j < 5; j++) {
				reinforcements[i].Add(deck[deckCount].value);
				deckCount++;
			}
		}
		if(nSetsInDeck == 5) {
			for (int j = 0; j < 2; j++) {
				for(int i = 0; i < 5; i++) {
					reinforcements[5+j].Add(deck[deckCount].value);
					deckCount++;
				}
			}
		}

		foreach(List<int> r in reinforcements) {
			r.Sort();
		}
		revealed.Sort();

		//check reinforcement piles for four of a kind whose remaining card doesn't line up
		int badPileCount = 0;
		// A pile fails when it holds four of one value and its remaining card is not adjacent to
		// that value. Sorted [5,9,9,9,9] fails and [8,9,9,9,9] passes. A second failing pile
		// rejects the deal.
		foreach(List<int> r in reinforcements) {
			int count = 1;
			bool hasFourOfAKind = false;
			int fourOfAKindValue = -1;
			int remainingValue = -1;
			for(int i = 1; i < r.Count; i++) {
				if(r[i] == r[i-1]) {
					fourOfAKindValue = r[i];
					count++;
				} else {
					count = 1;
				}
				if(count == 4) {
					hasFourOfAKind = true;
					break;
				}
			}

			if(hasFourOfAKind) {
				foreach(int i in r) {
					if(i != fourOfAKindValue) {
						remainingValue = i;
					}
				}
				
				if(Mathf.Abs(remainingValue-fourOfAKindValue) != 1) {
					badPileCount++;
					if(badPileCount > 1) {
						return true; //too many triples has occurred...
					}
				}
			}		
		}

		//check revealed cards for 4 in a row not in boosters or reinforcements with only 1 neighbor
		bool wasReveal = false;
		int countReveal = 1;
		int revealVal = -1;
		// revealVal is set on every step, so at the break it holds the repeated value. With
		// revealed cards [3,6,6,6,6], the deal passes if any booster or reinforcement card is a 5
		// or 7, and fails otherwise.
		for(int i = 1; i < revealed.Count; i++) {
			revealVal = revealed[i];
			if(revealed[i] == revealed[i-1]) {
				countReveal++;
			} else {
				countReveal = 1;
			}
			if(countReveal == 4) {
				wasReveal = true;
				break;
			}
		}

		if(wasReveal) {
			foreach(int i in boosters) {
				if(Mathf.Abs(i-revealVal) == 1) {
					return false;
				}
			}

			//check all reinforcement piles
			foreach(List<int> r in reinforcements) {
				foreach(int i in r) {
					if(Mathf.Abs(i-revealVal) == 1) {
						return false;
					}
				}				
			}
			
			return true;
		}

		return false;
	}

	public void shuffleAndSplitUp(int nSuits) {
		// In-place Fisher-Yates shuffle. With five suits, each card that repeats its predecessor's
		// value is then pulled to the front.
		deck.Shuffle();

		//with 5 suits, move cards that repeat the value before them to the front
		if(nSuits == 5) {
			for(int i = 1; i < deck.Count; i++) {
				if(deck[i].value == deck[i-1].value) {
					CardValues temp = deck[i];
					deck.RemoveAt(i);
					deck.Insert(0, temp);
				}
			}
		}
	}

	public CardValues pop() {
		// Deals from index 0. An empty deck throws.
		CardValues card = deck[0];
		deck.RemoveAt(0);
		return card;
	}
}
