/*
 * Controls one mode card in the main menu. It shows the saved statistics for the mode chosen by
 * saveCode, places its texts and sprites in a sorting-order band set by cardLayer, and either
 * starts that mode or requests a rewarded video. toggleVisiblity hands the card to
 * menuManager.expandCard, and setButtonsActive switches between two states: expanded, with stats,
 * a play or video button and an unlock hint, and collapsed, where only cardButton responds.
 * Without the purchase, modes other than 1 open only when their unlock flag is 1 or their coin
 * value in ObscuredPrefs is at least 0. Otherwise, play requests a video, and RewardSucceed sets
 * the coin value to 3 and starts the game through StartInGame.
 */
using UnityEngine;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuCardObject : MonoBehaviour
{
    public UpDownManager gameManager;
    public MainMenuManager menuManager;
    /// <summary>
    /// Picks this card's band of sorting orders, with each layer step adding 10. For example, card
    /// 2 draws its shadows at 120 and its face expression at 124, above every element of card 1
    /// (100 to 114).
    /// </summary>
    public int cardLayer;
    /// <summary>
    /// Selects the mode: 1, 2, 3, 4, 5 or -1. It is matched in play, setButtonsActive,
    /// DisPlayHowToUnlock and RewardSucceed, appended to every statistic key (for example
    /// bestTime_3), and sent as text as the rewarded-video tag.
    /// </summary>
    public int saveCode;

    public TWButton bestTime;
    public TWButton leastMoves;
    public TWButton highscore;
    public TWButton totalPlays;
    public TWButton totalWins;
    public TWButton undolessWins;
    public TWButton toUnlockText;

    // Start buttons
    public TWButton playButton;
    public TWButton cardButton;
    public TWButton playVideoButton;

    public TextMeshPro topBar;
    public TextMeshPro title;
    public TextMeshPro cardFront;

    public tk2dSprite shadow1;
    public tk2dSprite shadow2;

    public TextMeshPro faceBG;
    public TextMeshPro faceExpression;

    /// <summary>
    /// Set only by updateData and read by setButtonsActive, so the undoless button responds to
    /// expand and collapse only after updateData has found a stored value for it.
    /// </summary>
    bool undolessVisible;

    /// <summary>
    /// Resting and raised local Y for the card, taken from its scene position in Awake. expandedY
    /// starts 2.46 units above normalY.
    /// </summary>
    public float normalY;
    public float expandedY;

    public bool expanded;

    /// <summary>
    /// Scales a downward shift of 0.15 units per step that Awake applies to both Y values. For
    /// example, 3 lowers each by 0.45.
    /// </summary>
    public int reverseIndex;

    void Awake()
    {
        normalY = transform.localPosition.y;
        expandedY = transform.localPosition.y + 2.46f;

        expanded = false;

        // Exact match only: a screen of 1125 by 2436 pixels.
        bool isIPhoneX = Screen.width == 1125 &&
                                Screen.height == 2436;
        // A width/height ratio of 0.75 (for example 1536 by 2048) or a device model containing
        // iPad counts as this case.
        bool isIPad = Mathf.Approximately((float)Screen.width / (float)Screen.height, 0.75f) || SystemInfo.deviceModel.Contains("iPad");
        // Only screens matching neither check get the per-card offset, so on those two layouts the
        // cards keep their scene spacing.
        if (!isIPhoneX && !isIPad)
        {
            normalY -= 0.15f * reverseIndex;
            expandedY -= 0.15f * reverseIndex;
        }
    }

    void Start()
    {
        setLayers();
        // Every card subscribes to these static events, so each live card receives every reward
        // callback. OnDestroy removes the handlers so a destroyed card stops reacting.
        UnityHelper.OnAdsSucceed += RewardSucceed;
        UnityHelper.OnAdsFailed += RewardFailed;
    }

    void OnDestroy()
    {
        UnityHelper.OnAdsSucceed -= RewardSucceed;
        UnityHelper.OnAdsFailed -= RewardFailed;
    }

    void Update()
    {
        if (playVideoButton == null)
        {
            return;
        }
        // Re-evaluated each frame: the video button is enabled only while it is shown and
        // UnityHelper.AdVdioSwitch is true. Turning the switch off disables the button without
        // hiding it.
        if (playVideoButton.gameObject.activeSelf && UnityHelper.AdVdioSwitch)
        {
            playVideoButton.enable();
        }
        else
        {
            playVideoButton.disable();
        }
    }

    /// <summary>
    /// Needs every referenced text and sprite assigned; playVideoButton is the only one allowed to
    /// be null.
    /// </summary>
    void setLayers()
    {
        // Offsets order the layers within the card's band: shadows at +0, front at +1, top bar at
        // +2, title, stats, buttons and face background at +3, and face expression at +4 on top.
        cardFront.sortingOrder = 100 + (10 * cardLayer) + 1;
        topBar.sortingOrder = 100 + (10 * cardLayer) + 2;
        title.sortingOrder = 100 + (10 * cardLayer) + 3;

        bestTime.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        leastMoves.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        highscore.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        totalPlays.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        totalWins.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        undolessWins.text.sortingOrder = 100 + (10 * cardLayer) + 3;

        playButton.text.sortingOrder = 100 + (10 * cardLayer) + 3;
        playButton.alsoDisable.sortingOrder = 100 + (10 * cardLayer) + 3;

        if (playVideoButton != null)
        {
            playVideoButton.text.sortingOrder = 100 + (10 * cardLayer) + 3;
            playVideoButton.alsoDisable.sortingOrder = 100 + (10 * cardLayer) + 3;
        }

        faceBG.sortingOrder = 100 + (10 * cardLayer) + 3;
        faceExpression.sortingOrder = 100 + (10 * cardLayer) + 4;

        shadow1.SortingOrder = 100 + (10 * cardLayer);
        shadow2.SortingOrder = 100 + (10 * cardLayer);
    }

    /// <summary>
    /// true shows the expanded card and false collapses it. Collapsing always hides the play
    /// button, while expanding chooses between the play and video buttons.
    /// </summary>
    public void setButtonsActive(bool active)
    {
        if (active)
        {
            bestTime.enable();
            leastMoves.enable();
            highscore.enable();
            totalPlays.enable();
            totalWins.enable();
            if (undolessVisible)
            {
                undolessWins.enable();
            }

            // Without the purchase, each mode other than 1 shows the play button when its unlock
            // flag is 1 or its coin value is at least 0, and the video button otherwise. Each
            // branch also tests saveCode, so only the card's own keys count. Example: saveCode 3
            // with threeSuitCoins at -1 and UnlockThreeSuit at 0 fails every branch and shows the
            // video button.
            if (!gameManager.purchaseManager.isPurchased() && saveCode != 1)
            {
                if ((saveCode == 2 && ObscuredPrefs.GetInt("twoSuitCoins") >= 0) || ObscuredPrefs.GetInt("UnlockTwoSuit") == 1 && saveCode == 2)
                {
                    playButton.gameObject.SetActive(true);
                    playButton.enable();
                    playVideoButton.gameObject.SetActive(false);
                }
                else if ((saveCode == 3 && ObscuredPrefs.GetInt("threeSuitCoins") >= 0) || ObscuredPrefs.GetInt("UnlockThreeSuit") == 1 && saveCode == 3)
                {
                    playButton.gameObject.SetActive(true);
                    playButton.enable();
                    playVideoButton.gameObject.SetActive(false);
                }
                else if ((saveCode == 4 && ObscuredPrefs.GetInt("fourSuitCoins") >= 0) || ObscuredPrefs.GetInt("UnlockFourSuit") == 1 && saveCode == 4)
                {
                    playButton.gameObject.SetActive(true);
                    playButton.enable();
                    playVideoButton.gameObject.SetActive(false);
                }
                else if ((saveCode == 5 && ObscuredPrefs.GetInt("fiveSuitCoins") >= 0) || ObscuredPrefs.GetInt("UnlockFiveSuit") == 1 && saveCode == 5)
                {
                    playButton.gameObject.SetActive(true);
                    playButton.enable();
                    playVideoButton.gameObject.SetActive(false);
                }
                else if ((saveCode == -1 && ObscuredPrefs.GetInt("exSingleSuitCoins") >= 0) || ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 1 && saveCode == -1)
                {
                    playButton.gameObject.SetActive(true);
                    playButton.enable();
                    playVideoButton.gameObject.SetActive(false);
                }
                else
                {
                    playButton.gameObject.SetActive(false);
                    playVideoButton.gameObject.SetActive(true);
                    playVideoButton.enable();
                }
            }
            else
            {
                // For purchased players or mode 1, the play button is always offered and the video
                // button, if present, is hidden.
                if (playVideoButton != null)
                {
                    playVideoButton.gameObject.SetActive(false);
                }
                playButton.gameObject.SetActive(true);
                playButton.enable();
            }

            // While expanded, the card face button is disabled so taps reach the inner buttons;
            // collapsing re-enables it.
            cardButton.disable();
        }
        else
        {
            bestTime.disable();
            leastMoves.disable();
            highscore.disable();
            totalPlays.disable();
            totalWins.disable();
            if (undolessVisible)
            {
                undolessWins.disable();
            }

            playButton.gameObject.SetActive(false);
            playButton.disable();
            if (playVideoButton != null)
            {
                playVideoButton.gameObject.SetActive(false);
            }

            cardButton.enable();
        }

        // The unlock hint follows the same expanded or collapsed state.
        DisPlayHowToUnlock(active);
    }

    /// <summary>
    /// Writes labelled, localized values for this mode from ObscuredPrefs. Default values stand for
    /// a missing record: 100000000 for time, 99999999 for moves and 0 for score. Moves and score
    /// show N/A at their default, while the time default goes through gameManager.timeToString
    /// unchanged. The fewest-moves line is written into totalPlays and the total-plays line into
    /// leastMoves.
    /// </summary>
    public void updateData()
    {
        float time = ObscuredPrefs.GetFloat("bestTime_" + saveCode, 100000000);
        bestTime.text.text = LocalizationText.Instance.GetText("BestTime") + gameManager.timeToString(time);
        LocalizationText.Instance.SetTextSize(bestTime.text);
        int moves = ObscuredPrefs.GetInt("bestMoves_" + saveCode, 99999999);
        totalPlays.text.text = LocalizationText.Instance.GetText("FewestMoves");
        LocalizationText.Instance.SetTextSize(totalPlays.text);
        if (moves == 99999999)
        {
            totalPlays.text.text += "N/A";
        }
        else
        {
            totalPlays.text.text += moves;
        }
        int score = ObscuredPrefs.GetInt("bestScore_" + saveCode, 0);
        highscore.text.text = LocalizationText.Instance.GetText("Highscore");
        LocalizationText.Instance.SetTextSize(highscore.text);
        if (score == 0)
        {
            highscore.text.text += "N/A";
        }
        else
        {
            highscore.text.text += score;
        }

        int plays = ObscuredPrefs.GetInt("totalPlays_" + saveCode, 0);
        leastMoves.text.text = LocalizationText.Instance.GetText("TotalPlays") + plays;
        LocalizationText.Instance.SetTextSize(leastMoves.text);
        int wins = ObscuredPrefs.GetInt("totalWins_" + saveCode, 0);
        totalWins.text.text = LocalizationText.Instance.GetText("TotalWins") + wins;
        LocalizationText.Instance.SetTextSize(totalWins.text);

        // bestUndos_ defaults to -99999999, so a mode with no stored value keeps the undoless line
        // hidden. The line appears only for purchased players with a stored value of 0 or more.
        // Without the purchase, undolessVisible keeps its previous value.
        int undoWins = ObscuredPrefs.GetInt("bestUndos_" + saveCode, -99999999);
        if (gameManager.purchaseManager.isPurchased())
        {
            if (undoWins < 0)
            {
                undolessVisible = false;
                undolessWins.gameObject.SetActive(false);
            }
            else
            {
                undolessVisible = true;
                undolessWins.gameObject.SetActive(true);
                undolessWins.text.text = LocalizationText.Instance.GetText("UndoLessWin") + undoWins;
                LocalizationText.Instance.SetTextSize(undolessWins.text);
            }
        }
    }

    /// <summary>
    /// Shows a hint only while the card is expanded and not purchased. Each mode's hint uses the
    /// key named one level below it: saveCode 3 shows UnlockTwoSuit while UnlockThreeSuit is 0, and
    /// -1 shows UnlockFiveSuit.
    /// </summary>
    void DisPlayHowToUnlock(bool active)
    {
        if (!gameManager.purchaseManager.isPurchased() && active)
        {
            switch (saveCode)
            {
                case 1:
                    toUnlockText.gameObject.SetActive(false);
                    break;
                case 2:
                    if (ObscuredPrefs.GetInt("UnlockTwoSuit") == 0)
                    {
                        toUnlockText.text.text = LocalizationText.Instance.GetText("UnlockOneSuit");
                        toUnlockText.gameObject.SetActive(true);
                    }
                    else
                    {
                        toUnlockText.gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    if (ObscuredPrefs.GetInt("UnlockThreeSuit") == 0)
                    {
                        toUnlockText.text.text = LocalizationText.Instance.GetText("UnlockTwoSuit");
                        toUnlockText.gameObject.SetActive(true);
                    }
                    else
                    {
                        toUnlockText.gameObject.SetActive(false);
                    }
                    break;
                case 4:
                    if (ObscuredPrefs.GetInt("UnlockFourSuit") == 0)
                    {
                        toUnlockText.text.text = LocalizationText.Instance.GetText("UnlockThreeSuit");
                        toUnlockText.gameObject.SetActive(true);
                    }
                    else
                    {
                        toUnlockText.gameObject.SetActive(false);
                    }
                    break;
                case 5:
                    if (ObscuredPrefs.GetInt("UnlockFiveSuit") == 0)
                    {
                        toUnlockText.text.text = LocalizationText.Instance.GetText("UnlockFourSuit");
                        toUnlockText.gameObject.SetActive(true);
                    }
                    else
                    {
                        toUnlockText.gameObject.SetActive(false);
                    }
                    break;
                case -1:
                    if (ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 0)
                    {
                        toUnlockText.text.text = LocalizationText.Instance.GetText("UnlockFiveSuit");
                        toUnlockText.gameObject.SetActive(true);
                    }
                    else
                    {
                        toUnlockText.gameObject.SetActive(false);
                    }
                    break;
                // Any other saveCode leaves the hint's visibility and text as they were, though
                // its text size is still reapplied below.
                default:
                    break;
            }
            LocalizationText.Instance.SetTextSize(toUnlockText.text);
        }
        else
        {
            toUnlockText.gameObject.SetActive(false);
        }
    }

    void openLeaderboard(string board)
    {
        gameManager.gamecenter.showLeaderboard(board);
    }

    void toggleVisiblity()
    {
        menuManager.expandCard(this);
    }

    /// <summary>
    /// Starts the mode directly when it is mode 1, when its unlock flag is 1, when its coin value
    /// is at least 0, or when the player has purchased. Otherwise it requests a rewarded video, and
    /// RewardSucceed starts the game when that video succeeds. StartInGame runs before the mode's
    /// start call, except for mode 1, where it runs after.
    /// </summary>
    void play()
    {
        if (saveCode == 1)
        {
            gameManager.start1Suit(0.5f, false);
            StartInGame();
        }
        else if (saveCode == 2)
        {
            if (ObscuredPrefs.GetInt("UnlockTwoSuit") == 1)
            {
                StartInGame();
                gameManager.start2Suit(0.5f, false);
            }
            else
                if (ObscuredPrefs.GetInt("twoSuitCoins") >= 0 || gameManager.purchaseManager.isPurchased())
            {
                StartInGame();
                gameManager.start2Suit(0.5f, false);
            }
            else
            {
                // The reward tag is saveCode as text, for example "2", which RewardSucceed
                // compares against each card's own saveCode.
                gameManager.adManager.ShowRewardedVideo(saveCode + "");
            }
        }
        else if (saveCode == 3)
        {
            if (ObscuredPrefs.GetInt("UnlockThreeSuit") == 1)
            {
                StartInGame();
                gameManager.start3Suit(0.5f, false);
            }
            else if (ObscuredPrefs.GetInt("threeSuitCoins") >= 0 || gameManager.purchaseManager.isPurchased())
            {
                StartInGame();
                gameManager.start3Suit(0.5f, false);
            }
            else
            {
                gameManager.adManager.ShowRewardedVideo(saveCode + "");
            }
        }
        else if (saveCode == 4)
        {
            if (ObscuredPrefs.GetInt("UnlockFourSuit") == 1)
            {
                StartInGame();
                gameManager.start4Suit(0.5f, false);
            }
            else if (ObscuredPrefs.GetInt("fourSuitCoins") >= 0 || gameManager.purchaseManager.isPurchased())
            {
                StartInGame();
                gameManager.start4Suit(0.5f, false);
            }
            else
            {
                gameManager.adManager.ShowRewardedVideo(saveCode + "");
            }
        }
        else if (saveCode == 5)
        {
            if (ObscuredPrefs.GetInt("UnlockFiveSuit") == 1)
            {
                StartInGame();
                gameManager.start5Suit(0.5f, false);
            }
            else if (ObscuredPrefs.GetInt("fiveSuitCoins") >= 0 || gameManager.purchaseManager.isPurchased())
            {
                StartInGame();
                gameManager.start5Suit(0.5f, false);
            }
            else
            {
                gameManager.adManager.ShowRewardedVideo(saveCode + "");
            }
        }
        else if (saveCode == -1)
        {
            if (ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 1)
            {
                StartInGame();
                gameManager.start1SuitExtended(0.5f, false);
            }
            else if (ObscuredPrefs.GetInt("exSingleSuitCoins") >= 0 || gameManager.purchaseManager.isPurchased())
            {
                StartInGame();
                gameManager.start1SuitExtended(0.5f, false);
            }
            else
            {
                gameManager.adManager.ShowRewardedVideo(saveCode + "");
            }
        }
    }

    //激励视频回调
    public void RewardSucceed(string rewardType)
    {
        // Every subscribed card runs this. All of them clear showingAd and reset the game
        // manager's timer, but only the card whose saveCode as text equals rewardType starts its
        // mode.
        gameManager.adManager.showingAd = false;

        UpDownManager.Instance.timer = 0.0f;
        if (saveCode == 2 && rewardType == "2")
        {
            StartInGame();
            // Once the coin value is 3, play and setButtonsActive treat the mode as open for as
            // long as the value stays at 0 or above.
            ObscuredPrefs.SetInt("twoSuitCoins", 3);
            gameManager.start2Suit(0.5f, false);
        } else if (saveCode == 3 && rewardType == "3")
        {
            StartInGame();
            ObscuredPrefs.SetInt("threeSuitCoins", 3);
            gameManager.start3Suit(0.5f, false);
        } else if (saveCode == 4 && rewardType == "4")
        {
            StartInGame();
            ObscuredPrefs.SetInt("fourSuitCoins", 3);
            gameManager.start4Suit(0.5f, false);
        }else if (saveCode == 5 && rewardType == "5")
        {
            StartInGame();
            ObscuredPrefs.SetInt("fiveSuitCoins", 3);
            gameManager.start5Suit(0.5f, false);
        }  else if (saveCode == -1 && rewardType == "-1")
        {
            StartInGame();
            ObscuredPrefs.SetInt("exSingleSuitCoins", 3);
            gameManager.start1SuitExtended(0.5f, false);
        }
    }

    //激励视频回调
    public void RewardFailed()
    {
            
    }

    /// <summary>
    /// Sets up the game manager's undo controls, then leaves the menu. Without the purchase,
    /// undo_&lt;saveCode&gt; holds the remaining undos, with 0 meaning unset. A stored 0 gives 4
    /// undos, a 1 swaps the undo button for its video button, and any other value keeps the normal
    /// button.
    /// </summary>
    public void StartInGame()
    {
        if (!gameManager.purchaseManager.isPurchased())
        {
            if (ObscuredPrefs.GetInt("undo_" + saveCode.ToString()) == 0)
            {
                gameManager.remainUndos = 4;
                gameManager.undoBtn.gameObject.SetActive(true);
                gameManager.undoPlayvideoBtn.gameObject.SetActive(false);
            }
            else
            {
                gameManager.remainUndos = ObscuredPrefs.GetInt("undo_" + saveCode.ToString());
                if (ObscuredPrefs.GetInt("undo_" + saveCode.ToString()) == 1)
                {
                    gameManager.undoBtn.gameObject.SetActive(false);
                    gameManager.undoPlayvideoBtn.gameObject.SetActive(true);
                }
                else
                {
                    gameManager.undoBtn.gameObject.SetActive(true);
                    gameManager.undoPlayvideoBtn.gameObject.SetActive(false);
                }
            }   
                // The label shows remainUndos minus one out of 3: a stored 4 shows 3/3 and a
                // stored 1 shows 0/3.
                gameManager.remainUndoText.text = (gameManager.remainUndos - 1) + "/3";
        }
        else
        {
            // Purchased players always get the undo button, and the counter label is hidden.
            gameManager.undoBtn.gameObject.SetActive(true);
            gameManager.remainUndoText.gameObject.SetActive(false);
        }

        // Each game start is logged as a TotalPlay event. An interstitial is shown only when the
        // ad manager allows ads, and then the menu is hidden at once and the game bars are brought
        // in.
        UnityClickEvent.UpLoadTDEvent("TotalPlay", "Event");
        if (gameManager.adManager.showAds)
        {
            Debug.Log("StartInGame");
            gameManager.adManager.ShowInterstitial();
        }
        menuManager.hideMenu(0f);
        gameManager.bringInBars();
    }

    /// <summary>
    /// Requests the video only when the ad manager reports one available; otherwise the tap does
    /// nothing.
    /// </summary>
    void PlayVideo()
    {
        if (gameManager.adManager.GetRewardedVideoAvailable())
        {
            gameManager.adManager.ShowRewardedVideo(saveCode + "");
        }
    }
}
