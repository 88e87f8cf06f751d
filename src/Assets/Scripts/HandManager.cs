/*
 * Lays out a hand's CardInfo list every frame by writing each card's targetPos, either as a
 * vertical stack or as a horizontal row. The last element of the list is the top card. addCard and
 * removeCard keep the top card's attachment link current, and the flip helpers reveal or hide
 * cards relative to that top card. Touch events register the hand in gameManager.toHand. A maxed
 * indicator follows whether the hand holds maxCards or more.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class HandManager : MonoBehaviour, TouchableObjectHandler {
	public UpDownManager         gameManager;
	public float                 cardSpacing = -0.4f,
								 cardSpacingHidden = -1f,
								 cardZOffset = -0.05f,
								 cardTilt = -0.1f,
								 cardTiltYOffset = 1.2f,
								 selectedCardYOffset = 1,
								 selectedCardZOffset = -1;
	public int                   spaceEveryXCards = 1;
	public TextMeshPro           stackBase;
	public Justification         justification;
	public bool                  dynamicSpacing = true;
	public float                 revealCardSpacing = 2f;
	public HandQuality           curHandQuality;
	public bool                  stack;
	public bool                  doRevealCardSpacing;
	public bool                  touchDownOnCard;
	public List<int>             revealCards;
	public int                   maxCards            = 20;
	public bool                  respectCardRotation;

	public List<CardInfo>        cards;
	
	private Transform            myTransform;

	public enum Justification
	{
		Left = -1,
		Center = 0,
		Right = 1
	}

	public enum HandQuality
	{
		Nothing = 0,
		OnePair = 1,
		TwoPair = 2,
		ThreeCardStraight = 3,
		ThreeOfAKind = 4,
		Straight = 5,
		Flush = 6,
		FullHouse = 7,
		FourOfAKind = 8,
		StraightFlush = 9
	}

	public GameObject            maxedIndicator;
	public bool maxedIndicatorPulsing;
	public TextMeshPro           maxedNumber;

	private float mapSource(float source, float minIn, float maxIn, float minOut, float maxOut) {
		return (source-minIn)/(maxIn-minIn)*(maxOut-minOut)+minOut;
	}

	void Start() {
		revealCards = new List<int>();
		myTransform = transform;

		maxedIndicator.SetActive(false);
		maxedIndicatorPulsing = false;
		
		init();
	}
	
	public void init() {
		cards = new List<CardInfo>();
	}

	void OnEnable() {
		showBase();
	}

	void OnDisable() {
		hideBase();
	}

	/// <summary>
	/// Finger 0 or below records this hand in gameManager.toHand, except for hands whose object
	/// name contains booster or reinforcements. OnTouchUp clears it for any hand.
	/// </summary>
	public void OnTouchDown(int finger, float x, float y) {
		if(finger <= 0 && !this.name.Contains("booster") && !this.name.Contains("reinforcements")) {
			gameManager.toHand = this;
		}
	}

	public void OnTouchDrag(int finger, float x, float y) {
	}

	public void OnTouchUp(int finger) {
		if(finger <= 0) {
			gameManager.toHand = null;
		}
	}

	public void showBase(float delay = 0) {
		// Cancelling first stops a running hide fade from overwriting this one. The base then
		// fades to 0.4 alpha over one second.
		LeanTween.cancel(stackBase.gameObject);
		LeanTween.value(stackBase.gameObject, stackBase.color, new Color(stackBase.color.r, stackBase.color.g, stackBase.color.b, 0.4f), 1)
			.setEase(LeanTweenType.easeInCubic)
			.setDelay(delay)
			.setOnUpdate((Color val) => {
			stackBase.color = val;
		});
	}
	
	public void hideBase(float delay = 0) {
		LeanTween.cancel(stackBase.gameObject);
		LeanTween.value(stackBase.gameObject, stackBase.color, new Color(stackBase.color.r, stackBase.color.g, stackBase.color.b, 0), 1.5f)
			.setEase(LeanTweenType.easeOutCubic)
			.setDelay(delay)
			.setOnUpdate((Color val) => {
			stackBase.color = val;
		});
	}

	void Update() {
		updateCardPositions();
	}

	/// <summary>
	/// Six cards sit halfway between 2 and 10, giving -1.125. Counts outside 2 to 10 clamp to the
	/// ends.
	/// </summary>
	public float getDynamicSpacing() {
		float count = cards.Count;
		//this is a super rough formula that has been eyeballed... could be improved.
		return count.RemapClamped(2,10,-1.2f,-1.05f);
	}

	/// <summary>
	/// While the flag is set, updateMaxedIndicator leaves the indicator alone. The punch completion
	/// clears the flag and re-checks the card count.
	/// </summary>
	public void pulseMaxIndicator(int numCards) {
		maxedIndicatorPulsing = true;
		maxedIndicator.SetActive(true);

		LeanTween.cancel(maxedIndicator);
		maxedIndicator.transform.localScale = new Vector3(1,1,1);
		LeanTween.scale(maxedIndicator, new Vector3(1.1f, 3, 1.1f), 1)
			.setEase(LeanTweenType.punch)
			.setOnComplete(()=>{maxedIndicatorPulsing = false; updateMaxedIndicator();});
	}

	private void updateMaxedIndicator() {
		if(!maxedIndicatorPulsing) {
			if(cards.Count >= maxCards) {
				maxedIndicator.SetActive(true);
			} else {
				maxedIndicator.SetActive(false);
			}
		}
	}

	public void updateCardPositions() {
		//cards exist and this hand needs updating
		//first determine full width of require space to position cards in it...
		Vector3 newPos;

		float length = 0;
		
		foreach (CardInfo c in cards) {
			length += c.cardWidth;
		}
		
		// In stack layout every card gets the full newPos, and each next card moves along y by its
		// width plus a spacing chosen below. With a cardWidth of 1.5 and the default spacings, a
		// face-up card advances 1.5 - 0.4 = 1.1 and a face-down one 0.5.
		if(stack) { //stack the cards
			if(cards.Count > 0) {
				switch(justification) {
				case Justification.Left: 
					newPos = myTransform.position;
					break;
				case Justification.Center: 
				default: 
					newPos = myTransform.position;
					newPos.x -= cards[0].cardWidth/2;
					break;
				case Justification.Right: 
					newPos = myTransform.position;
					newPos.x -= cards[0].cardWidth;
					break;
				}

				float itersToHalf = 0;
				// Hands whose name contains foundation tint the text of all but their last two
				// cards. itersToHalf doubles as the card index here.
				bool clearAddition = this.name.Contains("foundation");
				foreach (CardInfo c in cards) {
					//tween it to new position...
					if(!c.dragging) {
						c.targetPos = newPos;
					}
					//all but the last two cards show the A greyed out
					if(clearAddition && itersToHalf < cards.Count-2) {
						c.cardFront.text = "<#dddddd>A";
					} else if (clearAddition) {
						c.cardFront.text = "A";
					}

					newPos.y += c.cardWidth;
					// While a card is touched, each card whose value is within one of any
					// revealCards value gets revealCardSpacing after it instead. A value of 2 also
					// matches 14, so with revealCards {7} the 6, 7 and 8 are spread apart.
					if(doRevealCardSpacing && touchDownOnCard) {
						bool addSpace = false;
						//determine if I'm in the reveal vals...
						foreach(int revealVal in revealCards) {
							if(Mathf.Abs(c.value - revealVal) <= 1 || (c.value == 2 && revealVal == 14)) {
								addSpace = true;
								break;
							}
						}
						
						if(addSpace) {
							newPos.y += revealCardSpacing;
						} else {
							newPos.y += cardSpacing;
						}
					} else if(c.faceUp) {
						//change spacing based on number of cards...
						if(dynamicSpacing && cards.Count > 20) {
							// Past 20 cards, low-index cards get wider gaps. With 30 cards,
							// cardsOver is 10 and the first card adds 0.01 * 10 * 5 = 0.5, giving
							// 0.1. The gap shrinks linearly to the plain -0.4 from index 15
							// onward.
							int cardsOver = cards.Count-20;
							newPos.y += cardSpacing + (0.01f * cardsOver * itersToHalf.RemapClamped(0, cards.Count/2, 5, 0));
						} else {
							newPos.y += cardSpacing;
						}
					} else {
						// Face-down cards use the same scheme with a smaller peak. With 30 cards
						// the first one adds 0.2, so -1 becomes -0.8.
						if(dynamicSpacing && cards.Count > 20) {
							int cardsOver = cards.Count-20;
							newPos.y += cardSpacingHidden + (0.01f * cardsOver * itersToHalf.RemapClamped(0, cards.Count/2, 2, 0));
						} else {
							newPos.y += cardSpacingHidden;
						}
					}
					itersToHalf++;
				}
			}
			updateMaxedIndicator();
		} else { //expand horizontally
			// In row layout the total width is every card width plus cardSpacing between
			// neighbours. That width shifts the start left for Center or Right justification.
			length += (cards.Count-1) * cardSpacing;
			
			switch(justification) {
			case Justification.Left: 
				newPos = myTransform.position;
				break;
			case Justification.Center: 
			default: 
				newPos = myTransform.position;
				newPos.x -= length / 2;
				break;
			case Justification.Right: 
				newPos = myTransform.position;
				newPos.x -= length;
				break;
			}
			int i = 0;
			foreach (CardInfo c in cards) {
				//tween it to new position...
				if(!c.dragging) {
					// Only x and y are written, so each card keeps its own z.
					c.targetPos.x = newPos.x;
					c.targetPos.y = newPos.y;
				}
				// The cursor advances only after every spaceEveryXCards-th card. With a value of
				// 2, cards 0 and 1 share an x, then cards 2 and 3. A value of 0 makes the modulo
				// throw.
				if((i+1) % spaceEveryXCards == 0) {
					newPos.x += c.cardWidth;
					newPos.x += cardSpacing;
				}
				i++;
			}
		}
	}
	
	public void pulseSelector(float amt) {
		
	}

	/// <summary>
	/// When the current top card is face up or flagged faceUpForAttachPurposes, it is told about
	/// the new card before the add, while it is still the last element.
	/// </summary>
	public void addCard(CardInfo card) {
		if(cards.Count > 0) {
			if(cards[cards.Count-1].faceUp || cards[cards.Count-1].faceUpForAttachPurposes) {
				cards[cards.Count-1].updateAttachedCard(card);
			}
		}
		
		cards.Add(card);
	}

	public void removeCard(CardInfo card) {
		cards.Remove(card);
		
		if(cards.Count > 0 && cards[cards.Count-1].faceUp) {
			cards[cards.Count-1].attachedCard = null;
		}
	}

	public void clearCards() {
		cards.Clear();
	}

	/// <summary>
	/// Unlike clearCards, which only drops references, this destroys each card's GameObject.
	/// </summary>
	public void deleteCards() {
		foreach(CardInfo c in cards) {
			Destroy(c.gameObject);
		}
		cards.Clear();
	}

	public void selectedCard(CardInfo card) {
		
	}

	public void deselectedCard(CardInfo card) {
		
	}

	public bool checkHandForSuit(int suit) {
		foreach(CardInfo c in cards) {
			if(c.suit == suit) {
				return true;
			}
		}
		return false;
	}

	//handle flipping over the card *before* this hand's top card
	public void flipTopCard(int cardIndex) {
		//only flip over when called (hide gets called for showing all cards so that one can decide not to flip)
		if(cardIndex > 1 && !cards[cardIndex-2].faceUp) {
			cards[cardIndex-2].reveal(0f, false);
		}
	}

	/// <summary>
	/// Same test as flipTopCard, but without revealing anything. A cardIndex of 5 asks whether
	/// cards[3] is face down, and a cardIndex of 1 or less returns false.
	/// </summary>
	public bool willCardReveal(int cardIndex) {
		if(cardIndex > 1 && !cards[cardIndex-2].faceUp) {
			return true;
		}
		return false;
	}
	
	//handle flipping back...
	public void unflipTopCard() {
		if(cards.Count > 0) {
			if(cards[cards.Count-1].faceUp) {
				cards[cards.Count-1].hide();
			}
		}
	}

	public int getTopCardValue() {
		if(cards.Count > 0) {
			return cards[cards.Count-1].value;
		}
		return -1;
	}

	public void showAttachedCards() {
		// Walks down from the top and stitches each card to the one beneath it while that lower
		// card is face up and differs by exactly one. Values [3,9,8,7] stitch cards 3 and 2, then
		// stop at 9 against 3. cards[0] is never stitched.
		for(int i = cards.Count-1; i > 0; i--) {
			if(cards[i-1].faceUp == false) {
				break;
			}
			
			//values one apart are glued
			if(Mathf.Abs(cards[i-1].value - cards[i].value) == 1) {
				cards[i].toggleConnectedStitch(true);
			} else {
				break;
			}
		}
	}

	public void hideAttachedCards() {
		foreach(CardInfo c in cards) {
			c.toggleConnectedStitch(false);
		}
	}
}
