/*
 * Controls one playing card: it builds the card face from value and suit, eases the card toward a
 * target position, flips it, and turns touch input into drags, taps and moves between piles
 * (HandManager). Cards stacked on this one form a chain through attachedCard, and most operations
 * walk that chain recursively so the stacked cards follow. Update handles scale easing, the
 * end-of-game bounce, position easing and hold timing. init clears parentHand but sets lerpActive,
 * so AddToHand must run before the next Update, which reads parentHand.cardZOffset. The manager's
 * toHand and toHandCard are set on touch-down and cleared on touch-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using TMPro;
using UnityEngine;

/// <summary>
/// The touch handler methods receive a finger index: 0 or less is the primary touch, and 1 is a
/// second touch used to send a card straight to the pile the first finger holds.
/// </summary>
public class CardInfo : MonoBehaviour, TouchableObjectHandler {
    public UpDownManager gameManager;
    [Header("_-------------------------------------------------------------")]
    [Space(4)]
    public float lerpSpeed = 0.13f;
    public float snap = 0.01f;
    /// <summary>
    /// Squared screen-pixel distance a release must exceed to count as a move rather than a tap.
    /// During a drag, half of it stops the hold timer. Awake scales it by screen width.
    /// </summary>
    public float noTapDistSq = 100f;
    public bool flipOnDiscard = true;
    public TextMeshPro smNum, smSuitSprite, suitSprite, cardFront, cardBack;
    public tk2dSprite cardArtBack;
    public tk2dSprite dropShadow;
    public tk2dSprite rearDropShadow;
    public tk2dSprite dropShadowBottom;
    public TextMeshPro topBar;
    public tk2dSprite topStitch;
    public int cardID;
    /// <summary>
    /// Vertical pixel distance from touch-down to the latest pointer position, positive when the
    /// pointer moved down the screen.
    /// </summary>
    public float yDragDist;
    public AnimationCurve wiggleCurve;
    
    [HideInInspector] public bool faceUp = true;
    [HideInInspector] public bool dropShadowActive = true;

    /// <summary>
    /// value runs from 1 to 13, with 1, 11, 12 and 13 shown as A, J, Q and K. suit is an index that
    /// selects the glyph and the palette colour.
    /// </summary>
    public int value, suit;
    public bool partOfHand;
    /// <summary>
    /// Set by hide so that a delayed flip already queued by reveal does nothing when its wait ends.
    /// </summary>
    private bool cancelFlip;
    /// <summary>
    /// Next card stacked on this one in the same pile, forming a singly linked chain.
    /// </summary>
    public CardInfo attachedCard;
    /// <summary>
    /// Local y gap to attachedCard, captured at touch-down so the chain keeps its spacing while
    /// dragged.
    /// </summary>
    private float attachedCardYDiff;
    /// <summary>
    /// Set when a logged move starts and cleared by Update once the card reaches targetPos. While
    /// it is set, the card cannot be dragged.
    /// </summary>
    public bool moveLock;
    public bool pickedUp;
    // sample move
    private Vector3 origPos;
    private Vector3 parentOffset;
    /// <summary>
    /// While true, Update does nothing after scale easing, so tweens own the position.
    /// </summary>
    public bool autoMoveActive;
    

    [HideInInspector] public float cardWidth;
    /// <summary>
    /// -1 means the timer is off. Otherwise it holds the seconds since touch-down.
    /// </summary>
    private float holdTime = -1;

    private Vector3 oldMouseWorld;
    /// <summary>
    /// Screen-pixel pointer position at touch-down, the reference for tap and drag distances.
    /// </summary>
    private Vector2 oldMouse;

    [HideInInspector]
    public Vector3 targetPos, targetScale;
    [HideInInspector]
    public bool dragging;
    public bool draggable;

    /// <summary>
    /// Result of checkDragLegal at touch-down. It gates dragging and the tap path on release.
    /// </summary>
    private bool legalDrag;
    /// <summary>
    /// screenSpace keeps the card's screen depth so drag points project back to the same plane.
    /// dragOffset stops the card centre from jumping to the finger.
    /// </summary>
    private Vector3 screenSpace, dragOffset;
    private bool discarded;
    private Transform myTransform;

    public HandManager parentHand;
    
    private Vector3 newPos;
    private Quaternion newRot;
    /// <summary>
    /// Enables position easing in Update. Drags switch it off for the whole chain.
    /// </summary>
    public bool lerpActive;
    /// <summary>
    /// True while Update is still easing toward targetPos.
    /// </summary>
    public bool moving;

    [HideInInspector]
    public bool faceUpForAttachPurposes;

    /// <summary>
    /// After AddToHand this equals the hand's card count including this card, so it is 1-based.
    /// Sorting orders and z depth are derived from it.
    /// </summary>
    public int orderInHand;

    /// <summary>
    /// Seconds left before Update starts easing or bouncing. It counts down each frame.
    /// </summary>
    public float moveDelay;
    /// <summary>
    /// State for the end-of-game bounce: per-frame horizontal step, fall speed and the current
    /// bounce point.
    /// </summary>
    private bool _doGameCompleteAnimation;
    private float _xSpeed, _fallSpeed;
    private Vector2 _bouncePos;
    /// <summary>
    /// True once a long hold has asked parentHand to show the attached cards, so the matching hide
    /// runs only once.
    /// </summary>
    private bool shownConnected;
    /// <summary>
    /// Handle of the pending recover coroutine, kept so cancelSampleMove can stop it.
    /// </summary>
    private Coroutine sampleRecover;
    private bool bigNumber;

    private void Awake() {
        lerpActive = false;
        myTransform = transform;
        attachedCard = null;
        discarded = false;
        orderInHand = 0;
        moveLock = false;
        // enable culling
        smNum.enableCulling = true;
        smSuitSprite.enableCulling = true;
        suitSprite.enableCulling = true;
        cardFront.enableCulling = true;
        cardBack.enableCulling = true;
        topBar.enableCulling = true;
        
        // Starts the scale target at 1 so Update's scale easing does not shrink the card toward
        // zero. z is left alone because Update keeps the current z scale.
        targetScale.x = targetScale.y = 1;
        

        // Screen.width / Screen.dpi is the screen width in inches. Example: 1080 px at 400 dpi is
        // 2.7 in, so the factor is 2.3 / 2.7 ≈ 0.85 and 100 becomes about 85 squared pixels.
        noTapDistSq *= (2.3f / (Screen.width/Screen.dpi));
    }

    private void OnEnable() {
    }

    private void OnDisable() {
    }

    /// <summary>
    /// updateCardScale checks the stored flag to pick font sizes while the card is lifted.
    /// </summary>
    public void setBigNumber(bool bigNumber) {
        if (bigNumber) smNum.fontSize = 4.37f; else smNum.fontSize = 3.4f;
        this.bigNumber = bigNumber;
    }

    /// <summary>
    /// Resets all per-card state so a recycled object starts clean. gameManager must be valid
    /// because setupCardArt reads its settings and palettes.
    /// </summary>
    public void init(CardValues values, bool faceUp, UpDownManager manager) {
        // Re-enables the collider that doGameCompleteAnimation turns off.
        gameObject.GetComponent<BoxCollider>().enabled = true;

        gameManager = manager;
        _doGameCompleteAnimation = false;
        holdTime = -1;
        cardWidth = 1f;
        moveDelay = 0;
        legalDrag = false;
        // Targets the current position before lerping is switched on, so the card does not ease
        // toward a leftover target.
        updatePosRotInfo();
        dragging = false;
        parentHand = null;
        lerpActive = true;
        moving = false;
        suit = values.suit;
        value = values.value;
        partOfHand = false;
        attachedCard = null;

        setupCardArt();

        this.faceUp = faceUp;

        if (!faceUp) {
            // A face-down card is turned 180 degrees about Y to show its back. The flip tweens
            // rotate it back to 0.
            myTransform.eulerAngles = myTransform.eulerAngles.MoveYTo(180);
        }

        faceUpForAttachPurposes = false;

        myTransform.eulerAngles = myTransform.eulerAngles.MoveZTo(0);
    }

    public void setupCardArt() {
        setBigNumber(gameManager.bigNumbers);
        var valueText = this.value + "";
        if (this.value == 1) {
            valueText = "A";
        }
        else if (this.value == 11) {
            valueText = "J";
        }
        else if (this.value == 12) {
            valueText = "Q";
        }
        else if (this.value == 13) {
            valueText = "K";
        }
        
        smNum.text = valueText;
        cardFront.text = "A";
        // The suit index is added to a fixed character code, so each suit selects a neighbouring
        // glyph character.
        var suitGlyph = Convert.ToChar(67 + suit) + string.Empty;
        smSuitSprite.text = suitGlyph;
        suitSprite.text = suitGlyph;
        suitSprite.transform.localPosition = suitSprite.transform.localPosition.MoveYTo(-.229f);
        // Face cards swap the large suit glyph for a face glyph and sit lower (-0.35 instead of
        // -0.229).
        if (this.value > 10) {
            if (this.value == 11) {
                suitSprite.text = "V";
            }
            else if (this.value == 12) {
                suitSprite.text = "W";
            }
            else if (this.value == 13) {
                suitSprite.text = "X";
            }
            suitSprite.transform.localPosition = suitSprite.transform.localPosition.MoveYTo(-.35f);
        }

        var color = gameManager.palettes.getColorForSuit(suit);

        topBar.color = color;
        suitSprite.color = color;
        cardArtBack.color = gameManager.palettes.palettes[gameManager.palettes.curBackPalette].background;
    }

    /// <summary>
    /// Only the front and rear shadows are toggled. dropShadowBottom is managed in AddToHand.
    /// </summary>
    public void toggleDropShadow(bool active) {
        dropShadow.gameObject.SetActive(active);
        rearDropShadow.gameObject.SetActive(active);
        dropShadowActive = active;
    }

    public void toggleConnectedStitch(bool active) {
        topStitch.gameObject.SetActive(active);
    }

    /// <summary>
    /// Moves every renderer of the card to one of two sorting layers by ID. Moving to the UI layer
    /// also hides the shadows, but moving back does not turn them on again.
    /// </summary>
    public void moveToUI(bool moveToUI) {
        if (moveToUI) {
            int layer = -782049863;
            dropShadow.GetComponent<Renderer>().sortingLayerID = layer;
            cardArtBack.GetComponent<Renderer>().sortingLayerID = layer;
            rearDropShadow.GetComponent<Renderer>().sortingLayerID = layer;
            cardBack.sortingLayerID = layer;
            
            smNum.sortingLayerID = layer;
            suitSprite.sortingLayerID = layer;
            smSuitSprite.sortingLayerID = layer;
            topBar.sortingLayerID = layer;
            cardFront.sortingLayerID = layer;
            
            toggleDropShadow(false);
        }
        else {
            int layer = 1993150925;
            dropShadow.GetComponent<Renderer>().sortingLayerID = layer;
            cardArtBack.GetComponent<Renderer>().sortingLayerID = layer;
            rearDropShadow.GetComponent<Renderer>().sortingLayerID = layer;
            cardBack.sortingLayerID = layer;
            
            smNum.sortingLayerID = layer;
            suitSprite.sortingLayerID = layer;
            smSuitSprite.sortingLayerID = layer;
            topBar.sortingLayerID = layer;
            cardFront.sortingLayerID = layer;
        }
    }

    /// <summary>
    /// Puts all renderers on a third sorting layer used while a hint sample plays. The shadows keep
    /// their current state.
    /// </summary>
    public void moveToHintDisplay() {
        int layer = -938654191;
        smNum.sortingLayerID = layer;
        suitSprite.sortingLayerID = layer;
        smSuitSprite.sortingLayerID = layer;
        topBar.sortingLayerID = layer;
        cardFront.sortingLayerID = layer;
        cardBack.sortingLayerID = layer;
        
        dropShadow.GetComponent<Renderer>().sortingLayerID = layer;
        cardArtBack.GetComponent<Renderer>().sortingLayerID = layer;
        rearDropShadow.GetComponent<Renderer>().sortingLayerID = layer;
    }

    /// <summary>
    /// Each card reserves five sorting slots. Example: orderInHand 3 with boost 0 gives shadows 15,
    /// back and front 16, bar and art 17, text and stitch 18, and the next card starts at 20. A
    /// drag boost of 100 lifts the card about twenty positions higher.
    /// </summary>
    public void updateArtLayers(int boost = 0) {
        rearDropShadow.SortingOrder = dropShadow.SortingOrder =
            dropShadowBottom.SortingOrder = boost + orderInHand * 5;
        cardBack.sortingOrder = cardFront.sortingOrder = boost + orderInHand * 5 + 1;
        topBar.sortingOrder = cardArtBack.SortingOrder = boost + orderInHand * 5 + 2;
        smNum.sortingOrder = suitSprite.sortingOrder = smSuitSprite.sortingOrder 
            = topStitch.SortingOrder = boost + orderInHand * 5 + 3;
    }
    
    void Update() {
        // Scale eases every frame, even during autoMove, so pulses still animate under tweens.
        transform.localScale = new Vector3(
            Mathf.Lerp(transform.localScale.x, targetScale.x, Time.deltaTime * 20f),
            Mathf.Lerp(transform.localScale.y, targetScale.y, Time.deltaTime * 20f), transform.localScale.z);

        if (autoMoveActive) {
            return;
        }
        
        if (moveDelay > 0) {
            moveDelay -= Time.deltaTime;
        }

        // Bounce: fall speed grows by 2×deltaTime each frame and is subtracted from y. Its start
        // value of -0.4 makes the card rise first. The position steps are per frame, not scaled by
        // time.
        if (_doGameCompleteAnimation && moveDelay <= 0)
        {
            moveToUI(true);
            _fallSpeed += Time.deltaTime * 2;
            targetPos.x = _bouncePos.x;
            targetPos.y = _bouncePos.y;
            myTransform.eulerAngles = myTransform.eulerAngles.AddZTo(_xSpeed * -100);
            _bouncePos.y -= (_fallSpeed);
            _bouncePos.x += _xSpeed;
            // On hitting the bottom anchor, the card is placed half its height above it and
            // reverses with 50–70% of its speed. The first bounce also picks a horizontal step of
            // ±0.1–0.3.
            if (_bouncePos.y < gameManager.bottomAnchor.transform.position.y) {
                _bouncePos.y = gameManager.bottomAnchor.transform.position.y + cardArtBack.GetBounds().size.y / 2f;
                _fallSpeed *= -1 * UnityEngine.Random.Range(.5f, .7f);
                if (_xSpeed == 0)
                    _xSpeed = UnityEngine.Random.value > .5 ? UnityEngine.Random.Range(.1f, .3f) : UnityEngine.Random.Range(-.1f, -.3f);
            }

            // Once the card drifts more than 10 units from x = 0, it leaves the manager's card
            // list and returns to the pool.
            if (Mathf.Abs(_bouncePos.x) > 10) {
                gameManager.allCards.Remove(this);
                gameObject.Recycle();
            }
        }


        if (lerpActive && moveDelay <= 0) {
            moving = true;
            // z follows pile order, so later cards sit at a larger multiple of cardZOffset.
            targetPos.z = orderInHand * parentHand.cardZOffset;
            // Eases by a 20×deltaTime fraction until within 0.01 units, then snaps. Arrival
            // refreshes sorting (unless dragging or bouncing) and releases moveLock.
            if ((myTransform.position - targetPos).sqrMagnitude > 0.0001f) {
                myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 20f);
            }
            else {
                myTransform.position = targetPos;
                if (!dragging && !_doGameCompleteAnimation) {
                    updateArtLayers();
                }

                moving = false;
                moveLock = false;
            }
        }

        // After 0.5 s held without moving past half of noTapDistSq, the hand shows this card's
        // attached cards once.
        if (holdTime >= 0) {
            holdTime += Time.deltaTime;
            if (holdTime > 0.5f && !shownConnected) {
                parentHand.showAttachedCards();
                shownConnected = true;
            }
        }
    }

    /// <summary>
    /// The card is added to the hand before its count is read, which makes orderInHand 1-based.
    /// Drag and layer behaviour depend on substrings of the hand's name.
    /// </summary>
    public void AddToHand(HandManager hand) {
        hand.addCard(this);
        parentHand = hand;

        transform.parent = hand.transform;
        orderInHand = parentHand.cards.Count;

        if (hand.name.Contains("foundation") || hand.name.Contains("deal")) {
            draggable = false;
        }
        else {
            draggable = true;
        }

        if (hand.name.Contains("reinforcements")) {
            faceUpForAttachPurposes = false;
        }

        // Foundation hands are compared by reference against the five entries of the manager's
        // foundations.
        if (hand == gameManager.foundations[0] || hand == gameManager.foundations[1] ||
            hand == gameManager.foundations[2] || hand == gameManager.foundations[3] || hand == gameManager.foundations[4])
            toggleDropShadow(false);

        // Only a hand named exactly "reinforcements", or any hand whose name contains "booster",
        // puts the card on the UI layer.
        moveToUI(hand.name == "reinforcements" || hand.name.Contains("booster"));

        // && binds before ||, so the bottom shadow shows for the first card of a foundation or for
        // any tableau card.
        dropShadowBottom.gameObject.SetActive(hand.name.Contains("foundation") && hand.cards.Count == 1 ||
                                              hand.name.Contains("tableau"));
        
        updateArtLayers();
    }

    public void revealInstant() {
        myTransform.eulerAngles = myTransform.eulerAngles.MoveYTo(0);
        faceUp = true;
        cancelFlip = false;
    }

    /// <summary>
    /// The flip waits onDelay seconds, and hide can cancel it during that wait.
    /// </summary>
    public void reveal(float onDelay = 0.6f, bool faceUpAttach = false) {
        cancelFlip = false;
        if (faceUpAttach)
            faceUpForAttachPurposes = true;
        StartCoroutine(flipOnDelay(onDelay));
    }

    /// <summary>
    /// faceUp turns false at once, whereas a reveal sets it true only when its flip tween
    /// completes.
    /// </summary>
    public void hide() {
        faceUp = false;
        cancelFlip = true;
        
        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0,180,0), .1f).setEase(LeanTweenType.easeInOutCubic);
    }

    /// <summary>
    /// cancelFlip is checked after the wait, so a hide during the delay stops the flip. The
    /// sideways pingPong nudge of 0.2 plays alongside the rotation.
    /// </summary>
    IEnumerator flipOnDelay(float delay) {
        yield return new WaitForSeconds(delay);
        if (!cancelFlip) {
            AUDIO.AudioManager.PlayFlip();
            LeanTween.cancel(gameObject);
            LeanTween.rotateLocal(gameObject, new Vector3(0, 0, 0), .4f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
                () => {
                    faceUp = true;
                });
            LeanTween.moveLocalX(gameObject, gameObject.transform.localPosition.x - .2f, .14f).setEase(LeanTweenType.pingPong);
        }
    }

    /// <summary>
    /// Targets the current position so easing holds the card still.
    /// </summary>
    public void updatePosRotInfo() {
        targetPos = myTransform.position;
        newPos = targetPos;
        newRot = myTransform.rotation;
    }

    /// <summary>
    /// Clears rotation before a 0.5 s Z rotation toward 5 degrees shaped by wiggleCurve.
    /// </summary>
    public void wiggle(int delay = 0) {
        transform.localEulerAngles = Vector3.zero;
        LeanTween.cancel(gameObject);
        LeanTween.rotateZ(gameObject, 5, .5f).setEase(wiggleCurve);
    }

    /// <summary>
    /// Enlarges and wiggles the legal part of the chain, then endPulse restores the scale 0.2 s
    /// later. Pulses also count toward a tutorial: while it is not done, the third call (count 3
    /// &gt; 2) shows tutorial 12 and marks it done.
    /// </summary>
    public void pulse(int delay = 0) {
        updateCardScale(1.1f, 1.1f, true);
        StartCoroutine(launchFunctionIn(0.2f, "endPulse"));

        if (!gameManager.doneTut_Column) {
            gameManager.doneTut_ColumnCount++;
            if (gameManager.doneTut_ColumnCount > 2) {
                gameManager.doneTut_Column = true;
                gameManager.tutorialManager.showTutorial(12, "doneTut_Column");
            }
        }
    }

    public void endPulse() {
        updateCardScale(1, 1);
    }

    /// <summary>
    /// Takes the card out of its hand and disables touches, then starts the bounce after the delay.
    /// parentHand stays set because Update still reads its cardZOffset while easing toward the
    /// bounce point.
    /// </summary>
    public void doGameCompleteAnimation(float delay) {
        parentHand.removeCard(this);
        parentHand.updateCardPositions();
        
        gameObject.GetComponent<BoxCollider>().enabled = false;

        moveDelay = delay;
        _doGameCompleteAnimation = true;

        _bouncePos.x = transform.position.x;
        _bouncePos.y = transform.position.y;
        _fallSpeed = -0.4f;
        _xSpeed = 0;
    }

    /// <summary>
    /// With a chain, every next card must share this card's suit and differ by exactly 1 from the
    /// card before it, up or down. Example: 7♠, 6♠, 5♠ passes, but 7♠, 6♠, 6♠ fails at the last
    /// card. Without a chain, only the top card of the hand passes. With showError, the failing
    /// card pulses and a blocked sound plays.
    /// </summary>
    public bool checkDragLegal(bool showError = true) {
        if (attachedCard != null) {
            var checkCard = attachedCard;
            var lastSuit = suit;
            var lastValue = value;
            while (checkCard != null) {
                if (Mathf.Abs(lastValue - checkCard.value) != 1) {
                    if (showError) {
                        AUDIO.AudioManager.PlayBlocked();
                        checkCard.pulse();
                    }

                    return false;
                }

                if (lastSuit != checkCard.suit) {
                    if (showError) {
                        AUDIO.AudioManager.PlayBlocked();
                        checkCard.pulse();
                    }
                    return false;
                }

                lastValue = checkCard.value;
                checkCard = checkCard.attachedCard;
            }

            return true;
        }
        if (this == parentHand.cards[parentHand.cards.Count - 1]) {
            return true;
        }
        return false;
    }

    public void OnTouchDown(int finger, float x, float y) {
        if (finger <= 0) {
            // Stops position easing for the whole chain so the drag can set positions directly.
            setLerpActive(false); //switch off auto position lerping
            pickedUp = true;

            // Remembers this pile and card as the destination for a second-finger tap, except for
            // booster and reinforcement piles.
            if (!parentHand.name.Contains("booster") && !parentHand.name.Contains("reinforcements")) {
                gameManager.toHand = parentHand;
                gameManager.toHandCard = this;
            }

            // Here showError is on, so an illegal chain pulses and plays the blocked sound on
            // every touch.
            if (checkDragLegal()) {
                updateCardScale(1.1f, 1.1f);
            }
            if (!moveLock) {
                if (draggable && faceUp) {
                    legalDrag = checkDragLegal(false); //check card drop legality at mouse down
                    if (legalDrag) {
                        screenSpace = Camera.main.WorldToScreenPoint(transform.position);
                        oldMouseWorld =
                            Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                screenSpace.z));
                        dragOffset = myTransform.position - oldMouseWorld;
                        oldMouse.Set(Input.mousePosition.x, Input.mousePosition.y);

                        setupAttachedCardYDiff();
                    }
                }

                // The hold timer starts even when the card cannot be dragged.
                holdTime = 0;
                shownConnected = false;
            }
        }
        else if (finger == 1 && gameManager.toHand != null && gameManager.toHand != parentHand && !parentHand.name.Contains("foundation") && 
                 checkDragLegal() && gameManager.isLegalMove(this, gameManager.toHand, 
                     gameManager.toHand.name.Contains("foundation"), false, false)) {
            if (gameManager.toHandCard != null) {
                if (gameManager.toHandCard.holdTime != -1 || !gameManager.toHandCard.dragging) {
                    if (gameManager.toHandCard.pickedUp)
                        gameManager.toHandCard.cancelPickup();
                    moveToPile(gameManager.toHand);
                }
            }
            else {
                moveToPile(gameManager.toHand);
            }
        }
    }

    /// <summary>
    /// Positions come from the x and y passed in, but distance checks use Input.mousePosition
    /// against oldMouse.
    /// </summary>
    public void OnTouchDrag(int finger, float x, float y) {
        if (finger <= 0) {
            if (draggable && faceUp && legalDrag && !moveLock && pickedUp) {
                var touchScreenPos = new Vector3(x, y, screenSpace.z);
                var touchWorldPos = Camera.main.ScreenToWorldPoint(touchScreenPos);
                targetPos.x = touchWorldPos.x + dragOffset.x;
                targetPos.y = touchWorldPos.y + dragOffset.y;
                targetPos.z = transform.position.z;
                transform.position = targetPos;
                oldMouseWorld = touchWorldPos;

                dragging = true;

                // A boost of 100 draws the dragged card over its neighbours. OnTouchUp resets it.
                updateArtLayers(100);

                if (attachedCard != null) {
                    attachedCard.updateAttachedDragPosition(this, attachedCardYDiff);
                }


                var mouseDelta = oldMouse;
                mouseDelta.x -= Input.mousePosition.x;
                mouseDelta.y -= Input.mousePosition.y;
                var sqrMagnitude = mouseDelta.sqrMagnitude;
                yDragDist = oldMouse.y - Input.mousePosition.y;
                // Moving past half the tap threshold ends hold detection and hides any shown
                // attached cards.
                if (sqrMagnitude > noTapDistSq / 2) {
                    holdTime = -1;

                    if (shownConnected) {
                        parentHand.hideAttachedCards();
                        shownConnected = false;
                        Debug.Log("held!" + value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both cards share the pile's transform, so a local y offset keeps the chain's spacing. The
    /// recursion passes each card's own stored gap.
    /// </summary>
    public void updateAttachedDragPosition(CardInfo parentCard, float yDiff) {
        transform.localPosition = parentCard.transform.localPosition.AddYTo(yDiff);
        updateArtLayers(100);
        if (attachedCard != null) {
            attachedCard.updateAttachedDragPosition(this, attachedCardYDiff);
        }
    }

    public void setLerpActive(bool active) {
        lerpActive = active;
        if (attachedCard != null) {
            attachedCard.setLerpActive(active);
        }
    }

    /// <summary>
    /// Releases with no pickup are ignored, for example after cancelPickup or a second-finger send.
    /// </summary>
    public void OnTouchUp(int finger) {
        if (finger <= 0) {
            if (!pickedUp) {
                return;
            }
            setLerpActive(true);
            pickedUp = false;

            gameManager.toHand = null;
            gameManager.toHandCard = null;
            updateCardScale(1,1);

            holdTime = -1;

            // A release after a long hold only hides the shown cards and puts the chain back. No
            // move happens.
            if (shownConnected) {
                parentHand.hideAttachedCards();
                shownConnected = false;

                updateArtLayers();
                
                if (attachedCard != null)
                    attachedCard.updateAttachedDropPosition(this);
                
                return;
            }
            else if (!moveLock && draggable) {
                var movedFarEnough = false;
                if (dragging && legalDrag && faceUp) {
                    dragging = false;
                    
                    var mouseDelta = oldMouse;
                    mouseDelta.x -= Input.mousePosition.x;
                    mouseDelta.y -= Input.mousePosition.y;
                    var sqrMagnitude = mouseDelta.sqrMagnitude;
                    yDragDist = oldMouse.y - Input.mousePosition.y;

                    // Example: with noTapDistSq 100, the pointer must move more than 10 pixels. A
                    // shorter drag is handled as a tap.
                    if (sqrMagnitude > noTapDistSq) { //only move card if mouse has moved far enough
                        movedFarEnough = true;
                    }

                    if (movedFarEnough) {
                        // The manager decides the destination from the drop. The attached cards
                        // then follow to whichever pile this card is in.
                        gameManager.updateCardParent(this);
                    }
                    else {
                        gameManager.clickedCard(this);
                    }
                    
                    if (attachedCard != null) 
                        attachedCard.updateAttachedDropPosition(this);
                }
                else {
                    // A tap counts if the card could legally be dragged, or always for
                    // reinforcement cards.
                    if (faceUp && legalDrag || parentHand.name == "reinforcements") {
                        gameManager.clickedCard(this);
                    }

                    var checkCard = this.attachedCard;

                    while (checkCard != null) {
                        checkCard.updateArtLayers();
                        checkCard = checkCard.attachedCard;
                    }
                }

                // Re-sorts the card and the whole chain at boost 0, undoing the drag boost.
                updateArtLayers();
                
                var nextCard = attachedCard;

                while (nextCard != null) {
                    nextCard.updateArtLayers();
                    nextCard = nextCard.attachedCard;
                }
                
            }
        }
    }

    /// <summary>
    /// Returns the card to its own pile without revealing or logging. moveToPile with the same pile
    /// skips removal and only refreshes layers and the attached cards.
    /// </summary>
    public void cancelPickup() {
        holdTime = -1;
        pickedUp = false;
        updateCardScale(1,1);
        
        if (shownConnected) {
            parentHand.hideAttachedCards();
            shownConnected = false;
            updateArtLayers();
        }
        
        setLerpActive(true);
        
        moveToPile(parentHand, false, false);
        
        if (attachedCard != null)
            attachedCard.updateAttachedDropPosition(this);
    }

    public void updateCardScale(float x, float y, bool wiggle = false) {
        // (int)(x*10) == 10 treats scales from 1.0 to 1.09 as a reset. Enlarging applies only to
        // draggable cards.
        if (((int)(x*10) == 10 && (int)(y*10) == 10) || draggable) {
            var checkCard = this;
            while (checkCard != null) {
                checkCard.targetScale.x = x;
                checkCard.targetScale.y = y;
                if (bigNumber) {
                    if ((int) (x * 10) == 10) checkCard.smNum.fontSize = 4.39f; else checkCard.smNum.fontSize = 3.9f;
                }

                if (wiggle) {
                    checkCard.wiggle();
                }

                // Enlarging follows only links with the same suit and adjacent value. Example:
                // 10♥, 9♥, 3♣ scales the first two. A reset to exactly 1,1 reaches the whole
                // chain.
                if (checkCard.attachedCard != null) {
                    //only if legal
                    if ((checkCard.suit == checkCard.attachedCard.suit &&
                         Mathf.Abs(checkCard.value - checkCard.attachedCard.value) == 1) || (x == 1 && y == 1))
                        checkCard = checkCard.attachedCard; // attached links are continued
                    else {
                        checkCard = null;
                    }
                }
                else {
                    checkCard = null;
                }
            }
        }
    }

    /// <summary>
    /// Appends this card to the parent card's pile without reveal or logging. moveToPile then
    /// recurses to this card's own attachedCard, so the chain keeps its order.
    /// </summary>
    public void updateAttachedDropPosition(CardInfo parentCard) {
        dragging = false;
        moveToPile(parentCard.parentHand, false, false);
    }

    public void moveToPile(HandManager pile, bool revealNextCard = true, bool logMove = true) {
        // Records whether the move comes from the reinforcements pile.
        gameManager.lastMoveReinforce = parentHand.name == "reinforcements";
        updateCardScale(1,1);
        //reset card scale
        
        if (pile != parentHand) {
            AUDIO.AudioManager.PlayDrop();
            var autoFlipNext = false;
            if (logMove) {

                // The lock holds until Update finishes easing. The move is logged before removal
                // because removal and AddToHand change parentHand and orderInHand.
                moveLock = true;
                if (revealNextCard)
                    autoFlipNext = parentHand.willCardReveal(orderInHand);
                gameManager.logMove(this, autoFlipNext, pile); //need to log this as the card number will change by the end of this funcion
            }

            //remove from previous pile						
            parentHand.removeCard(this);

            // After removal, the source hand may flip its new top card, found by this card's old
            // order.
            if (revealNextCard)
                parentHand.flipTopCard(orderInHand);
            
            
            AddToHand(pile);
        }

        updateArtLayers();

            
        // Landing on reinforcements breaks the chain.
        if (pile.name == "reinforcements") {
            attachedCard = null;
        }

        if (attachedCard != null) {
            attachedCard.updateAttachedDropPosition(this);
        }
        else {
            // Only the last card of a chain runs the completion check, so a chain move checks
            // once.
            gameManager.checkForGameComplete();
        }
    }

    /// <summary>
    /// Hint demo: moves the chain to the hint layer and tweens this card for 1 s onto the target
    /// pile. It lands cardSpacing/3.6 above the top card, exactly on a foundation's top card, or on
    /// the pile origin if the pile is empty. After 0.4 s the cards are put back.
    /// </summary>
    public void moveToPileSample(HandManager pile) {
        prepareAttachedSample(null);
        
        var targetPos = pile.transform.position;
        if (pile.cards.Count > 0) {
            targetPos = pile.cards[pile.cards.Count - 1].transform.position.AddYTo(pile.cardSpacing / 3.6f);
            if (pile.name.Contains("foundation")) {
                targetPos = pile.cards[pile.cards.Count - 1].transform.position;
            }
        }

        // Each tween step moves the attached cards by the offsets saved in prepareAttachedSample.
        LeanTween.move(gameObject, targetPos, 1f).setEase(LeanTweenType.easeInOutSine).setOnUpdate(position => {
            if (attachedCard != null) {
                attachedCard.updateAttachedSample(1, this);
            }
        }).setOnComplete(() => {
            sampleRecover = StartCoroutine(launchFunctionIn(0.4f, "recoverAttachedSample"));
        });
    }

    /// <summary>
    /// The chain root passes null and keeps no offset. Each attached card stores its offset from
    /// its parent.
    /// </summary>
    public void prepareAttachedSample(CardInfo parent) {
        moveToHintDisplay();
        origPos = gameObject.transform.position;
        if (parent != null)
            parentOffset = transform.position - parent.transform.position;
        autoMoveActive = true;
        if (attachedCard != null) {
            attachedCard.prepareAttachedSample(this);
        }
    }

    public void updateAttachedSample(int depth, CardInfo parentCard) {
        gameObject.transform.position = parentCard.transform.position + parentOffset;
        if (attachedCard != null) {
            attachedCard.updateAttachedSample(depth + 1, this);
        }
    }

    /// <summary>
    /// Restores the layer rule used by AddToHand for boosters, then the start position, and resumes
    /// Update. Only the last card in the chain asks for the next hint.
    /// </summary>
    public void recoverAttachedSample() {
        moveToUI(parentHand.name.Contains("booster"));
        
        gameObject.transform.position = origPos;
        autoMoveActive = false;
        if (attachedCard != null) {
            attachedCard.recoverAttachedSample();
        }
        else {
            gameManager.nextHint();
        }
    }

    /// <summary>
    /// Each card stores the gap to its own attached card, which updateAttachedDragPosition uses.
    /// </summary>
    public void setupAttachedCardYDiff() {
        if (attachedCard != null) {
            attachedCardYDiff = attachedCard.transform.localPosition.y - transform.localPosition.y;
            attachedCard.setupAttachedCardYDiff();
        }
    }

    /// <summary>
    /// Stops the pending recover and this card's tween, then puts the chain back at once.
    /// </summary>
    public void cancelSampleMove() {
        if (sampleRecover != null) StopCoroutine(sampleRecover);
        LeanTween.cancel(gameObject);
        recoverAttachedSample();
    }

    /// <summary>
    /// Hint version of pulse without tutorial counting: enlarged for 0.4 s, then after another 0.4
    /// s the chain is put back and the next hint starts.
    /// </summary>
    public void samplePulse() {
        prepareAttachedSample(null);
        updateCardScale(1.1f, 1.1f);
        StartCoroutine(launchFunctionIn(0.4f, "endSamplePulse"));
    }

    public void endSamplePulse() {
        updateCardScale(1,1);
        StartCoroutine(launchFunctionIn(0.4f, "recoverAttachedSample"));
    }

    public void updateAttachedCard(CardInfo card) {
        attachedCard = card;
        // For draggable cards, the attached card's shadow is hidden when it continues a same-suit
        // run and shown where the run breaks.
        if (draggable) attachedCard.toggleDropShadow(!(attachedCard.suit == suit && Mathf.Abs(value - attachedCard.value) == 1));
    }

    void OnDestroy() {
        if (parentHand != null) {
            // Keeps the hand from holding a reference to a destroyed card.
            parentHand.removeCard(this);
        }
    }

    /// <summary>
    /// Calls a method by name through SendMessage after the wait. Renaming endPulse, endSamplePulse
    /// or recoverAttachedSample requires changing these strings too.
    /// </summary>
    IEnumerator launchFunctionIn(float waitTime, string func) {
        yield return new WaitForSeconds(waitTime);
        gameObject.SendMessage(func);
    }
}
