/*
 * Runs a five-column solitaire game. Start builds the fixed piles once through setupTable. Each
 * start method then picks a mode, resets the table, and either schedules loadGameOnDelay to
 * rebuild a saved table or deals a seeded shuffle through the dealGameIn coroutines. Taps go
 * through clickedCard and drags through updateCardParent, both gated by isLegalMove; moves pile up
 * in undoHistory and undoMove pops them. checkForGameComplete sums the foundation tops, and
 * doGameComplete writes per-saveCode records to ObscuredPrefs. Locked modes spend a per-mode play
 * counter on each fresh deal, and a rewarded video refills it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PridaLia;
using System.IO;
using Library.Scripts.Utils;
using CodeStage.AntiCheat.ObscuredTypes;
using AUDIO;
using TMPro;

/// <summary>
/// Holds the state of one game at a time: the pile lists are filled once by setupTable and reused
/// for every deal, and every start method throws away the previous table through resetTable unless
/// it is a redeal.
/// </summary>
public class UpDownManager: Singleton<UpDownManager> {
	/// <summary>
	/// When true, saveGame is skipped on app pause, app quit and in quit(); Awake sets it back to
	/// false at every launch.
	/// </summary>
	public bool overrideAutoSave = false;
    
    /// <summary>
    /// Running schedule, in seconds from the start of dealGameIn, for the next dealt card. It
    /// starts at newGameWait and grows by dealDelayTime per card, plus extra gaps between pile
    /// groups, so the deal animates in order.
    /// </summary>
    float dealDelayInternal = 0;
    
    [Header("_-------------------------------------------------------------")]
    [Space(4)]
    public List<HandManager> tableau;
    /// <summary>
    /// Five foundation piles; the fifth (index 4) is active only in five-set modes, and many loops
    /// test gameObject.activeSelf to skip it.
    /// </summary>
    public List<HandManager> foundations;
    /// <summary>
    /// Two piles that each receive one face-up card right after the column deal.
    /// </summary>
    public List<HandManager> boosters;
    /// <summary>
    /// Moves in the order they were logged; undoMove removes from the end, and saveGame writes
    /// every entry so loadGameOnDelay can rebuild the history.
    /// </summary>
    public List<Undo> undoHistory;
    public HandManager reinforcements;
    public HandManager dealPile;
    /// <summary>
    /// setupTable appends the columns, foundations, boosters, reinforcements and then the deal
    /// pile, so from an empty list they sit at indices 0-4, 5-9, 10-11, 12 and 13. Save strings
    /// store these indices, so changing that order breaks existing saves.
    /// </summary>
    public List<HandManager> allHands;

    [Header("_-------------------------------------------------------------")]
    [Space(4)]
    public CardInfo cardPrefab;
    public HandManager handPrefab;
    public AchievementHandler achievements;
    public GamecenterHandler gamecenter;
    public TweetAScreenshot screenshots;
    public iCloudHandler icloud;

    [Header("_-------------------------------------------------------------")]
    [Space(4)]
    public bool gettingHints = false;
    
    public GameObject hintOverlay;
    public tk2dSprite hintOverlaySprite;

    /// <summary>
    /// Index into allCards of the card whose sample move the hint overlay is currently showing;
    /// nextHint advances it.
    /// </summary>
    int hintCardIndex;
    /// <summary>
    /// Next column index nextHint tests for the current hint card, so repeated calls resume after
    /// the last column shown.
    /// </summary>
    int pileExamineIndex;
    /// <summary>
    /// False while a reinforcement pulse is still owed as the final hint; getHints sets it true up
    /// front when the reinforcement pile is empty.
    /// </summary>
    bool pulsedReinforcements = false;
    /// <summary>
    /// Records whether the current hint session showed anything; cancelHints uses it to trigger the
    /// quit tutorial.
    /// </summary>
    bool showedHints = false;

	[Header("_-------------------------------------------------------------")]
	[Space(4)]
    public bool gameStarted = false;
	public bool AdStated;
	/// <summary>
	/// False from dealGame until setDealCompleteIn fires after the last scheduled card, or until
	/// loadGameOnDelay finishes. getHints and saveGame do nothing while it is false.
	/// </summary>
	public bool dealCompelte = false;

    /// <summary>
    /// True from doGameComplete until the next resetTable; it stops the game clock and tells quit
    /// and restartMode which overlay to hide.
    /// </summary>
    public bool gameComplete = false;
    public TextMeshPro quitButtonFace, quitButtonText;
	public TextMeshPro remainUndoText;//the remaining undo times
    public GameObject gameCompleteObject;
	public TextMeshPro gameEndFreeplayInfo;//the free info after game over 
    public TimedTextBoxInfoShower gameCompleteText;
    public TWButton newGame;
	public TWButton newGamePlayvideo;
	public GameObject shareBestTime;
    public GameObject shareFewestMoves;
    public GameObject shareUndo;
    public GameObject shareScore;

	public GameObject noPlaysRemainObject;

    [Header("_-------------------------------------------------------------")]
    [Space(4)]
    public MainMenuManager mainMenu;
    public OptionsMenuManager optionsMenu;
    public TutorialManager tutorialManager;
    public AchievementsListManager achievementsManager;
	public AdManager adManager;
	public PurchaseManager purchaseManager;
	[Header("_-------------------------------------------------------------")]
	[Space(4)]
    public GameObject topBar;
    /// <summary>
    /// Resting local y of the top bar, captured by bringInBars the first time it runs; the -1 set
    /// in Awake marks it as not yet captured.
    /// </summary>
    float topBarInPos;

    public GameObject botBar;
    public Transform botBarUndo,UndoPlayVideo, botBarHint;

    public TWButton undoBtn,undoPlayvideoBtn;
    /// <summary>
    /// Same capture rule as topBarInPos, for the bottom bar.
    /// </summary>
    float botBarInPos;

    [Header("-------------------------------------------------------------")]
    [Space(4)]
    public float pileSpacing = 1.48f;
    public float foundationVertSpacing = 2.36f;
    public float tableauVertSpacing = -0.11f;
    public float boosterVertPos = 2.36f;
    public float reinforcementVertPos = 2.36f;
    public float dealpileVertPos = 2.36f;

    /// <summary>
    /// Seconds dealGameIn waits after building the deal pile before the first column card moves.
    /// </summary>
    public float newGameWait = 1f;

    /// <summary>
    /// Gap in seconds between successive dealt cards; it is also passed as the reveal time for
    /// face-up cards.
    /// </summary>
    public float dealDelayTime = 0.1f;
    
    /// <summary>
    /// Index of the column the last move went to, or -1. clickedCard tries this column first, so
    /// repeated taps keep feeding one pile.
    /// </summary>
    int lastTableauMovedTo = -1;
    public HandManager toHand = null;
    public CardInfo toHandCard = null;
    public int numSuits;
    /// <summary>
    /// Key suffix for all per-mode records and play counts, set by setSaveCode. It is numSuits, or
    /// -1 for single suit with five sets, multiplied by ten in seeded mode. Examples: three suits
    /// gives 3, seeded three suits 30, seeded extended single suit -10.
    /// </summary>
    public int saveCode;
    /// <summary>
    /// Deck that dealGameIn refills with setupNewDeck; cards are popped from it in deal order.
    /// </summary>
    Deck cardDeck;
    
    /// <summary>
    /// One reversible move. revealedCard means the move uncovered a face-down card on fromPile,
    /// which undo turns back down; cardWasFacedown means the moved card itself was face down and
    /// must be hidden again.
    /// </summary>
    public struct Undo {
        public CardInfo card;
        public HandManager fromPile;
        public HandManager toPile;
        public bool revealedCard;
        public bool cardWasFacedown;
    }

    public GameObject pauseMenu;
    /// <summary>
    /// Set true by resetTable and the pause menu, and cleared by logMove and loadGameOnDelay. While
    /// it is true the game clock in Update stops, and clickedCard ignores taps if the pause menu is
    /// showing.
    /// </summary>
    public ObscuredBool paused;
    public TextMeshPro pauseMenuPlayInfo;
    public TWButton pauseMenuNewGame;
	public TWButton pauseMenuPlayVideo;

    public TWButton pauseMenuRestartDeal;
    /// <summary>
    /// Count of logged moves; it feeds the clock text, the score and the fewest-moves record.
    /// </summary>
    int numMoves = 0;
    /// <summary>
    /// Seconds of actual play in the current game, advanced only while the game is started,
    /// unfinished and unpaused; it is restored from saves and kept across a redeal.
    /// </summary>
    float time = 0;
    /// <summary>
    /// Seconds since the last rewarded video, advanced whenever gameStarted is true, even while
    /// paused; above 30 it sets adManager.showingAd.
    /// </summary>
    public float timer = 0;
    /// <summary>
    /// Undos used in this game; every entry popped by undoMove counts, including the extra ones
    /// from undoing a reinforcement deal.
    /// </summary>
    int numUndos = 0;
    /// <summary>
    /// Undo allowance for players without a purchase. The label shows remainUndos - 1 out of 3, so
    /// 4 reads 3/3 and 1 reads 0/3.
    /// </summary>
    public int remainUndos = 0;
    /// <summary>
    /// Cooldown in seconds after an undo; Update counts it down, and undoMove refuses top-level
    /// undos until it reaches zero.
    /// </summary>
    float undoDelay = 0;
    /// <summary>
    /// Seed passed to UnityEngine.Random.InitState before shuffling, so the same seed and mode
    /// reproduce the same deal; it is also written as the last segment of each save.
    /// </summary>
    ObscuredInt gameSeed {get;set;}
    /// <summary>
    /// One of 1, 1ex, 2, 3, 4 or 5, or one of those with a Seeded suffix. It picks the start method
    /// in restartMode and the save key, and decides whether cards are forced to singleSuitSuit.
    /// </summary>
    public ObscuredString modeName;
    public TextMeshPro tx_time;
    public tk2dCameraAnchor bottomAnchor;
    [HideInInspector]
    public List<CardInfo> allCards;
    /// <summary>
    /// Next card ID to hand out; card IDs link undo entries to their cards in save data.
    /// </summary>
    int cardIDIndex = 0;
    public ColorPalette palettes;

    [HideInInspector]
    public bool bigNumbers = false;

    [HideInInspector]
    public bool conserveBattery = false;

    [HideInInspector]
    public int singleSuitSuit = 0;

    public TWButton menuButton;

    [HideInInspector]
    public bool doneTut_Main = false;

    bool doneTut_20 = false;
    bool doneTut_Empty = false;
    bool doneTut_Multi = false;
    bool doneTut_Quit = false;
    bool doneTut_OneSuit = false;
    public bool doneTut_Column = false;
    public int doneTut_ColumnCount = 0;
    bool doneTut_TapOrDrag = false;

    /// <summary>
    /// 0 shows only the move count, 1 shows elapsed play time plus moves, and 2 shows the device
    /// clock plus moves; Start reads it from prefs with 1 as the default.
    /// </summary>
    public int clockMode = 1;
    /// <summary>
    /// Cleared by resetTable; the 45-move and 60-move tutorials in checkForGameComplete wait while
    /// it is true.
    /// </summary>
    public bool lastMoveReinforce = false;

    /// <summary>
    /// True only while the tutorial deal is in play; it slows the reinforcement deal stagger in
    /// clickedCard.
    /// </summary>
    bool playingTutorial = false;

    /// <summary>
    /// True in seeded modes. It moves saves to a per-seed file, stops resetTable from replacing
    /// gameSeed and multiplies saveCode by ten.
    /// </summary>
    ObscuredBool seededMode;

    /// <summary>
    /// Optional text box that updateUndoDebug fills with the undo history; when it is null that
    /// output is skipped.
    /// </summary>
    public TextMeshPro undoDebugBox;

    
    protected override void Awake() {
		// base.Awake runs first. The CryptoKey is set here because Unity calls Awake before Start,
		// where the first ObscuredPrefs reads happen.
		base.Awake();
		ObscuredPrefs.CryptoKey = "YOUR_OBSCURED_PREFS_KEY";

		// -1 tells bringInBars that the resting bar positions have not been captured yet.
		topBarInPos = -1;
        botBarInPos = -1;
		overrideAutoSave = false;
    }
    
	// Use this for initialization
	void Start () {
        // setupTable runs before anything else, so the pile lists exist before the menu or
        // tutorial can start a deal.
        cardDeck = new Deck();
        setupTable();
		allCards = new List<CardInfo>();
		undoDelay = 0;

		// Tutorial-shown flags come from prefs, so each one-time tutorial stays shown across
		// sessions.
		doneTut_Main = ObscuredPrefs.GetBool("doneTut_Main", false);
        doneTut_20 = ObscuredPrefs.GetBool("doneTut_20", false);
        doneTut_Empty = ObscuredPrefs.GetBool("doneTut_Empty", false);
        doneTut_Multi = ObscuredPrefs.GetBool("doneTut_Multi", false);
        doneTut_Quit = ObscuredPrefs.GetBool("doneTut_Quit", false);
        doneTut_OneSuit = ObscuredPrefs.GetBool("doneTut_OneSuit", false);
        doneTut_Column = ObscuredPrefs.GetBool("doneTut_Column", false);
        doneTut_TapOrDrag = ObscuredPrefs.GetBool("doneTut_TapOrDrag", false);
        
        // Without a stored choice, big numbers default to on when the dynamic font size is above
        // 4.
        bigNumbers = ObscuredPrefs.GetBool("bigNumbers", DynamicText.getDynamicFontSize() > 4);
        conserveBattery = ObscuredPrefs.GetBool("conserveBattery", false);
        singleSuitSuit = ObscuredPrefs.GetInt("singleSuitSuit", 0);
        clockMode = ObscuredPrefs.GetInt("clockMode", 1);

        // The column tutorial counter restarts every session.
        doneTut_ColumnCount = 0;

        // Battery saving lowers the target frame rate from 60 to 30.
        if (conserveBattery == true) {
            Application.targetFrameRate = 30;
        } else {
            Application.targetFrameRate = 60;
        }

        // A player who has not finished the main tutorial goes straight into it; otherwise the
        // main menu opens.
        if (doneTut_Main) {
            mainMenu.showMenu();
        } else {
            startTutorial(1);            
            ObscuredPrefs.SetInt("update_latest", 6);
            ObscuredPrefs.Save();
			// For each limited mode with no saved game yet, the play counter is set to -1. For a
			// locked mode without a purchase, the start methods treat that like zero and show the
			// no-plays panel until a rewarded video sets the counter to 3.
			if (!ObscuredPrefs.HasKey("saveFile_1ex"))
			{
				ObscuredPrefs.SetInt("exSingleSuitCoins", -1);
			}
			if (!ObscuredPrefs.HasKey("saveFile_5"))
			{
				ObscuredPrefs.SetInt("fiveSuitCoins", -1);
			}
			if (!ObscuredPrefs.HasKey("saveFile_4"))
			{
				ObscuredPrefs.SetInt("fourSuitCoins", -1);
			}
			if (!ObscuredPrefs.HasKey("saveFile_3"))
			{
				ObscuredPrefs.SetInt("threeSuitCoins", -1);
			}
			if (!ObscuredPrefs.HasKey("saveFile_2"))
			{
				ObscuredPrefs.SetInt("twoSuitCoins", -1);
			}
        }

        // Landscape autorotation is allowed only when the device model contains iPad.
        if (SystemInfo.deviceModel.Contains("iPad")) {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
        } else {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
        }

		// Rewarded-video success arrives here; it is the path that refills the play counters and
		// the undo allowance.
		UnityHelper.OnAdsSucceed += RewardVideoSucceed;

    }

    /// <summary>
    /// Resets the tutorial flags in memory only. It then sets modeName to each of the six unseeded
    /// modes in turn and calls clearGame for each, leaving modeName at 5.
    /// </summary>
    void setAlwaysTutorialTest() {
        doneTut_Main = false;
        doneTut_20 = false;
        doneTut_Empty = false;
        doneTut_Multi = false;
        doneTut_Quit = false;
        doneTut_OneSuit = false;
        doneTut_Column = false;
        doneTut_TapOrDrag = false;

        modeName = "1";
        clearGame();
		modeName = "1ex";
		clearGame();
		modeName = "2";
		clearGame();
		modeName = "3";
		clearGame();
		modeName = "4";
		clearGame();
		modeName = "5";
		clearGame();
    }
    
	// Update is called once per frame
    void Update()
	{
		// Each early return also skips the timer and clock updates further down.
		if (pauseMenuPlayVideo == null)
		{
			return;
		}
		// A video button is usable only while it is shown and the ad switch is on.
		if (pauseMenuPlayVideo.gameObject.activeSelf && UnityHelper.AdVdioSwitch)
		{
			pauseMenuPlayVideo.enable();
		}
		else
		{
			pauseMenuPlayVideo.disable();
		}
		if (newGamePlayvideo == null)
		{
			return;
		}
		if (newGamePlayvideo.gameObject.activeSelf && UnityHelper.AdVdioSwitch)
		{
			newGamePlayvideo.enable();
		}
		else
		{
			newGamePlayvideo.disable();
		}
		if (undoPlayvideoBtn != null && UnityHelper.AdVdioSwitch)
		{
			undoPlayvideoBtn.enable();
		}
		else
		{
			undoPlayvideoBtn.disable();
		}

        // timer keeps counting while paused. Past 30 seconds it raises showingAd once, and
        // RewardVideoSucceed sets both back.
        if (gameStarted == true) {
            timer += Time.deltaTime;
        }

        if (timer > 30 && adManager.showingAd== false) {
            Debug.Log(timer + "          current");
			adManager.showingAd = true;
        }

        if (gameStarted == true && gameComplete == false && paused == false) {
            time += Time.deltaTime;
        }

        // Example for clockMode 1: time 125.7 and numMoves 3 give 02:05, a line break, then the
        // localized plural label followed by 3. Exactly one move uses the singular label instead.
        if (clockMode == 0) {
            tx_time.text = (numMoves == 1 ? LocalizationText.Instance.GetText("move") : LocalizationText.Instance.GetText("moves")) + numMoves;
        } else if (clockMode == 1) {
            tx_time.text = timeToString(time) + "\n" + (numMoves == 1 ? LocalizationText.Instance.GetText("move") : LocalizationText.Instance.GetText("moves")) + numMoves;
        } else if (clockMode == 2) {
            tx_time.text = System.DateTime.Now.ToString("h:mm tt")+ "\n" + (numMoves == 1 ? LocalizationText.Instance.GetText("move") : LocalizationText.Instance.GetText("moves")) + numMoves;
        }
		LocalizationText.Instance.SetTextSize(tx_time);
        if (undoDelay > 0) {
            undoDelay -= Time.deltaTime;
        }
	}

	void OnApplicationPause(bool pause) {
        // Saves when pause is true, that is when the app goes to the background; saveGame itself
        // returns early while a menu is open or the deal is unfinished.
        if (pause && !overrideAutoSave) {
			saveGame();
		}

		bool tutorialOn = false;
		foreach (TutorialStep ts in tutorialManager.tutorials) {
			if (ts.gameObject.activeInHierarchy) {
				tutorialOn = true;
			}
		}
    }

    void OnApplicationQuit() {
        if (!overrideAutoSave) {
			saveGame();
		}
    }

    /// <summary>
    /// Formats seconds as zero-padded minutes and seconds, without wrapping minutes into hours.
    /// Examples: 125.7 gives 02:05, and 3725 gives 62:05. 99999999 is the no-record default that
    /// doGameComplete uses for best time, shown as N/A.
    /// </summary>
    public string timeToString(float t) {
        if (t == 99999999) {
            return "N/A";
        }
		string timeString;
        int minutes = Mathf.FloorToInt(t / 60); 
        int seconds = Mathf.FloorToInt(t - minutes * 60);
		if (minutes < 10) {
			timeString = "0";
		} else {
			timeString = "";
		}
		timeString += minutes + ":";
		if (seconds < 10) {
			timeString += "0";
		} else {
			timeString += "";
		}
		timeString += seconds;
		return timeString;
    }

    /// <summary>
    /// Leaves the current game. It hides whichever overlay is up, saves unless that is overridden,
    /// clears the table, bars and bases, then reopens the normal or seeded menu after the overlay's
    /// hide time.
    /// </summary>
    void quit() {
		NoodleBackHandler.instance.backEnabled = false;
		noPlaysRemainObject.SetActive(false);
        float delay = 0;

        if (paused == true) {
            hidePauseMenu();
            NoodleBackHandler.instance.backEnabled = false;
            // 0.2 and 0.6 match the hide tween durations of the pause menu and the game-complete
            // panel, so the menu appears only after the overlay has left.
            delay = 0.2f;
        } else if (gameComplete) {
            hideGameCompleteScreen();
            delay = 0.6f;

            // After a finished game, a play counter at exactly zero becomes -1. For locked modes
            // both values block a new deal in the start methods, but SetPauseMenuBtn and
            // SetNewGameBtn show the no-plays text only for zero.
            if (saveCode == 2 && ObscuredPrefs.GetInt("twoSuitCoins") == 0) {
                ObscuredPrefs.SetInt("twoSuitCoins", -1);
                ObscuredPrefs.Save();
            } else if (saveCode == 3 && ObscuredPrefs.GetInt("threeSuitCoins") == 0) {
                ObscuredPrefs.SetInt("threeSuitCoins", -1);
                ObscuredPrefs.Save();
            } else if (saveCode == 4 && ObscuredPrefs.GetInt("fourSuitCoins") == 0) {
                ObscuredPrefs.SetInt("fourSuitCoins", -1);
                ObscuredPrefs.Save();
            } else if (saveCode == 5 && ObscuredPrefs.GetInt("fiveSuitCoins") == 0) {
                ObscuredPrefs.SetInt("fiveSuitCoins", -1);
                ObscuredPrefs.Save();
            } else if (saveCode == -1 && ObscuredPrefs.GetInt("exSingleSuitCoins") == 0) {
                ObscuredPrefs.SetInt("exSingleSuitCoins", -1);
                ObscuredPrefs.Save();
            }
        }

		// Stores the undo allowance under the current saveCode.
		ObscuredPrefs.SetInt("undo_" + saveCode, remainUndos);


        if (!overrideAutoSave) {
            saveGame();
        }

        resetTable();
        bringOutBars();

        foreach (HandManager hm in foundations) {
            hm.hideBase();
        }
        foreach (HandManager hm in tableau) {
            hm.hideBase();
        }

        if (seededMode) {
            mainMenu.showSeededMenu(delay);
        } else {
            mainMenu.showMenu(delay);
        }
        

        // The flag is written to prefs the first time; the in-memory doneTut_Quit field is not
        // changed here.
        if (!doneTut_Quit) {
            ObscuredPrefs.SetBool("doneTut_Quit", true);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Opens the pause overlay. The back button is repointed at hidePauseMenu and disabled until
    /// the 0.2 s slide-in finishes, and setting paused stops the clock.
    /// </summary>
    void showPauseMenu() {
        Debug.LogError("showPauseMenu");
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.PushToBackStack(hidePauseMenu);
        NoodleBackHandler.instance.backEnabled = false;
        pauseMenuNewGame.enable();
        pauseMenuRestartDeal.enable();
        
            
              // Purchased players see no play-count text; everyone else gets the per-mode buttons
              // from SetPauseMenuBtn.
              if (purchaseManager.isPurchased() == true) {
               		 pauseMenuPlayInfo.text = "";
			     } else {
               		 SetPauseMenuBtn();
			     }
      
        pauseMenu.SetActive(true);

        // The overlay starts off-screen at y -10.25 before sliding in, so each open animates from
        // the same place.
        pauseMenu.transform.position = pauseMenu.transform.position.MoveYTo(-10.25f);

        LeanTween.cancel(pauseMenu);
        LeanTween.moveY(pauseMenu, 0.87f + iPhoneXAdjust.pauseMenuOverlay, 0.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(() => {
            NoodleBackHandler.instance.backEnabled = true;
        });

        paused = true;

        menuButton.disable();
    }

	/// <summary>
	/// For each limited mode, the counter sets the label: 0 shows NoRemaining, 1 or more shows
	/// playRemaining plus the count, and negatives leave it unchanged. An unlocked mode then clears
	/// the label and shows New Game. Otherwise a counter of zero or below swaps New Game for the
	/// play-video button, and disables Restart Deal if no cards are on the table. Mode 1 and all
	/// seeded modes take the final else and always show New Game.
	/// </summary>
	void SetPauseMenuBtn()
	{
		if (modeName == "2")
		{
			int pauseRemain = ObscuredPrefs.GetInt("twoSuitCoins");
			if (pauseRemain == 0)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("playRemaining") + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockTwoSuit") == 1)
			{
				pauseMenuPlayInfo.text = "";
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
			else if (pauseRemain <= 0)
			{
				pauseMenuNewGame.gameObject.SetActive(false);
				pauseMenuPlayVideo.gameObject.SetActive(true);
				if (allCards.Count == 0) 
				{
				pauseMenuRestartDeal.disable();
				}
			}
			else
			{
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}

		}
		else if (modeName == "3")
		{
			int pauseRemain = ObscuredPrefs.GetInt("threeSuitCoins");
			if (pauseRemain == 0)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				pauseMenuPlayInfo.text = LocalizationText.Instance.GetText("playRemaining")  + pauseRemain;
			}
			if (ObscuredPrefs.GetInt("UnlockThreeSuit") == 1)
			{
				pauseMenuPlayInfo.text = "";
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
			else if (pauseRemain <= 0)
			{
				pauseMenuNewGame.gameObject.SetActive(false);
				pauseMenuPlayVideo.gameObject.SetActive(true);
				if (allCards.Count == 0) 
				{
				pauseMenuRestartDeal.disable();
				}
			}
			else
			{
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
		}
		else if (modeName == "4")
		{
			int pauseRemain = ObscuredPrefs.GetInt("fourSuitCoins");
			if (pauseRemain == 0)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("playRemaining")  + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockFourSuit") == 1)
			{
				pauseMenuPlayInfo.text = "";
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
			else if (pauseRemain <= 0)
			{
				pauseMenuNewGame.gameObject.SetActive(false);
				pauseMenuPlayVideo.gameObject.SetActive(true);
				if (allCards.Count == 0) 
				{
				pauseMenuRestartDeal.disable();
				}
			}
			else
			{
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}

		}
		else if (modeName == "5")
		{
			int pauseRemain = ObscuredPrefs.GetInt("fiveSuitCoins");
			if (pauseRemain == 0)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("NoRemaining");
				
			}
			else if (pauseRemain >= 1)
			{
				pauseMenuPlayInfo.text = LocalizationText.Instance.GetText("playRemaining")  + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockFiveSuit") == 1)
			{
				pauseMenuPlayInfo.text = "";
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
			else if (pauseRemain <= 0)
			{
				pauseMenuNewGame.gameObject.SetActive(false);
				pauseMenuPlayVideo.gameObject.SetActive(true);

				if (allCards.Count == 0) 
				{
				pauseMenuRestartDeal.disable();
				}
			}
			else
			{
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}

		}
		else if (modeName == "1ex")
		{
			// Only this mode passes an explicit default of 0 to GetInt.
			int pauseRemain = ObscuredPrefs.GetInt("exSingleSuitCoins", 0);
			if (pauseRemain == 0)
			{
				pauseMenuPlayInfo.text =LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				pauseMenuPlayInfo.text = LocalizationText.Instance.GetText("playRemaining")  + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 1)
			{
				pauseMenuPlayInfo.text = "";
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}
			else if (pauseRemain <= 0)
			{
				pauseMenuNewGame.gameObject.SetActive(false);
				pauseMenuPlayVideo.gameObject.SetActive(true);

				if (allCards.Count == 0) 
				{
				pauseMenuRestartDeal.disable();
				}
			}
			else
			{
				pauseMenuPlayVideo.gameObject.SetActive(false);
				pauseMenuNewGame.gameObject.SetActive(true);
			}

		}
		else
		{
			pauseMenuPlayVideo.gameObject.SetActive(false);
			pauseMenuNewGame.gameObject.SetActive(true);
			pauseMenuPlayInfo.text = "";
		}
		LocalizationText.Instance.SetTextSize(pauseMenuPlayInfo);
	}
	
    /// <summary>
    /// Closing through this path shows an interstitial ad first; ClosePauseMenu is the path without
    /// it.
    /// </summary>
    void hidePauseMenu() {
		Debug.LogError("hidePauseMenu");
		adManager.ShowInterstitial();
		ClosePauseMenu();
  
    }

    /// <summary>
    /// Repoints the back button at showPauseMenu and slides the overlay down over 0.2 s. On
    /// completion it hides the overlay and re-enables the menu button and back.
    /// </summary>
    public void ClosePauseMenu() {
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.PushToBackStack(showPauseMenu);
		Debug.LogError("showPauseMenu1");
        NoodleBackHandler.instance.backEnabled = false;

        LeanTween.cancel(pauseMenu);
		LeanTween.moveY(pauseMenu,-10.25f, 0.2f).setEase(LeanTweenType.easeInCubic).setOnComplete(() => {
            pauseMenu.SetActive(false);
            // With no moves yet, paused stays true, so the clock does not start until logMove
            // runs.
            if (numMoves > 0) {
                paused = false;
            }
            menuButton.enable();

            NoodleBackHandler.instance.backEnabled = true;
        });
    }

    /// <summary>
    /// Slides the results panel away over 0.6 s, the same delay that quit and restartMode wait
    /// before showing the next screen.
    /// </summary>
    void hideGameCompleteScreen() {
        Debug.LogError("hideGameCompleteScreen");
		adManager.ShowInterstitial();
        NoodleBackHandler.instance.backEnabled = false;
        LeanTween.cancel(gameCompleteObject);
        LeanTween.moveY(gameCompleteObject, -10.25f, 0.6f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {
            gameCompleteObject.SetActive(false);
        });
    }

    /// <summary>
    /// The reward tag is numSuits_ plus saveCode, for example numSuits_3 for three suits, which
    /// RewardVideoSucceed matches to refill that mode.
    /// </summary>
    void RestartPlayvideoButton()
	{
		if (adManager.GetRewardedVideoAvailable())
		{
			adManager.ShowRewardedVideo("numSuits_" + saveCode);
        }
    }
	
	/// <summary>
	/// The undo tag refills the allowance to 4, shown as 3/3. Any other tag resets the ad timer
	/// and, if it matches the current saveCode, sets that mode's counter to 3 and starts the mode
	/// again. Seeded saveCodes such as 20 never match a tag, so nothing restarts for them.
	/// </summary>
	public void RewardVideoSucceed(string rewardType)
	{
		if (rewardType == "undo") 
		{
			remainUndos = 4;
			Debug.Log("RewardVideoSucceed remainUndos" + remainUndos);
			remainUndoText.text = (remainUndos - 1) + "/3";
			undoBtn.gameObject.SetActive(true);
			undoPlayvideoBtn.gameObject.SetActive(false);
		}
		else
		{
			UnityClickEvent.UpLoadTDEvent("TotalPlay","Event");
			adManager.showingAd = false;
			timer = 0;
			if (saveCode == 2 && rewardType == "numSuits_2")
			{
				ObscuredPrefs.SetInt("twoSuitCoins", 3);
				restartModeButton();
				Debug.Log("numsuits===2");
			}
			else if (saveCode == 3 && rewardType == "numSuits_3")
			{
				ObscuredPrefs.SetInt("threeSuitCoins", 3);
				restartModeButton();
				Debug.Log("numsuits===3");
			}
			else if (saveCode == 4 && rewardType == "numSuits_4")
			{
				ObscuredPrefs.SetInt("fourSuitCoins", 3);
				restartModeButton();
				Debug.Log("numsuits===4");
			}
			else if (saveCode == 5 && rewardType == "numSuits_5")
			{
				ObscuredPrefs.SetInt("fiveSuitCoins", 3);
				restartModeButton();
				Debug.Log("numsuits===5");
			}
			else if (saveCode == -1 && rewardType == "numSuits_-1")
			{
				ObscuredPrefs.SetInt("exSingleSuitCoins", 3);
				restartModeButton();
				Debug.Log("numsuits==-1");
			}
		}
	}

	void restartModeButton()
	{
		UnityClickEvent.UpLoadTDEvent("New Game", "Event");
		restartMode();
	}

	/// <summary>
	/// Restarts the current mode. It hides the open overlay and waits for its hide time, calls
	/// clearGame before the start method runs its loadGame check, then dispatches on modeName. With
	/// redeal true, resetTable keeps the seed, time, moves and undos, and the start method skips
	/// its own reset and play-counter charge.
	/// </summary>
	void restartMode(bool redeal = false)
	{
		float delay = 0;
		if (paused == true) 
		{
			Debug.LogError("Paused   " + redeal);
			hidePauseMenu();
			NoodleBackHandler.instance.backEnabled = false;
			delay = 0.2f;
		}
		else if (gameComplete) 
		{
			Debug.LogError("gameComplete   " + redeal);
			hideGameCompleteScreen();
			delay = 0.6f;
		}
		clearGame();
		resetTable(redeal);
		if (modeName == "1")
		{
			start1Suit(delay,redeal);
		}
		else if (modeName == "1ex")
		{
			start1SuitExtended(delay,redeal);
		}
		else if (modeName == "2")
		{
			start2Suit(delay,redeal);
		}
		else if (modeName == "3")
		{
			start3Suit(delay,redeal);
		}
		else if (modeName == "4")
		{
			start4Suit(delay,redeal);
		}
		else if (modeName == "5")
		{
			start5Suit(delay,redeal);
		}
		else if (modeName == "1Seeded")
		{
			start1SuitSeeded(gameSeed,delay,redeal);
		}
		else if (modeName == "1exSeeded")
		{
			start1SuitExtendedSeeded(gameSeed,delay,redeal);
		}
		else if (modeName == "2Seeded")
		{
			start2SuitSeeded(gameSeed,delay,redeal);
		}
		else if (modeName == "3Seeded")
		{
			start3SuitSeeded(gameSeed,delay,redeal);
		}
		else if (modeName == "4Seeded")
		{
			start4SuitSeeded(gameSeed,delay,redeal);
		}
		else if (modeName == "5Seeded")
		{
			start5SuitSeeded(gameSeed,delay,redeal);
		}
	}

	/// <summary>
	/// A redeal keeps the seed, so the same cards come back, and keeps time, moves and undos;
	/// dealGameIn does not count it as a new play.
	/// </summary>
	void restartDeal()
	{
		UnityClickEvent.UpLoadTDEvent("Restart", "Event");
		restartMode(true);
	}
    /// <summary>
    /// Returns every card to its pool and clears the undo history, leaving paused true until the
    /// first move. A fresh (non-redeal) reset also zeroes time, moves and undos and draws a new
    /// seed, except in seeded mode, where the caller's gameSeed is kept.
    /// </summary>
    void resetTable(bool redeal = false) {
        playingTutorial = false;
        lastMoveReinforce = false;
        menuButton.enable();
        
        foreach (CardInfo card in allCards) {
            card.parentHand.removeCard(card);
            card.Recycle();
        }
        
        allCards.Clear();
        undoHistory.Clear();
        paused = true;
        cardIDIndex = 0;

        if (!redeal) {
            if (!seededMode) {
                gameSeed = MileraExtensions.getRandomSeed();
            }
            time = 0;
            numMoves = 0;
            numUndos = 0;
        }
        lastTableauMovedTo = -1;
        
        gameStarted = true;
        gameComplete = false;
        gettingHints = false;
    }

    /// <summary>
    /// Prepares single-suit, four-set settings and opens tutorial step 9; the cards are dealt later
    /// by dealTutorial.
    /// </summary>
    public void startTutorial(float delay = 0) {
        numSuits = 1;
        foundations[4].gameObject.SetActive(false);
        gameSeed = MileraExtensions.getRandomSeed();
        reinforcements.cardSpacing = -0.87f;
        modeName = "1";
        setSaveCode(4);
        tutorialManager.showTutorial(9, "");
    }
    
    /// <summary>
    /// Deals the tutorial layout. dealGame is called with redeal true, so dealGameIn skips its play
    /// count; the count is raised here instead, exactly once.
    /// </summary>
    public void dealTutorial() {
        bringInBars();
        resetTable();
        playingTutorial = true;
        Debug.LogError("dealGame dealTutorial");
        dealGame(4, 0, true, true);
        showBases(4);

        int totalPlays = ObscuredPrefs.GetInt("totalPlays_" + saveCode, 0);
        Debug.Log("totalPlays1                " + totalPlays);
        totalPlays += 1;
        Debug.Log("totalPlays2                " + totalPlays);
        ObscuredPrefs.SetInt("totalPlays_" + saveCode, totalPlays);
        ObscuredPrefs.Save();
    }


	/// <summary>
	/// Button entry point that starts the mode with no delay as a fresh deal.
	/// </summary>
	void button1Suit()
	{
		start1Suit();
	}

    /// <summary>
    /// Single suit has no play limit. On a redeal resetTable is skipped, because restartMode has
    /// already reset the table. A true result from loadGame means a saved table will be rebuilt, so
    /// no deal is started.
    /// </summary>
    public void start1Suit(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("OneSuit", "Event");
        seededMode = false;
        numSuits = 1;
        foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
        if (!redeal) {
            resetTable();
        }
        reinforcements.cardSpacing = -0.87f;
        modeName = "1";
        setSaveCode(4);
        if(!loadGame(delay))
        {
			
            dealGame(4, delay,false,redeal);
        }
        showBases(4);
    }

	void button2Suit()
	{
		start2Suit();
	}

	/// <summary>
	/// Play limit for locked modes: without a purchase or unlock, each fresh deal reads the counter
	/// (default 0), blocks the deal if it is 0 or below, and stores it one lower either way.
	/// Example: a counter of 1 deals and leaves 0; the next attempt shows noPlaysRemainObject and
	/// stores -1. Redeals and reloaded games are never charged.
	/// </summary>
	public void start2Suit(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("TwoSuit", "Event");
		seededMode = false;
		numSuits = 2;
		foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
        if (!redeal) {
           resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
       
		modeName = "2";
		setSaveCode(4);
		Debug.LogError("dealGame start2Suit");
		
		if(!loadGame(delay))
		{
			bool showgame = true;
			if (!redeal)
			{
				if (purchaseManager.isPurchased() == false && ObscuredPrefs.GetInt("UnlockTwoSuit") != 1)
				{
					int numplays = ObscuredPrefs.GetInt("twoSuitCoins", 0);
					Debug.Log("ntwoPlays" + numplays);
					if (numplays <= 0)
					{
						showgame = false;
					}
					numplays--;
					ObscuredPrefs.SetInt("twoSuitCoins", numplays);
					ObscuredPrefs.Save();
				}
			}
			Debug.LogError("dealGame start2Suit");
			if (showgame)
			{
				dealGame(4, delay,false,redeal);
			}
			else
			{
				noPlaysRemainObject.SetActive(true);
			}
		}
		showBases(4);
	}


    
	void button3Suit()
	{
		start3Suit();
	}

	/// <summary>
	/// Same play-limit rule as start2Suit, using the threeSuitCoins counter and the UnlockThreeSuit
	/// flag.
	/// </summary>
	public void start3Suit(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("ThreeSuit", "Event");
		seededMode = false;
		numSuits = 3;
		foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
        if (!redeal) {
           resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
        
		modeName = "3";
		setSaveCode(4);
		Debug.LogError("dealGame start3Suit");
		
		if(!loadGame(delay))
		{
			bool showgame = true;
			if (!redeal)
			{
				if (purchaseManager.isPurchased() == false  && ObscuredPrefs.GetInt("UnlockThreeSuit") != 1)
				{
					int numplays = ObscuredPrefs.GetInt("threeSuitCoins", 0);
					if (numplays <= 0)
					{
						showgame = false;
					}
					numplays--;
					ObscuredPrefs.SetInt("threeSuitCoins", numplays);
					ObscuredPrefs.Save();
				}
			}
			Debug.LogError("dealGame start3Suit");
			if (showgame)
			{
				dealGame(4, delay,false,redeal);
			}
			else
			{
				noPlaysRemainObject.SetActive(true);
			}
		}
		showBases(4);
	}


	void button4Suit()
	{
		start4Suit();
	}

	/// <summary>
	/// Same play-limit rule as start2Suit, using the fourSuitCoins counter and the UnlockFourSuit
	/// flag.
	/// </summary>
	public void start4Suit(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("FourSuit", "Event");
		seededMode = false;
		numSuits = 4;
		foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
		modeName = "4";
		setSaveCode(4);
		Debug.LogError("dealGame start4Suit");
		
		if(!loadGame(delay))
		{
			bool showgame = true;
            if (!redeal) {
                if (purchaseManager.isPurchased() == false && ObscuredPrefs.GetInt("UnlockFourSuit") != 1) {
                    int numplays = ObscuredPrefs.GetInt("fourSuitCoins", 0);
                    if (numplays <= 0) {
                        showgame = false;
                    }
                    numplays--;
                    ObscuredPrefs.SetInt("fourSuitCoins", numplays);
                    ObscuredPrefs.Save();
                }
            }
            Debug.LogError("dealGame start4Suit");
            if (showgame) {
                dealGame(4, delay,false,redeal);
            } else {
                noPlaysRemainObject.SetActive(true);
            }
        }
        showBases(4);
    }

	void button5Suit()
	{
		start5Suit();
	}

	/// <summary>
	/// Five sets of cards use the fifth foundation and slightly tighter reinforcement spacing; the
	/// play-limit rule matches start2Suit, using fiveSuitCoins.
	/// </summary>
	public void start5Suit(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("FiveSuit", "Event");
		seededMode = false;
		numSuits = 5;
		foundations[4].gameObject.SetActive(true);
		noPlaysRemainObject.SetActive(false);
        if (!redeal) {
			resetTable();
		}
	    reinforcements.cardSpacing = -0.91f;
        modeName = "5";
        setSaveCode(5);
        if(!loadGame(delay))
        {
			bool showgame = true;
            if (!redeal) {
                if (purchaseManager.isPurchased() == false && ObscuredPrefs.GetInt("UnlockFiveSuit") != 1) {
                    int numplays = ObscuredPrefs.GetInt("fiveSuitCoins", 0);
                    if (numplays <= 0) {
                        showgame = false;
                    }
                    numplays--;
                    ObscuredPrefs.SetInt("fiveSuitCoins", numplays);
                    ObscuredPrefs.Save();
                }
            }
            Debug.LogError("dealGame start5Suit");
            if (showgame) {
                dealGame(5, delay,false,redeal);
            } else {
                noPlaysRemainObject.SetActive(true);
            }
        }
		showBases(5);
    }
    
	void button1SuitExtended()
	{
		start1SuitExtended();
	}

    /// <summary>
    /// One suit dealt from five sets, so setSaveCode gives -1; the limit counter is
    /// exSingleSuitCoins, and the unlock flag is UnlockExeSingleSuit.
    /// </summary>
    public void start1SuitExtended(float delay = 0, bool redeal = false) {
		UnityClickEvent.UpLoadTDEvent("Ex singleSuit", "Event");
        seededMode = false;
        numSuits = 1;
        foundations[4].gameObject.SetActive(true);
		noPlaysRemainObject.SetActive(false);
        
        if (!redeal) {
            resetTable();
        }
        reinforcements.cardSpacing = -0.91f;
        modeName = "1ex";
        setSaveCode(5);
        if(!loadGame(delay))
        {
			bool showgame = true;
            if (!redeal) {
                if (purchaseManager.isPurchased() == false && ObscuredPrefs.GetInt("UnlockExeSingleSuit") != 1) {
					UnityEngine.Debug.Log("reduce!");
                    int numplays = ObscuredPrefs.GetInt("exSingleSuitCoins", 0);
                    if (numplays <= 0) {
                        showgame = false;
                    }
                    numplays--;
                    ObscuredPrefs.SetInt("exSingleSuitCoins", numplays);
                    ObscuredPrefs.Save();
                }
            }
            Debug.LogError("dealGame start1SuitExtended");
            if (showgame) {
                dealGame(5, delay,false,redeal);
            } else {
                noPlaysRemainObject.SetActive(true);
            }
        }
	
		showBases(5);
    }
    
    /// <summary>
    /// Seeded modes have no play limit. seededMode is set before resetTable, so the seed assigned
    /// above survives the reset, and the save lives in a per-seed file.
    /// </summary>
    public void start1SuitSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 1;
        foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
       
        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
        modeName = "1Seeded";
        setSaveCode(4);
        Debug.LogError("dealGame start1SuitSeeded");
        if(!loadGame(delay))
        {
            dealGame(4, delay,false,redeal);
        }
        showBases(4);
    }
    
    /// <summary>
    /// Seeded two suit, saveCode 20.
    /// </summary>
    public void start2SuitSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 2;
        foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
       
        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
        modeName = "2Seeded";
        setSaveCode(4);
        Debug.LogError("dealGame start2SuitSeeded");
        if(!loadGame(delay))
        {
            dealGame(4, delay,false,redeal);
        }
        showBases(4);
    }
    
    /// <summary>
    /// Seeded three suit, saveCode 30.
    /// </summary>
    public void start3SuitSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 3;
        foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);

        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
        modeName = "3Seeded";
        setSaveCode(4);
        Debug.LogError("dealGame start3SuitSeeded");
        if(!loadGame(delay))
        {
            dealGame(4, delay,false,redeal);
        }
        showBases(4);
    }
    
    /// <summary>
    /// Seeded four suit, saveCode 40.
    /// </summary>
    public void start4SuitSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 4;
        foundations[4].gameObject.SetActive(false);
		noPlaysRemainObject.SetActive(false);
		if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.87f;
        modeName = "4Seeded";
        setSaveCode(4);
        Debug.LogError("dealGame start4SuitSeeded");
        if(!loadGame(delay))
        {
            dealGame(4, delay,false,redeal);
        }
        showBases(4);
    }

    /// <summary>
    /// Seeded five suit with five sets and the fifth foundation, saveCode 50.
    /// </summary>
    public void start5SuitSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 5;
        foundations[4].gameObject.SetActive(true);
		noPlaysRemainObject.SetActive(false);
        
        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.91f;
        modeName = "5Seeded";
        setSaveCode(5);
        Debug.LogError("dealGame start5SuitSeeded");
        if(!loadGame(delay))
        {
            dealGame(5, delay,false,redeal);
        }
        showBases(5);
    }
    
    /// <summary>
    /// Seeded single suit from five sets: -1 times ten gives saveCode -10.
    /// </summary>
    public void start1SuitExtendedSeeded(int seed, float delay = 0, bool redeal = false) {
        gameSeed = seed;

        seededMode = true;
        numSuits = 1;
        foundations[4].gameObject.SetActive(true);
		noPlaysRemainObject.SetActive(false);

        if (!redeal) {
			resetTable();
		}
        reinforcements.cardSpacing = -0.91f;
        modeName = "1exSeeded";
        setSaveCode(5);
        Debug.LogError("dealGame start1SuitExtendedSeeded");
        if(!loadGame(delay))
        {
            dealGame(5, delay,false,redeal);
        }
        showBases(5);
    }

    /// <summary>
    /// Builds every pile once per session. Columns and foundations share x positions, so each
    /// foundation sits above its column. Example with pileSpacing 1.48: columns and foundations run
    /// from x 0 to 5.92, boosters sit at 0 and 1.48, the deal pile at 3.0 and the reinforcements at
    /// 5.42.
    /// </summary>
    void setupTable() {

        undoHistory = new List<Undo>();

        for (int i = 0; i < 5; i++) {
            HandManager pile = handPrefab.Spawn(transform, new Vector3((i) * pileSpacing, tableauVertSpacing + iPhoneXAdjust.tableauSpacing, 0));
            pile.name = "tableau " + (i+1);
            pile.gameManager = this;
            BoxCollider b = pile.GetComponent<BoxCollider>();
            // A tall collider (28 units in y) lets a column catch drops anywhere along its length.
            b.size = b.size.MoveYTo(28).MoveZTo(0.1f);
            tableau.Add(pile);
            allHands.Add(pile);

            tableau[i].cardSpacingHidden = -1.2f;
            pile.hideBase();
        }
        for (int i = 0; i < 5; i++) {
            HandManager pile = handPrefab.Spawn(transform, new Vector3((i) * pileSpacing, foundationVertSpacing + iPhoneXAdjust.foundationSpacing, 0));
            pile.name = "foundation " + (i+1);
            pile.cardSpacing = -0.992f;
            pile.gameManager = this;
            foundations.Add(pile);
            allHands.Add(pile);
            pile.hideBase();
        }
        for (int i = 0; i < 2; i++) {
            HandManager pile = handPrefab.Spawn(transform, new Vector3((i) * pileSpacing, boosterVertPos + iPhoneXAdjust.boosterSpacing, 0));
            pile.name = "booster " + (i+1);
            pile.cardSpacing = -1.00f;
            pile.hideBase();
            pile.gameManager = this;
            boosters.Add(pile);
            allHands.Add(pile);
        }
        reinforcements = handPrefab.Spawn(transform, new Vector3(3 * pileSpacing + 0.98f, reinforcementVertPos + iPhoneXAdjust.reinforcementSpacing,0));
        reinforcements.cardSpacing = -0.87f;
        reinforcements.stack = false;
        // Reinforcement cards are grouped in fives, matching the five cards a reinforcement tap
        // deals out.
        reinforcements.spaceEveryXCards = 5;
        reinforcements.cardZOffset = -0.27f;
        reinforcements.name = "reinforcements";
        reinforcements.hideBase();
        reinforcements.maxCards = 100;
        reinforcements.GetComponent<HandManager>().gameManager = this;
        allHands.Add(reinforcements);
        dealPile = handPrefab.Spawn(transform, new Vector3(2 * pileSpacing + 0.04f, dealpileVertPos + iPhoneXAdjust.dealPileSpacing,0));
        dealPile.cardSpacing = -0.99f;
        dealPile.cardSpacingHidden = -0.99f;
        dealPile.name = "deal pile";
        dealPile.maxCards = 100;
        dealPile.hideBase();
        dealPile.GetComponent<HandManager>().gameManager = this;
        allHands.Add(dealPile);
    }

    /// <summary>
    /// Examples: numSuits 2 with 4 sets gives 2; numSuits 1 with 5 sets gives -1; seeded numSuits 4
    /// gives 40. numSuits and seededMode must already be set when this runs.
    /// </summary>
    void setSaveCode(int nSetsInDeck) {
        saveCode = numSuits;
        if (numSuits == 1 && nSetsInDeck == 5) {
            saveCode = -1;
        }
        if (seededMode) {
            saveCode *= 10;
        }
    }

    /// <summary>
    /// Points the back button at the pause menu, and slides both bars in only if they are hidden,
    /// so repeated calls during play change nothing on screen.
    /// </summary>
    public void bringInBars() {
        NoodleBackHandler.instance.PushToBackStack(showPauseMenu);
		Debug.LogError("showPauseMenu2");
		NoodleBackHandler.instance.backEnabled = false;

        if (!topBar.activeSelf) {
            // The resting positions are read only the first time. The bars start one unit beyond
            // them and ease in to the device-adjusted spot.
            if ((int)topBarInPos == -1) topBarInPos = topBar.transform.localPosition.y;
            if ((int)botBarInPos == -1) botBarInPos = botBar.transform.localPosition.y;

            topBar.SetActive(true);
            botBar.SetActive(true);

            topBar.transform.localPosition = topBar.transform.localPosition.MoveYTo(topBarInPos + 1);
            botBar.transform.localPosition = botBar.transform.localPosition.MoveYTo(botBarInPos - 1);
            
            botBarUndo.localPosition = botBarUndo.localPosition.MoveYTo(iPhoneXAdjust.botBarButtons);
            botBarHint.localPosition = botBarHint.localPosition.MoveYTo(iPhoneXAdjust.botBarButtons);
			UndoPlayVideo.localPosition = UndoPlayVideo.localPosition.MoveYTo(iPhoneXAdjust.botBarButtons);

            LeanTween.moveLocalY(topBar, topBarInPos + iPhoneXAdjust.topBarY, 0.4f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.moveLocalY(botBar, botBarInPos + iPhoneXAdjust.botBarY, 0.4f).setEase(LeanTweenType.easeOutExpo);
        }
    }

    /// <summary>
    /// The bars are deactivated after sliding out, which makes the next bringInBars animate them in
    /// again.
    /// </summary>
    void bringOutBars() {
        LeanTween.moveLocalY(topBar, topBarInPos + 1, 0.4f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
            topBar.SetActive(false);
        });
        LeanTween.moveLocalY(botBar, botBarInPos-1, 0.4f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
            botBar.SetActive(false);
        });
    }

    /// <summary>
    /// Shows the first nSetsInDeck foundation bases and all five column bases.
    /// </summary>
    void showBases(int nSetsInDeck) {
        for (int i = 0; i < nSetsInDeck; i++) {
            foundations[i].showBase();
        }
        for (int i = 0; i < 5; i++) {
            tableau[i].showBase();
        }
    }

    
    /// <summary>
    /// Starts a deal. StopAllCoroutines cancels any pending deal, load or completion coroutine on
    /// this component, so two schedules never take cards from the deal pile at once.
    /// </summary>
    void dealGame(int nSetsInDeck = 4, float delay = 0, bool tutorial = false, bool redeal = false) {
        toHand = null;
        toHandCard = null;
        if (numSuits > 1 && !doneTut_Multi) {
            doneTut_Multi = true;
            tutorialManager.showTutorial(8, "doneTut_Multi");
        }

		dealCompelte = false;
		StopAllCoroutines();
		StartCoroutine(dealGameIn(nSetsInDeck, delay, tutorial, redeal));
    }
    
    /// <summary>
    /// Marks the deal finished once the last scheduled card has had its turn.
    /// </summary>
    IEnumerator setDealCompleteIn(float delay)
    {
    	yield return new WaitForSeconds(delay);
    	dealCompelte = true;
    }

	/// <summary>
	/// Builds all cards face down in the deal pile, slides the pile in, then schedules each move
	/// with its own coroutine. Four sets give 25 column cards (five each, top face up), 2 booster
	/// cards and 5 reinforcement groups of 5, 52 in all. Five sets give 28 column cards, 2 boosters
	/// and 7 groups, 65 in all.
	/// </summary>
	IEnumerator dealGameIn(int nSetsInDeck = 4, float delay = 0, bool tutorial = false, bool redeal = false) {
		yield return new WaitForSeconds(delay);
		if (!tutorial)
		{
			NoodleBackHandler.instance.backEnabled = true;
		}
		// Drops the pile below view so the tween below brings it up.
		dealPile.transform.localPosition = dealPile.transform.localPosition.MoveYTo(-11.7f);
		if (!redeal) {
			int totalPlays = ObscuredPrefs.GetInt("totalPlays_" + saveCode, 0);
			Debug.Log("totalPlays3                " + totalPlays);
			totalPlays += 1;
			Debug.Log("totalPlays4                " + totalPlays);
			ObscuredPrefs.SetInt("totalPlays_" + saveCode, totalPlays);
			ObscuredPrefs.Save();
		}

		// Seeding right before setupNewDeck makes the shuffle depend only on gameSeed.
		UnityEngine.Random.InitState(gameSeed);
		cardDeck.setupNewDeck(numSuits, nSetsInDeck, tutorial);
        
        // Example: 4 sets create 52 cards and 5 sets 65, with IDs numbered from 0 upward by
        // cardIDIndex.
        for (int i = 0; i < nSetsInDeck*13; i++) {
            dealNewCardToPile(dealPile, false, false);
		}
		
		// Card moves start newGameWait seconds in, and each later card adds dealDelayTime; with
		// the defaults the first cards go at 1.0, 1.1 and 1.2 seconds.
		dealDelayInternal = newGameWait;
		LeanTween.moveLocalY(dealPile.gameObject, -8.54f + iPhoneXAdjust.dealPileSpacing, 0.6f).setDelay(0.2f).setEase(LeanTweenType.easeOutQuart);

		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 5; j++) {
				// In round i = 4 the cards go face up. With five sets, columns 0 to 2 take a
				// face-down card here and then the face-up one just below, so they end with six
				// cards, while columns 3 and 4 end with five.
				if ((nSetsInDeck != 5 && i == 4) || (nSetsInDeck == 5 && i == 4 && j > 2)) {
					StartCoroutine(dealCardToPile(dealDelayInternal, tableau[j], true));
				} else {
					StartCoroutine(dealCardToPile(dealDelayInternal, tableau[j]));
				}
				dealDelayInternal += dealDelayTime;
				
				if (nSetsInDeck == 5 && j < 3 && i == 4) {
					StartCoroutine(dealCardToPile(dealDelayInternal, tableau[j],true));
					dealDelayInternal += dealDelayTime;
				}
			}
		}

		// Extra pauses separate the column deal, the boosters and the reinforcement groups.
		dealDelayInternal += dealDelayTime * 5;

		for (int i = 0; i < 2; i++) {
			StartCoroutine(dealCardToPile(dealDelayInternal, boosters[i],true, false));
			dealDelayInternal += dealDelayTime * 2;
		}
		
		dealDelayInternal += dealDelayTime * 3;
		
		for (int i = 0; i < 5; i++) {
			// Each reinforcement step moves five cards at once, forming one group of five.
			StartCoroutine(dealCardToPile(dealDelayInternal, reinforcements, false, false, 5));
			dealDelayInternal += dealDelayTime * 3;
		}
		if (nSetsInDeck == 5) {
			for (int i = 0; i < 2; i++) {
				StartCoroutine(dealCardToPile(dealDelayInternal, reinforcements, false, false, 5));
				dealDelayInternal += dealDelayTime * 3;
			}
		}

		dealDelayInternal += dealDelayTime;
		StartCoroutine (setDealCompleteIn (dealDelayInternal));
    }
    
    /// <summary>
    /// Creates a card from the next value popped off the deck.
    /// </summary>
    void dealNewCardToPile(HandManager pile, bool faceUp = false, bool enableDropShadow = true, int index = -1) {
        dealNewCardToPile(cardDeck.pop(), pile, faceUp, enableDropShadow, index);
    }

    /// <summary>
    /// Spawns and places one card. Single-suit modes replace the suit with singleSuitSuit. An index
    /// of -1 gives the card the next cardIDIndex, while a loaded card passes its saved ID;
    /// cardIDIndex advances either way. moveToUI gets true for piles whose names contain booster,
    /// reinforcements or deal.
    /// </summary>
    void dealNewCardToPile(CardValues c, HandManager pile, bool faceUp = false, bool enableDropShadow = true, int index = -1) {
        CardInfo card = cardPrefab.Spawn(transform);

        if (modeName == "1" || modeName == "1ex" || modeName == "1Seeded" || modeName == "1exSeeded") {
            c.suit = singleSuitSuit;
        }
        card.init(c, faceUp, this);
        card.AddToHand(pile);
        card.transform.localPosition = Vector3.zero;
        if (index == -1) {
            card.cardID = cardIDIndex;
        } else {
            card.cardID = index;
        }
        
        allCards.Add(card);
        cardIDIndex++;
        card.moveToUI(pile.name.Contains("booster") || pile.name.Contains("reinforcements") || pile.name.Contains("deal"));
    }

    /// <summary>
    /// After the delay, takes the first card of the deal pile numberToMove times and moves each to
    /// the target, revealing it over dealDelayTime if faceUp is set.
    /// </summary>
    IEnumerator dealCardToPile(float delay, HandManager pile, bool faceUp = false, bool enableDropShadow = true, int numberToMove = 1) {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < numberToMove; i++) {
            CardInfo card = dealPile.cards[0];
            card.moveToPile(pile, false, false);
            if (faceUp) {
                card.reveal(dealDelayTime);
            }
        }
    }
    
    /// <summary>
    /// Records a move before the card leaves its pile. fromPile is read from card.parentHand, so
    /// calling this after the move would log the destination as the source. The first logged move
    /// also unpauses the clock.
    /// </summary>
    public void logMove(CardInfo card, bool cardRevealed, HandManager to) {
        paused = false;
        Undo u = new Undo();
        u.card = card;
        u.fromPile = card.parentHand;
        u.toPile = to;
        u.cardWasFacedown = !card.faceUp;
        u.revealedCard = cardRevealed;
        undoHistory.Add(u);
        numMoves++;
        updateUndoDebug();
    }

    /// <summary>
    /// Checks for the table-win achievement, then sums each active foundation's top value. A
    /// complete game has 13 on each, so the target is 4 x 13 = 52 or 5 x 13 = 65. Short of that,
    /// once moves exist, one-time tutorials fire; the empty-column tutorial suppresses the
    /// move-count ones for that call.
    /// </summary>
    public void checkForGameComplete() {
		
		if (isTableWin())
        {
            achievements.checkAchievement(modeName + "S_Table", 1);
        }
		gameCompleteText.init();
        int endVal = 0;
        int numFoundations = 4;
        if (foundations[4].gameObject.activeSelf) {
            numFoundations = 5;
        }
        for (int i = 0; i < numFoundations; i++) {
            endVal += foundations[i].getTopCardValue();
        }

        int targetVal = 52;
        if (foundations[4].gameObject.activeSelf) {
            targetVal = 65;
        }
        
        if (endVal == targetVal) {
            if (!gameComplete) {
                doGameComplete();
            }
        } else if (numMoves > 0) { 
            bool keepChecking = true;
            if (!doneTut_Empty) {
                foreach (HandManager h in tableau) {
                    if (h.cards.Count == 0) {
                        doneTut_Empty = true;
                        tutorialManager.showTutorial(7, "doneTut_Empty");
                        keepChecking = false;
                        break;
                    }
                }
            }
            
            if (keepChecking && !doneTut_TapOrDrag) {
                if (numMoves >= 60 && !lastMoveReinforce) {
                    doneTut_TapOrDrag = true;
                    tutorialManager.showTutorial(11, "doneTut_TapOrDrag");
                }
            }
            
            if (keepChecking && !doneTut_OneSuit) {
                if (numMoves >= 45 && !lastMoveReinforce) {
                    doneTut_OneSuit = true;
                    tutorialManager.showTutorial(3, "doneTut_OneSuit");
                }
            }
               
        }
    }
    
    void doShareTime() {
        string textToShare = "I cleared";
        textToShare += getModeNameAsString();
        textToShare += " in " + timeToString(ObscuredPrefs.GetFloat("bestTime_" + saveCode, 0)) + "!";
        screenshots.takeScreenshot(textToShare);
    }
    
    void doShareMoves() {
        string textToShare = "I cleared";
        textToShare += getModeNameAsString();
        textToShare += " in " + ObscuredPrefs.GetInt("bestMoves_" + saveCode, 0) + " moves!";
        screenshots.takeScreenshot(textToShare);
    }

    /// <summary>
    /// bestUndos encodes two records in one int: a positive value counts wins without any undo, a
    /// negative one is minus the fewest undos used, and -99999999 means none yet. Example: -3
    /// produces only using 3 undos.
    /// </summary>
    void doShareUndos() {
        string textToShare = "I cleared";
        textToShare += getModeNameAsString();
        int undoCount = ObscuredPrefs.GetInt("bestUndos_" + saveCode, -99999999);
        if (undoCount < 0) {
            undoCount *= -1;
            textToShare += " only using " + undoCount + " undos!";
        } else {
            textToShare += " without undos " + undoCount + " times!";
        }
        screenshots.takeScreenshot(textToShare);
    }
    
    void doShareScore() {
        string textToShare = "I scored " + ObscuredPrefs.GetInt("bestScore_" + saveCode, 0) + " points in";
        textToShare += getModeNameAsString();
        screenshots.takeScreenshot(textToShare);
    }

    /// <summary>
    /// Mode label for share text; seeded labels include the deal number.
    /// </summary>
    string getModeNameAsString() {
        if (modeName == "1") {
            return " Single Suit!";
        } else if (modeName == "2") {
            return " Two Suit!";
        } else if (modeName == "3") {
            return " Three Suit!";
        } else if (modeName == "4") {
            return " Four Suit!";
        } else if (modeName == "5") {
            return " Five Suit!";
        } else if (modeName == "1ex") {
            return " Ex Single Suit!";
        } else if (modeName == "1Seeded") {
            return " Single Suit Deal #" + gameSeed + " ";
        } else if (modeName == "2Seeded") {
            return " Two Suit Deal #" + gameSeed + " ";
        } else if (modeName == "3Seeded") {
            return " Three Suit Deal #" + gameSeed + " ";
        } else if (modeName == "4Seeded") {
            return " Four Suit Deal #" + gameSeed + " ";
        } else if (modeName == "5Seeded") {
            return " Five Suit Deal #" + gameSeed + " ";
        } else if (modeName == "1exSeeded") {
            return " Ex Single Suit Deal #" + gameSeed + " ";
        }
        return "";
    }
    
    /// <summary>
    /// Finishes a win. Back now quits, the save is cleared, stats and records are written under
    /// saveCode and shown line by line, then the panel slides up and the foundation cards animate.
    /// </summary>
    public void doGameComplete() { 
		UnityClickEvent.UpLoadTDEvent("WinGame","Event");
        NoodleBackHandler.instance.backEnabled = false;
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.PushToBackStack(quit);
		
		PlayerPrefs.SetInt("hasWonForReview",1);
 
		clearGame();
		// dealCompelte goes false, so saveGame skips this finished table on later pauses or quit.
		dealCompelte = false;
        if (seededMode) {
            // Seeded deals are marked complete in the numbered-deck manager for this mode.
            NumberedDecksManager.Instance.availableDecks[modeName].CompleteGame(gameSeed, true);
        }
		
        shareUndo.SetActive(false);
        shareScore.SetActive(false);
		shareBestTime.SetActive(false);
        shareFewestMoves.SetActive(false);
        gameComplete = true;
        AudioManager.PlayWin();
		menuButton.disable();
        foreach (HandManager h in tableau) {
            h.hideBase(0.0f);
        }
		if (saveCode == -1) {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end1"), false);
		} else {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end1"), false);
		}
		gameCompleteText.addLineBreak();
		gameCompleteText.addLineBreak();

        // 99999999 stands for no recorded best time, so the first win always sets a record.
        // oldBestTime is then reassigned to the current best for the speed achievements below.
        float oldBestTime = ObscuredPrefs.GetFloat("bestTime_" + saveCode, 99999999);
        if (time < oldBestTime) {
            ObscuredPrefs.SetFloat("bestTime_" + saveCode, time);
			gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end3") + timeToString(time) + "</color>", false, shareBestTime);
			gameCompleteText.addLineBreak();
            if (oldBestTime == 99999999) {
				gameCompleteText.addText(LocalizationText.Instance.GetText("end4"), false);
            } else {
				gameCompleteText.addText(LocalizationText.Instance.GetText("end5") + timeToString(oldBestTime), false);
            }
            oldBestTime = time;
        
        } else {

			gameCompleteText.addText(LocalizationText.Instance.GetText("end6") + timeToString(time), false);
			gameCompleteText.addLineBreak();
			gameCompleteText.addText(LocalizationText.Instance.GetText("end7") + timeToString(oldBestTime), false);
        }
		gameCompleteText.addLineBreak();
  
        int oldBestMoves = ObscuredPrefs.GetInt("bestMoves_" + saveCode, 99999999);
        if (numMoves < oldBestMoves) {
            ObscuredPrefs.SetInt("bestMoves_" + saveCode, numMoves);
			gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end8") + numMoves + "</color>", false, shareFewestMoves);
			gameCompleteText.addLineBreak();
            if (oldBestMoves == 99999999) {
				gameCompleteText.addText(LocalizationText.Instance.GetText("end9"), false);
            } else {
				gameCompleteText.addText(LocalizationText.Instance.GetText("end10") + oldBestMoves, false);
            }
            oldBestMoves = numMoves;
        } else {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end11") + numMoves, false);
			gameCompleteText.addLineBreak();
			gameCompleteText.addText(LocalizationText.Instance.GetText("end12") + oldBestMoves, false);
		}
		gameCompleteText.addLineBreak();

        // Undo record, encoded as in doShareUndos. A win with no undo turns a negative or missing
        // record into 1, or adds one to an existing count. Otherwise a negative record improves
        // when minus numUndos is larger; for example, a stored -5 with 3 undos becomes -3.
        int oldFewestUndos = ObscuredPrefs.GetInt("bestUndos_" + saveCode, -99999999);

        if (numUndos == 0) {
            if (oldFewestUndos < 0) {
                ObscuredPrefs.SetInt("bestUndos_" + saveCode, 1);
                oldFewestUndos = 1;
            } else {
                oldFewestUndos += 1;
                ObscuredPrefs.SetInt("bestUndos_" + saveCode, oldFewestUndos);
            }
			gameCompleteText.addText(LocalizationText.Instance.GetText("end13") + (oldFewestUndos - 1), false);
            gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end13")  + oldFewestUndos + "</color>", true, shareUndo);
		} else if (oldFewestUndos > 0) {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end15") + numUndos, false);
        } else if (numUndos * -1 > oldFewestUndos) {
            ObscuredPrefs.SetInt("bestUndos_" + saveCode, numUndos * -1);
			gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end16") + numUndos + "</color>", false, shareUndo);
        } else {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end15") + numUndos, false);
		}
		gameCompleteText.addLineBreak();
		gameCompleteText.addLineBreak();

		// Score is two hours in seconds, minus the time, twice the moves and ten per undo.
		// Example: 300 s, 150 moves and 2 undos give 7200 - 300 - 300 - 20 = 6580. The saved best
		// defaults to 0, so a score of 0 or less never becomes the best.
		int score = 60 * 60 * 2 - Mathf.FloorToInt(time) - numMoves * 2 - numUndos * 10;
        int oldScore = ObscuredPrefs.GetInt("bestScore_" + saveCode, 0);
        if (score > oldScore) {
            ObscuredPrefs.SetInt("bestScore_" + saveCode, score);
			gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end17") + score + "</color>", false, shareScore);
        } else {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end18")  + score, false);
            gameCompleteText.addLineBreak();
			gameCompleteText.addText(LocalizationText.Instance.GetText("end19")  + oldScore, false);
        }
		gameCompleteText.addLineBreak();
		gameCompleteText.addLineBreak();


		// totalPlays was raised when the deal started, so plays already includes this game; wins
		// is raised here.
		int plays = ObscuredPrefs.GetInt("totalPlays_" + saveCode, 0);
		gameCompleteText.addText(LocalizationText.Instance.GetText("end20") + plays, false);
		gameCompleteText.addLineBreak();

		int wins = ObscuredPrefs.GetInt("totalWins_" + saveCode, 0);
		wins += 1;
		ObscuredPrefs.SetInt("totalWins_" + saveCode, wins);

		gameCompleteText.addText(LocalizationText.Instance.GetText("end21") + (wins - 1), false);
		gameCompleteText.addText("<#ffe800>" + LocalizationText.Instance.GetText("end21") + wins + "</color>", true);
		gameCompleteText.addLineBreak();
		gameCompleteText.addLineBreak();

		
		
		// Win rate before and after this win. Example: 10 plays and 4 wins give 33 before and 40
		// now, shown as 40% (+7%). With a single play there is no earlier rate, so the change is
		// left off.
		int oldPercent = (int)(((wins-1) / ((float) plays-1)) * 100);
		int percent = (int)(((wins) / (float) plays) * 100);

		if (plays-1 == 0) {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end22") + (int)((wins / (float)plays) * 100) + "%", false);

		} else {
			gameCompleteText.addText(LocalizationText.Instance.GetText("end22") + (int)((wins / (float)plays) * 100) + "%"
				+ (percent != oldPercent ? (" <b><size=80%><#5ba87d>(+" + (percent - oldPercent) + "%)") : ""), false);
		}
        // Unlocking runs before Save, so the new flag is stored together with the records.
        CheckIsUlock();
        ObscuredPrefs.Save();
        
        // The panel starts 3.15 below the bottom anchor and rises over one second.
        gameCompleteObject.transform.position = gameCompleteObject.transform.position.MoveYTo(bottomAnchor.transform.position.y - 3.15f);

        gameCompleteObject.SetActive(true);

        // Leaderboard reports go out only for unseeded modes.
        if (!seededMode) {
            gamecenter.reportBestScore(modeName, saveCode);
            gamecenter.reportLeastMoves(modeName, saveCode);
            gamecenter.reportLeastUndos(modeName, saveCode);
            gamecenter.reportTotalPlays(modeName, saveCode);
            gamecenter.reportTotalWins(modeName, saveCode);
            gamecenter.reportBestTime(modeName, saveCode);
        }
		
		newGame.gameObject.SetActive(true);
		newGame.enable();
		if(purchaseManager.isPurchased() == true)
		{gameEndFreeplayInfo.text = "";}
		else{
		 SetNewGameBtn();
		}
        // Seeded wins relabel the quit button and hide New Game.
        if (seededMode) {
            quitButtonFace.text = "J";
			quitButtonText.text = LocalizationText.Instance.GetText("sweet");
			newGame.gameObject.SetActive(false);
        } else {
			quitButtonText.text = LocalizationText.Instance.GetText("quit");
			quitButtonFace.text = "K";
        }
		LocalizationText.Instance.SetTextSize(quitButtonText);
        LeanTween.cancel(gameCompleteObject);
        LeanTween.moveY(gameCompleteObject, 0.87f + iPhoneXAdjust.gameEndOverlay, 1f).setEase(LeanTweenType.easeInOutCubic);
        

        gameCompleteText.delayToStart = 1.5f;
        gameCompleteText.show();

        if (!seededMode) {
            achievements.checkAchievement(modeName + "S_1GAME", wins);
            achievements.checkAchievement(modeName + "S_10GAME", wins);
            achievements.checkAchievement(modeName + "S_100GAME", wins);
            achievements.checkAchievement(modeName + "S_1000GAME", wins);
            achievements.checkAchievement(modeName + "S_HORSEFINGERS", oldBestTime);
            achievements.checkAchievement(modeName + "S_CARFINGERS", oldBestTime);
            achievements.checkAchievement(modeName + "S_AIRPLANEFINGERS", oldBestTime);
            achievements.checkAchievement(modeName + "S_ROCKETSHIPFINGERS", oldBestTime);
            achievements.checkAchievement(modeName + "S_PENCIL", numUndos);
            achievements.checkAchievement(modeName + "S_PEN", oldFewestUndos);
            achievements.checkAchievement(modeName + "S_PAINT", oldFewestUndos);
            achievements.checkAchievement(modeName + "S_PERFECT", oldFewestUndos);
            achievements.checkAchievement(modeName + "S_NORMAL", oldBestMoves);
            achievements.checkAchievement(modeName + "S_BIG", oldBestMoves);
            achievements.checkAchievement(modeName + "S_PLANET", oldBestMoves);
            achievements.checkAchievement(modeName + "S_GALAXY", oldBestMoves);
        }

        icloud.saveAchievements();
        StartCoroutine(animateCardsForGameComplete());
    }
    
    /// <summary>
    /// Waits until the top card of every active foundation has stopped moving, then bounces the
    /// foundations. It then runs nFoundations x 13 steps; each picks a random non-empty foundation
    /// and starts its top card's animation 0.3 s after the previous one, beginning 1.5 s in.
    /// </summary>
    IEnumerator animateCardsForGameComplete() {
        while (foundations[0].cards[foundations[0].cards.Count - 1].moveLock || foundations[1].cards[foundations[1].cards.Count - 1].moveLock || 
               foundations[2].cards[foundations[2].cards.Count - 1].moveLock || foundations[3].cards[foundations[3].cards.Count - 1].moveLock) {
            yield return null;
        }
        while (foundations[4].gameObject.activeSelf && foundations[4].cards[foundations[4].cards.Count - 1].moveLock) {
            yield return null;
        }
        for (int i = 0; i < foundations.Count; i++) {
            LeanTween.moveLocalY(foundations[i].gameObject, foundations[i].gameObject.transform.localPosition.y + 0.3f, 1f).setEase(LeanTweenType.punch).setDelay(i * 0.05f);
        }
        
        float delay = 0.3f;
        int index = 0;
        int nFoundations = 4;
        if (foundations[4].gameObject.activeSelf) {
            nFoundations = 5;
        }
        for (int i = 0; i < nFoundations * 13; i++) {
            
            int rand = Random.Range(0, nFoundations);
            while (foundations[rand].cards.Count == 0) {
                rand = Random.Range(0, nFoundations);
            }
            foundations[rand].cards[foundations[rand].cards.Count - 1].orderInHand = 52 - index;
            foundations[rand].cards[foundations[rand].cards.Count - 1].updateArtLayers(1000);
            foundations[rand].cards[foundations[rand].cards.Count - 1].doGameCompleteAnimation(1.5f + delay * index);
            index++;
        }
    }

    /// <summary>
    /// Each win unlocks at most one mode, along the chain 1, 2, 3, 4, 5, then the five-set single
    /// suit. Winning a mode unlocks the next one only when the winning mode's own flag is already
    /// set; mode 1 needs none. Unlocked modes skip play counting in the start methods.
    /// </summary>
    void CheckIsUlock()
    {
        

        if (modeName == "1" && ObscuredPrefs.GetInt("UnlockTwoSuit") == 0)
        {
            ObscuredPrefs.SetInt("UnlockTwoSuit", 1);
            UnityClickEvent.UpLoadTDEvent("UnlockTwoSuit", "Event");
        }
       else if  (modeName == "2" &&ObscuredPrefs.GetInt("UnlockTwoSuit") == 1 &&ObscuredPrefs.GetInt("UnlockThreeSuit") == 0)
        {
            ObscuredPrefs.SetInt("UnlockThreeSuit", 1);
            UnityClickEvent.UpLoadTDEvent("UnlockThreeSuit", "Event");
        }

       else if (modeName == "3" && ObscuredPrefs.GetInt("UnlockThreeSuit") == 1 && ObscuredPrefs.GetInt("UnlockFourSuit") == 0)
        {
            ObscuredPrefs.SetInt("UnlockFourSuit", 1);
            UnityClickEvent.UpLoadTDEvent("UnlockFourSuit", "Event");
        }

       else if (modeName == "4" && ObscuredPrefs.GetInt("UnlockFourSuit") == 1 && ObscuredPrefs.GetInt("UnlockFiveSuit") == 0)
        {
            ObscuredPrefs.SetInt("UnlockFiveSuit", 1);
            UnityClickEvent.UpLoadTDEvent("UnlockFiveSuit", "Event");
        }

       else if (modeName == "5" && ObscuredPrefs.GetInt("UnlockFiveSuit") == 1 && ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 0)
        {
            ObscuredPrefs.SetInt("UnlockExeSingleSuit", 1);
            UnityClickEvent.UpLoadTDEvent("UnlockExeSingleSuit", "Event");
        }
    }

	/// <summary>
	/// End-screen version of SetPauseMenuBtn, with the same counter text and unlock rules, choosing
	/// between newGame and newGamePlayvideo; any other mode only clears the text.
	/// </summary>
	void SetNewGameBtn()
	{
		if (modeName == "2")
		{
			int pauseRemain = ObscuredPrefs.GetInt("twoSuitCoins");
			if (pauseRemain == 0)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("playRemaining") + pauseRemain;
			}
			if (ObscuredPrefs.GetInt("UnlockTwoSuit") == 1)
			{
				gameEndFreeplayInfo.text = "";
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}
			else if (pauseRemain <= 0)
			{
				newGame.gameObject.SetActive(false);
				newGamePlayvideo.gameObject.SetActive(true);
			}
			else
			{
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}

		}
		else if (modeName == "3")
		{
			int pauseRemain = ObscuredPrefs.GetInt("threeSuitCoins");
			if (pauseRemain == 0)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				gameEndFreeplayInfo.text =LocalizationText.Instance.GetText("playRemaining")  + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockThreeSuit") == 1)
			{
				gameEndFreeplayInfo.text = "";
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}
			else if (pauseRemain <= 0)
			{
				newGame.gameObject.SetActive(false);
				newGamePlayvideo.gameObject.SetActive(true);
			}
			else
			{
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}

		}
		else if (modeName == "4")
		{
			int pauseRemain = ObscuredPrefs.GetInt("fourSuitCoins");
			if (pauseRemain == 0)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("playRemaining") + pauseRemain;
			}
			if (ObscuredPrefs.GetInt("UnlockFourSuit") == 1)
			{
				gameEndFreeplayInfo.text = "";
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}
			else if (pauseRemain <= 0)
			{
				newGame.gameObject.SetActive(false);
				newGamePlayvideo.gameObject.SetActive(true);
			}
			else
			{
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}

		}
		else if (modeName == "5")
		{
			int pauseRemain = ObscuredPrefs.GetInt("fiveSuitCoins");
			if (pauseRemain == 0)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("playRemaining") + pauseRemain;
			}
			if (ObscuredPrefs.GetInt("UnlockFiveSuit") == 1)
			{
				gameEndFreeplayInfo.text = "";
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}
			else if (pauseRemain <= 0)
			{
				newGame.gameObject.SetActive(false);
				newGamePlayvideo.gameObject.SetActive(true);
			}
			else
			{
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}

		}
		else if (modeName == "1ex")
		{
			int pauseRemain = ObscuredPrefs.GetInt("exSingleSuitCoins", 0);
			if (pauseRemain == 0)
			{
				gameEndFreeplayInfo.text = LocalizationText.Instance.GetText("NoRemaining");
			}
			else if (pauseRemain >= 1)
			{
				gameEndFreeplayInfo.text =LocalizationText.Instance.GetText("playRemaining") + pauseRemain;
			}

			if (ObscuredPrefs.GetInt("UnlockExeSingleSuit") == 1)
			{
				gameEndFreeplayInfo.text = "";
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}
			else if (pauseRemain <= 0)
			{
				newGame.gameObject.SetActive(false);
				newGamePlayvideo.gameObject.SetActive(true);
			}
			else
			{
				newGame.gameObject.SetActive(true);
				newGamePlayvideo.gameObject.SetActive(false);
			}

		}
		else
		{
			gameEndFreeplayInfo.text = "";
		}
		LocalizationText.Instance.SetTextSize(gameEndFreeplayInfo);
	}
    /// <summary>
    /// Starts a hint session once the deal is finished. It dims the board to alpha 0.68 over 0.3 s
    /// and looks for the first face-up card, in allCards order, that is not on a foundation. A
    /// legal foundation move for that card is shown as a sample; otherwise nextHint checks its
    /// column moves.
    /// </summary>
    public void getHints() {
        if (!dealCompelte) return;
        if (allCards.Count == 0) return;
        NoodleBackHandler.instance.backEnabled =false;
        showedHints = false;
        gettingHints = true;
        hintOverlay.SetActive(true);
        
        // The reinforcement pulse is owed only while reinforcement cards remain.
        if (reinforcements.cards.Count > 0) {
            pulsedReinforcements = false;
        } else {
            pulsedReinforcements = true;
        }
        hintOverlay.GetComponent<tk2dSprite>();
        hintOverlaySprite.color = new Color(0,0,0,0);
        LeanTween.cancel(hintOverlay);
        LeanTween.value(hintOverlay,hintOverlaySprite.color, new Color(0,0,0,0.68f), 0.3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => {
            hintOverlaySprite.color = val;
        });
        
        for (int i = 0; i < allCards.Count; i++) {
            if (allCards[i].faceUp && !allCards[i].parentHand.name.Contains("foundation")) {
                hintCardIndex = i;
                pileExamineIndex = 0;
                foreach (HandManager h in foundations) {
                    if (h.gameObject.activeSelf && isLegalMove(allCards[hintCardIndex], h, true)) {
                        showedHints = true;
                        allCards[hintCardIndex].moveToPileSample(h);
                        return;
                    }
                }
               
                nextHint();
                return;
            }
        }
    }

    /// <summary>
    /// Shows the next hint in order: the remaining column targets for the current card, starting at
    /// pileExamineIndex, then foundation and column moves for each later face-up card. Once every
    /// card is used up, it pulses the top reinforcement card once, and the call after that ends the
    /// session.
    /// </summary>
    public void nextHint() {
        if (gettingHints) {
            if (hintCardIndex < allCards.Count && allCards[hintCardIndex].faceUp && !allCards[hintCardIndex].parentHand.name.Contains("foundation")) {
                for (int p = pileExamineIndex; p < tableau.Count; p++) {
                    // checkDragLegal(false) confirms the card and its attached cards can be lifted
                    // before any target is tested.
                    if (allCards[hintCardIndex].parentHand != tableau[p] && allCards[hintCardIndex].checkDragLegal(false) && isLegalMove(allCards[hintCardIndex], tableau[p], false)) {
                        pileExamineIndex = p + 1;
                        allCards[hintCardIndex].moveToPileSample(tableau[p]);
                        showedHints = true;
                        return;
                    }
                }
            }
            
            pileExamineIndex = 0;
            hintCardIndex ++;
            
            for (int i = hintCardIndex; i < allCards.Count; i++) {
                if (allCards[i].faceUp && !allCards[i].parentHand.name.Contains("foundation")) {
                    hintCardIndex = i;
                
                    foreach (HandManager h in foundations) {
                        if (h.gameObject.activeSelf && isLegalMove(allCards[hintCardIndex], h, true)) {
                            allCards[hintCardIndex].moveToPileSample(h);
                            showedHints = true;
                            return;
                        }
                    }
                   
                    // Recursing with pileExamineIndex back at 0 checks the new card's column
                    // moves.
                    nextHint();
                    return;
                }
            }
            
            

            
            if (!pulsedReinforcements) {
                pulsedReinforcements = true;
                reinforcements.cards[reinforcements.cards.Count - 1].samplePulse();
                showedHints = true;
              
            } else {
                cancelHints(false);
            }
        }
    }
    
    void cancelHintsButton() {
        cancelHints();
    }

    /// <summary>
    /// Ends hints and fades the overlay out. cleanup cancels the sample move in progress, while the
    /// call from nextHint skips that. If the session showed nothing, the quit tutorial is shown
    /// once.
    /// </summary>
    void cancelHints(bool cleanup = true) {
        NoodleBackHandler.instance.backEnabled =true;
        gettingHints = false;
        if (cleanup) {
            if (hintCardIndex >= 0 && hintCardIndex < allCards.Count) {
                allCards[hintCardIndex].cancelSampleMove();
            }
        }
        LeanTween.value(hintOverlay,hintOverlaySprite.color, new Color(0,0,0,0), 0.3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => {
            hintOverlaySprite.color = val;
        }).setOnComplete(() => {
            hintOverlay.SetActive(false);
            if (!showedHints && !doneTut_Quit) {
                doneTut_Quit = true;
                tutorialManager.showTutorial(10, "doneTut_Quit");
            }
        });
        
    }

    /// <summary>
    /// Rewrites the whole list on each call; entries with no card and no source pile print as
    /// un-flip.
    /// </summary>
    public void updateUndoDebug() {
        if (undoDebugBox != null) {
            undoDebugBox.text = "";
            int index = 1;
        
            foreach (Undo u in undoHistory) {
                undoDebugBox.text += index + ": ";
                if (u.fromPile == null && u.card == null) {
                    undoDebugBox.text += "un-flip";
                } else {
                    undoDebugBox.text += u.card.value + ". " + u.fromPile.name + "->" + u.toPile.name;
                }
                undoDebugBox.text += "\n";
                index++;
            }
        }
    }
		
    
    public void undoButton() {
		undoMove();
    }

    public void UndoMovePlayVideo()
    {
		adManager.ShowRewardedVideo("undo");	
		Debug.Log("PlayVideo");	
	}

    /// <summary>
    /// Reverses the newest logged move. For players without a purchase, top-level calls lower
    /// remainUndos unless it is 0 or 1, and switch to the video button when it reaches 1. Recursive
    /// calls pass false, which skips both the allowance and the 0.1 s cooldown.
    /// </summary>
    public void undoMove(bool continueMovingReinforcements = true) {
		if (purchaseManager.isPurchased() == false)
		{
			Debug.Log("undoMove" + remainUndos);
			if (continueMovingReinforcements == true && remainUndos != 0 && remainUndos != 1)
			{
				remainUndos--;
				Debug.Log("remainUndos--");
				remainUndoText.text = (remainUndos - 1) + "/3";
				if (remainUndos == 1)
				{
					undoPlayvideoBtn.gameObject.SetActive(true);
					undoBtn.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			undoPlayvideoBtn.gameObject.SetActive(false);
			remainUndoText.gameObject.SetActive(false);
			undoBtn.gameObject.SetActive(true);
		}
		if(undoHistory.Count>0)
		{
        if (undoDelay <= 0 || !continueMovingReinforcements) {
            undoDelay = 0.1f;
            numUndos++;
            Undo u = undoHistory[undoHistory.Count-1];
            undoHistory.RemoveAt(undoHistory.Count-1);
            // The card that the move uncovered is turned back down before the moved card returns
            // to fromPile.
            if (u.revealedCard) {
                u.fromPile.unflipTopCard();
            }
            u.card.moveToPile(u.fromPile, true, false);
			if (u.cardWasFacedown)
			{
					u.card.hide ();
			}
			// A card that came from the reinforcement pile also undoes the four entries logged
			// before it, so one tap removes five entries, matching the five cards a reinforcement
			// deal moves.
			if (u.fromPile == reinforcements && continueMovingReinforcements) {
				for (int i = 0; i < 4; i++)
				{
					Debug.Log ("continueMovingReinforcements" + remainUndos);
					undoMove (false);
				}
			}

        }
       
        
		}
        updateUndoDebug();
    }
    
    public void flickedCard(CardInfo card) {
      
    }

    /// <summary>
    /// Handles a tap. Input is ignored while hints run or while the pause menu is showing. A tap on
    /// the reinforcement pile deals its top five cards to columns 0 to 4 in turn.
    /// </summary>
    public void clickedCard(CardInfo card) {
        if ((paused == true && pauseMenu.activeSelf) || gettingHints) return;
        if (card.parentHand == reinforcements) {
            for (int i = 0; i < 5; i++) {
                CardInfo c = reinforcements.cards[reinforcements.cards.Count-1];
                // Each card reveals 0.05 s after the previous one; the tutorial spreads the moves
                // 0.25 s apart instead of 0.05.
                c.reveal(0.1f + 0.05f * i, true);
                c.moveToPile(tableau[i], false, true);
                if (playingTutorial) {
                    c.moveDelay = 0.25f*i;
                } else {
                    c.moveDelay = 0.05f*i;
                }
            }
            numMoves -= 4;
            return;
        } else {
            // A single card with nothing attached goes to the first active foundation that accepts
            // it, before any column is tried.
            if (card.attachedCard == null) {
                for (int i = 0; i < foundations.Count; i++) {
                    if (foundations[i].gameObject.activeSelf && isLegalMove(card, foundations[i], true)) {
                        card.moveToPile(foundations[i], true, true);
                        return;
                    }
                }
            }

            // The previous target column wins whenever the move there is still legal.
            if (lastTableauMovedTo != -1 && isLegalMove(card, tableau[lastTableauMovedTo], false)) {
                card.moveToPile(tableau[lastTableauMovedTo], true, true);
            } else {
                // Picks a column by distance from the source column, then by score. A non-empty
                // target already differs by one (isLegalMove requires it), so it scores 2, plus 1
                // for the same suit and 1 when the card is lower, giving 2 to 4; an empty column
                // scores 0. A closer column always wins and ties go to the higher score, but a
                // farther column still replaces a pick that scored 0. Example from column 1: empty
                // column 0 is picked first, then non-empty column 3 replaces it.
                int maxseqLength = 0;
                int minMoveUnits = 6;
                // Stays 0 when the card is not in a column, for example a booster card, so
                // distances are then measured from column 0.
                int sourcePileIndex = 0;

                for (int i = 0; i < tableau.Count; i++) {
                    if (tableau[i] == card.parentHand) {
                        sourcePileIndex = i;
                    }
                }
                
                HandManager maxSeqPile = null;
                for (int i = 0; i < tableau.Count; i++) {
                    if (tableau[i] != card.parentHand && isLegalMove(card, tableau[i], false)) {
                        int matchvalue = 0;
                        if (tableau[i].cards.Count == 0) {
                            matchvalue = 0;
                        } else {
                            CardInfo upcard = tableau[i].cards[tableau[i].cards.Count - 1];
                            if (upcard.suit == card.suit)  {
                                matchvalue += 1;
                            }
                            if (card.value < upcard.value) {
                                matchvalue += 1;
                            }
                            if(Mathf.Abs(upcard.value - card.value) == 1) {
                                matchvalue += 1;
                                matchvalue += 1;
                            } else {
                                matchvalue = 0;
                            }
                        }
                        int moveUnits = Mathf.Abs(i - sourcePileIndex);
                        if (moveUnits < minMoveUnits && matchvalue != 1) {
                            minMoveUnits = moveUnits;
                            maxseqLength = matchvalue;
                            maxSeqPile = tableau[i];
                            lastTableauMovedTo = i;
                        } else if (moveUnits == minMoveUnits) {
                            if (matchvalue > maxseqLength) {
                                minMoveUnits = moveUnits;
                                maxseqLength = matchvalue;
                                maxSeqPile = tableau[i];
                                lastTableauMovedTo = i;
                            }
                        } else if (maxseqLength == 0) {
                            minMoveUnits = moveUnits;
                            maxseqLength = matchvalue;
                            maxSeqPile = tableau[i];
                            lastTableauMovedTo = i;
                        }
                        
                    }
                }
                if (maxSeqPile != null) {
                    card.moveToPile(maxSeqPile, true, true);
                } else {
                    for (int i = 0; i < tableau.Count; i++) {
                        if (tableau[i] != card.parentHand && isLegalMove(card, tableau[i], false)) {
                            int matchvalue = 0;
                            if (tableau[i].cards.Count == 0) {
                                matchvalue = 1;
                            } else {
                               
                                CardInfo upcard = tableau[i].cards[tableau[i].cards.Count - 1];
                                if (upcard.suit == card.suit) {
                                    matchvalue += 1;
                                }
                                if (card.value < upcard.value) {
                                    matchvalue += 1;
                                }
                                if(Mathf.Abs(upcard.value - card.value) == 1) {
                                    matchvalue += 1;
                                    matchvalue += 1;
                                } else {
                                    matchvalue = 0;
                                }
                            }
                            int moveUnits = Mathf.Abs(i - sourcePileIndex);
                            
                            if (moveUnits < minMoveUnits && matchvalue != 1) {
                                minMoveUnits = moveUnits;
                                maxseqLength = matchvalue;
                                maxSeqPile = tableau[i];
                                lastTableauMovedTo = i;
                            } else if (moveUnits == minMoveUnits) {
                                if (matchvalue > maxseqLength) {
                                    minMoveUnits = moveUnits;
                                    maxseqLength = matchvalue;
                                    maxSeqPile = tableau[i];
                                    lastTableauMovedTo = i;
                                }
                            } else if (maxseqLength == 0) {
                                minMoveUnits = moveUnits;
                                maxseqLength = matchvalue;
                                maxSeqPile = tableau[i];
                                lastTableauMovedTo = i;
                            }
                        }
                    }
                    if (maxSeqPile != null) {
                        card.moveToPile(maxSeqPile, true, true);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Drop handler after a drag. It finds the column nearest the card by squared distance between
    /// positions, the nearest other column, and whether an active foundation is nearer still. A
    /// legal nearest target takes the card; otherwise a legal runner-up column within 1.0 of the
    /// nearest squared distance does. Dropping back on the card's own pile plays the drop sound.
    /// </summary>
    public void updateCardParent(CardInfo selectedCard) {
        float closestValue = 9.999999f * 1000000;
        HandManager selectedHand = null;
        bool isFoundationMove = false;
        
        float closestValueNotHomeHand = 9.999999f * 1000000;
        HandManager selectedHandNotHome = null;
        int notHomeTableauMovedTo = 0;
        
        //tableau first
        for (int i = 0; i < tableau.Count; i++) {
            Vector2 delta = selectedCard.transform.position;
            delta.x -= tableau[i].transform.position.x;
            delta.y -= tableau[i].transform.position.y;
            
            float sqrDist = delta.sqrMagnitude;
    
            if (Mathf.Abs(sqrDist) < closestValue) {
                closestValue = sqrDist;
                selectedHand = tableau[i];
                lastTableauMovedTo = i;
            }
        }
        
        for (int i = 0; i < tableau.Count; i++) {
            Vector2 delta = selectedCard.transform.position;
            delta.x -= tableau[i].transform.position.x;
            delta.y -= tableau[i].transform.position.y;
            
            float sqrDist = delta.sqrMagnitude;
    
            if (tableau[i] != selectedHand && Mathf.Abs(sqrDist) < closestValueNotHomeHand) {
                closestValueNotHomeHand = sqrDist;
                selectedHandNotHome = tableau[i];
                notHomeTableauMovedTo = i;
            }
        }
        
        for (int i = 0; i < foundations.Count; i++) {
            if (foundations[i].gameObject.activeSelf) {
                Vector2 delta = selectedCard.transform.position;
                delta.x -= foundations[i].transform.position.x;
                delta.y -= foundations[i].transform.position.y;
                
                float sqrDist = delta.sqrMagnitude;
            
                if (Mathf.Abs(sqrDist) < closestValue) {
                    closestValue = sqrDist;
                    selectedHand = foundations[i];
                    isFoundationMove = true;
                    lastTableauMovedTo = -1;
                }
            }
        }

        if (selectedHand == selectedCard.parentHand) {
            AudioManager.PlayDrop();
        }
        // When the card is released on its own pile after a yDragDist below -10, the drop is
        // handed to flickedCard and nothing moves.
        if (selectedHand == selectedCard.parentHand && selectedCard.yDragDist < -10) {
            lastTableauMovedTo = -1;
            flickedCard(selectedCard);
            return;
        }
        // Passing closestDropTarget as true lets isLegalMove pulse the 20-card limit on this pile.
        if (isLegalMove(selectedCard, selectedHand, isFoundationMove, true)) {
            selectedCard.moveToPile(selectedHand, true, true);
            selectedHand.updateCardPositions();
            lastTableauMovedTo = notHomeTableauMovedTo;
        } else {
            if (!isFoundationMove && selectedHandNotHome != null && isLegalMove(selectedCard, selectedHandNotHome, isFoundationMove)) {
                Vector2 delta = selectedCard.transform.position;
                delta.x -= selectedHandNotHome.transform.position.x;
                delta.y -= selectedHandNotHome.transform.position.y;
                float nonHomeSqrDist = delta.sqrMagnitude;
                if (Mathf.Abs(nonHomeSqrDist - closestValue) < 1.0f) {
                    selectedCard.moveToPile(selectedHandNotHome, true, true);
                    selectedHandNotHome.updateCardPositions();
                    return;
                }
            }
            lastTableauMovedTo = -1;
            AudioManager.PlayDrop();
        }
        return;
    }

    /// <summary>
    /// Counts the card plus its attached chain, because a column holds at most 20 cards; for
    /// example, 18 cards plus a 3-card chain make 21 and fail. Foundations take one card: an ace on
    /// an empty pile, or the same suit one higher. Columns take anything when empty; otherwise they
    /// take a card one above or below the top card, in any suit.
    /// </summary>
    public bool isLegalMove(CardInfo card, HandManager pile, bool isFoundationMove, bool closestDropTarget = false, bool ignoreMaxCards = false) {
        //number of cards to move || no more than 20 cards in a tableau pile
        int movingCards = 1;
        CardInfo ac = card.attachedCard;
        while (ac != null) {
            movingCards++;
            ac = ac.attachedCard;
        }
        
        if (!ignoreMaxCards && movingCards + pile.cards.Count > 20) {

            // The recursive call with ignoreMaxCards true checks whether the limit alone blocks
            // the move. Only then does the pile pulse, the blocked sound play and the 20-card
            // tutorial show once.
            if (closestDropTarget && isLegalMove(card, pile, isFoundationMove, closestDropTarget, true)) {
                pile.pulseMaxIndicator(pile.cards.Count + movingCards);
                AudioManager.PlayBlocked();
                if (!doneTut_20) {
                    doneTut_20 = true;
                    tutorialManager.showTutorial(6, "doneTut_20");
                }
            }
            return false;
        }

        if (isFoundationMove) {
            if (movingCards > 1) {
                return false;
            }
            if (pile.cards.Count == 0 && card.value == 1) {
                return true;
            }
            if (pile.cards.Count > 0 && card.value - pile.cards[pile.cards.Count - 1].value == 1 && card.suit == pile.cards[pile.cards.Count - 1].suit) {
               return true;
            }
            return false;
        }
        if (card.parentHand == pile) return false;
        if (pile.cards.Count == 0) return true;
        
        if (Mathf.Abs(pile.cards[pile.cards.Count - 1].value - card.value) == 1) {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Unseeded games return false at once if the mode's table-win achievement is already earned:
    /// index 96 + saveCode - 1, or 101 for saveCode -1, so saveCode 3 checks 98. Otherwise every
    /// column must be empty or hold 13 cards, and the full columns must number allCards / 13 (52
    /// cards gives 4). Each full column must run from king at the base to ace on top, and
    /// checkDragLegal(true) must pass from its base card.
    /// </summary>
    bool isTableWin() { 
		if (!seededMode)
		{
	        int achNum = saveCode - 1;
	        if (saveCode == -1) {
	            achNum = 5;
	        }
	        if (achievements.achievements[96 + achNum].achieved) {
	            return false;
	        }
		}

		//check incomplete sets
        int numDone = 0;
        foreach (HandManager h in tableau) {
            if (h.cards.Count != 0 && h.cards.Count != 13) {
                return false;
            }
            if (h.cards.Count == 13) {
                numDone++;
            }
        }

        if (numDone != allCards.Count / 13) {
            return false;
        }
		foreach (HandManager h in tableau) {
			if (h.cards.Count > 0) {
                if (!(h.cards[0].value == 13 && h.cards[h.cards.Count - 1].value == 1)) {
					return false;
				}
			}
		}

        //check for suit match
        foreach (HandManager h in tableau) {
            if (h.cards.Count > 0) {
                if (!h.cards[0].checkDragLegal(true)) {
                    return false;
                }
            }
        }

        return true;
    }
    
    /// <summary>
    /// Skips saving before the deal finishes, while any menu is open, in mode T, or with no cards.
    /// Otherwise it builds |-separated segments: the card records for foundations, columns,
    /// boosters and reinforcements; the undo records; then numUndos, numMoves, time and gameSeed,
    /// in the order loadGameOnDelay reads them.
    /// </summary>
    private void saveGame() {
        if (!gameStarted || !dealCompelte || mainMenu.visible || modeName == "T" || optionsMenu.visible || achievementsManager.visible) {
            return;
        }
        
        if (allCards.Count == 0) {
            return;
        }

        ObscuredString cardString = string.Empty;
        
        foreach (HandManager h in foundations) {
            foreach (CardInfo c in h.cards) {
                cardString += getCardSaveString(c);
                cardString += ",";
            }
        }

        foreach (HandManager h in tableau) {
            foreach (CardInfo c in h.cards) {
                cardString += getCardSaveString(c);
                cardString += ",";
            }
        }

        foreach (HandManager h in boosters) {
            foreach (CardInfo c in h.cards) {
                cardString += getCardSaveString(c);
                cardString += ",";
            }
        }

        // The last reinforcement record gets no comma; earlier groups end with one, and the loader
        // skips the empty entries this leaves.
        int r = 0;
        foreach (CardInfo c in reinforcements.cards) {
            cardString += getCardSaveString(c);
            if (r != reinforcements.cards.Count - 1) {
                cardString += ",";
            }
            r++;
        }
        cardString += "|";

        r = 0;
        // Undo records are cardID:fromIndex:wasFacedown:revealed:toIndex, where the pile indices
        // are positions in allHands.
        foreach (Undo u in undoHistory) {
            cardString += u.card.cardID + ":";
            for (int k = 0; k < allHands.Count; k++) {
                if (u.fromPile == allHands[k]) {
                    cardString += k;
                    break;
                }
            }
            cardString += ":";
            cardString += (u.cardWasFacedown ? 1 : 0) + ":";
            cardString += (u.revealedCard ? 1 : 0) + ":";
            for (int k = 0; k < allHands.Count; k++) {
                if (u.toPile == allHands[k]) {
                    cardString += k;
                    break;
                }
            }
            if (r != undoHistory.Count - 1) {
                cardString += ",";
            }
            r++;
        }
        cardString += "|" + numUndos;

        cardString += "|" + numMoves;

        cardString += "|" + time.ToString();
        
        cardString += "|" + gameSeed;

        // Seeded saves go to a per-seed file plus an EventPrefs flag that loadGame checks first;
        // unseeded saves go to ObscuredPrefs under saveFile_ plus modeName.
        if (seededMode) { 
            FileStream fs = new FileStream(getSeededSaveLocation(), FileMode.Create);
            StreamWriter sr = new StreamWriter(fs);
            sr.Write(cardString);
            sr.Flush();
            sr.Close();

            EventPrefs.SetBool(getEventPrefsSeededSaveName(), true);
            EventPrefs.Save();
        } else {
            ObscuredPrefs.SetString("saveFile_" + modeName, cardString);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Card record in the form cardID:suit:value:faceUp:dropShadow:handIndex. Example: 12:2:7:1:1:3
    /// is card 12, suit 2, value 7, face up, shadow on, in allHands[3].
    /// </summary>
    string getCardSaveString(CardInfo card) {
        string ret = string.Empty;
        ret += card.cardID + ":";
        ret += card.suit + ":";
        ret += card.value + ":";
        ret += (card.faceUp ? 1 : 0) + ":";
        ret += (card.dropShadowActive ? 1 : 0) + ":";
        for (int k = 0; k < allHands.Count; k++) {
            if (card.parentHand == allHands[k]) {
                ret +=k;
                break;
            }
        }
        return ret;
    }

    string getSeededSaveLocation() {
        return getSeededSaveLocation(modeName, gameSeed);
    }

    string getEventPrefsSeededSaveName() {
        return getEventPrefsSeededSaveName(modeName, gameSeed);
    }

    /// <summary>
    /// Example: mode 2Seeded with seed 123 gives saveFile_2Seeded123.sav under persistentDataPath.
    /// </summary>
    public static string getSeededSaveLocation(string modeName, int gameSeed) {
        return Application.persistentDataPath + "/saveFile_" + modeName + gameSeed + ".sav";
    }

    public static string getEventPrefsSeededSaveName(string modeName, int gameSeed) {
        return "saveFile_" + modeName + gameSeed;
    }

    void loadGameButton() {
		loadGame(0);
    }

    /// <summary>
    /// Returns true when a save exists and its rebuild has been scheduled, which tells the start
    /// method not to deal. In seeded mode the EventPrefs flag is checked first, and a flag without
    /// its file is removed.
    /// </summary>
    bool loadGame(float delay) {
		if (seededMode)
		{
			if (!EventPrefs.GetBool(getEventPrefsSeededSaveName(), false))
			{
				return false;
			}
			if (!File.Exists(getSeededSaveLocation()))
			{
				EventPrefs.DeleteKey(getEventPrefsSeededSaveName());
				return false;
			}
		}
		else if (!ObscuredPrefs.HasKey("saveFile_" + modeName)) 
		{
			return false;
		}
        StartCoroutine(loadGameOnDelay(delay));
        return true;
    }

    /// <summary>
    /// Clears the table after the delay, then parses the save. Each card record is spawned into
    /// allHands[handIndex] with its saved ID, its face state and, outside the single-suit modes,
    /// its suit, and each undo entry finds its card by ID. A save without the sixth segment gets a
    /// fresh random seed. The game then counts as dealt and unpaused.
    /// </summary>
    IEnumerator loadGameOnDelay(float delay) {
        yield return new WaitForSeconds(delay);
        NoodleBackHandler.instance.backEnabled = true;
        resetTable();
        

        string data = string.Empty;
        if (seededMode) { 
			data = File.ReadAllText(getSeededSaveLocation());
        } else {
            data = ObscuredPrefs.GetString("saveFile_" + modeName);
        }

        // Segment 0 holds the cards, segment 1 the undo entries, and segments 2 to 5 the counters,
        // the time and the seed.
        string[] dataSegments = data.Split('|');
        string[] cardData = dataSegments[0].Split(',');
        
        for (int i = 0; i < cardData.Length; i++) {
            if (cardData[i] != string.Empty) {
                string[] cardSegments = cardData[i].Split(':');
                CardValues cv = new CardValues();
                // Single-suit modes use the current singleSuitSuit rather than the saved suit.
                if (modeName == "1" || modeName == "1ex" || modeName == "1Seeded" || modeName == "1exSeeded") {
                    cv.suit = singleSuitSuit;
                }else {
                      cv.suit = System.Convert.ToInt32(cardSegments[1]);
                }
                cv.value = System.Convert.ToInt32(cardSegments[2]);
                
                dealNewCardToPile(cv, allHands[System.Convert.ToInt32(cardSegments[5])], (cardSegments[3] == "1" ? true : false), (cardSegments[4] == "1" ? true : false), System.Convert.ToInt32(cardSegments[0]));
            }
        }
        string[] undoData = dataSegments[1].Split(',');
        for (int i = 0; i < undoData.Length; i++) {
            if (undoData[i] != string.Empty) {
                string[] undoSegments = undoData[i].Split(':');

                Undo u = new Undo();
                foreach (CardInfo c in allCards) {
                    if (c.cardID == System.Convert.ToInt32(undoSegments[0])) {
                        u.card = c;
                        break;
                    }
                }
                u.fromPile = allHands[System.Convert.ToInt32(undoSegments[1])];
                u.cardWasFacedown = undoSegments[2] == "1" ? true : false;
                u.revealedCard = undoSegments[3] == "1" ? true : false;
                u.toPile = allHands[System.Convert.ToInt32(undoSegments[4])];
                undoHistory.Add(u);
                
            }
        }

        numUndos = System.Convert.ToInt32(dataSegments[2]);
        numMoves = System.Convert.ToInt32(dataSegments[3]);
        time = float.Parse(dataSegments[4]);

        if (dataSegments.Length > 5) {
            gameSeed = System.Convert.ToInt32(dataSegments[5]);
        } else {
            gameSeed = MileraExtensions.getRandomSeed();
        }

        paused = false;
        dealCompelte = true;
    }
    
    /// <summary>
    /// Seeded games lose both the file and its EventPrefs flag, so loadGame returns false for that
    /// seed afterwards; unseeded modes remove the EventPrefs key saveFile_ plus modeName.
    /// </summary>
    void clearGame() {
        if (seededMode) {
            if (File.Exists(getSeededSaveLocation())) {
                File.Delete(getSeededSaveLocation());
                
            }
            EventPrefs.DeleteKey(getEventPrefsSeededSaveName());
        } else {
            EventPrefs.DeleteKey("saveFile_" + modeName);
        }
        ObscuredPrefs.Save();
    }
}
