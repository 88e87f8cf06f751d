/*
 * Drives the options screen. show hides the main menu, slides and scales the content in, refreshes
 * every label from current settings and registers hide with the back handler; hide reverses this.
 * The private next and toggle handlers change settings held on the UpDownManager, the palette and
 * background builders or AudioManager. Where the code stores a setting, it writes it to
 * ObscuredPrefs, then refreshes the matching label or rebuilds the sample cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AUDIO;
using Library.Scripts.Utils;

public class OptionsMenuManager : MonoBehaviour {

    public UpDownManager        manager;
    public MainMenuManager      mainMenu;
    public GameObject           content;
    public Transform            sampleCardsObject;
    [Header("-------------------------------------------------------------")]
    [Space(4)]
    public List<CardInfo>       sampleCards;
    public ColorPalette         colorPaletteManager;
    public BGPatternBuilder     backgroundManager;
    public PurchaseManager      purchaseManager;
    public TMPro.TextMeshPro    TMP_bigNumbers;
    public TMPro.TextMeshPro    TMP_suit;
    public TMPro.TextMeshPro    TMP_ambientAudio;
    public TMPro.TextMeshPro    TMP_conserveBattery;
    public TMPro.TextMeshPro    TMP_clockMode;
    public TMPro.TextMeshPro    TMP_haptics;
    public TWButton             conserveBattery;
    public GameObject           page1;
    public GameObject           page2;
    /// <summary>
    /// Buttons that show and ProcessPurchase switch on; nothing in this class switches them off.
    /// </summary>
    public TWButton[]           disableForFree;
    /// <summary>
    /// True from show until the slide-out tween in hide completes, not merely until hide is called.
    /// </summary>
    public bool                 visible;

	// Use this for initialization
	void Start () {
        visible = false;
        // Places and scales the sample cards from iPhoneXAdjust values, changing only x and y so z
        // keeps its scene value.
        sampleCardsObject.localPosition = sampleCardsObject.localPosition.MoveXTo(iPhoneXAdjust.optionsCardsX).MoveYTo(iPhoneXAdjust.optionsCardsY);
        sampleCardsObject.localScale = sampleCardsObject.localScale.MoveXTo(iPhoneXAdjust.optionsCardsScale).MoveYTo(iPhoneXAdjust.optionsCardsScale);
        // Every successful purchase runs ProcessPurchase, which re-enables the disableForFree
        // buttons.
        UnityHelper.OnPurchaseSucceed += ProcessPurchase;
    }

    public void show() {
        // hide goes on the back stack, and back presses stay blocked until playDealAfterDelay
        // re-enables them 0.5 s later, so back cannot interrupt the opening.
        NoodleBackHandler.instance.PushToBackStack(hide);
        NoodleBackHandler.instance.backEnabled = false;

        visible = true;
        mainMenu.hideMenu(0f);
        content.SetActive(true);
        foreach (TWButton b in disableForFree) {
            b.enable();
        }
        
        // The suit label is a single character computed as 67 plus the suit index, so indices 0 to
        // 4 give five consecutive characters; toggleSingleSuit keeps it in step.
        TMP_suit.text = Convert.ToChar(67 + manager.singleSuitSuit) + "";
        updateCardArt();
        setAmbientText();
        setClockModeText();
        setHapticsText();

        // Starts the content below its rest position (18 plus the device hide offset) at double
        // size; the two tweens then bring it to y 0 and scale 1 over 0.5 s after a 0.5 s delay.
        content.transform.localPosition = content.transform.localPosition.MoveYTo(-1 * (18 + iPhoneXAdjust.optionsHideY));
        content.transform.localScale = new Vector3(2, 2, 2);
        LeanTween.moveLocalY(content, 0f, .5f).setDelay(.5f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.scale(content, new Vector3(1, 1, 1), .5f).setDelay(.5f).setEase(LeanTweenType.easeOutExpo);
        // The deal sound and the re-enabled back button both arrive at 0.5 s, when the slide-in
        // begins.
        StartCoroutine(playDealAfterDelay(.5f));
        // Only refreshes the battery label from the stored flag; the frame rate is changed only in
        // toggleConserveBattery.
        if (manager.conserveBattery) {
            TMP_conserveBattery.text = LocalizationText.Instance.GetText("conservebattery") + LocalizationText.Instance.GetText("on");
        } else {
            TMP_conserveBattery.text = LocalizationText.Instance.GetText("conservebattery") + LocalizationText.Instance.GetText("off");
        }
        LocalizationText.Instance.SetTextSize(TMP_conserveBattery);
    }

    public void hide() {
        // Pops the entry that show pushed; this method leaves back presses disabled.
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.backEnabled = false;
        // Slides the content to y -18 over 0.3 s with a drop sound at the start; content is
        // deactivated and visible is cleared only on completion.
        LeanTween.moveLocalY(content, -18, .3f).setOnStart(() => { AudioManager.PlayDrop(); } )
                                                                           .setOnComplete(
            () => { 
                content.SetActive(false); 
                visible = false;
            }
            ).setEase(LeanTweenType.easeInExpo);
        // The main menu comes back after 0.4 s, overlapping the slide-out.
        mainMenu.showMenu(0.4f, true);
    }

    /// <summary>
    /// Waits the given seconds, then plays the deal sound and lets back presses through again.
    /// </summary>
    IEnumerator playDealAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);
        AUDIO.AudioManager.PlayDeal();
        NoodleBackHandler.instance.backEnabled = true;
    }

    /// <summary>
    /// Purchase-success handler; the product id is ignored and every disableForFree button is
    /// enabled.
    /// </summary>
    public void ProcessPurchase(string productId) {
        foreach (TWButton b in disableForFree) {
            b.enable();
        }
    }

    void nextColor() {
        UnityClickEvent.UpLoadTDEvent("poker colour", "Event");
        // A new palette changes card colours, so the sample cards and the suit label colour are
        // rebuilt.
        colorPaletteManager.nextPalette();
        updateCardArt();

        Debug.Log("1");
    }

    void nextBackground() {
        UnityClickEvent.UpLoadTDEvent("background", "Event");
        backgroundManager.nextPattern();
        updateCardArt();
    }

    void nextCardBack() {
        UnityClickEvent.UpLoadTDEvent("poker background", "Event");
        colorPaletteManager.nextBackPalette();
        updateCardArt();
    }

    void nextAmbient() {
        // AudioManager advances the ambient track; the label is then re-read from curAmbient.
        AudioManager.NextAmbient();
        setAmbientText();
    }

    void setAmbientText() {
        // maxAmbient is tested first and means no track; 0, 1 and 2 name tracks, and any other
        // value leaves the old text, which is only resized.
        if (AudioManager.curAmbient == AudioManager.maxAmbient) {
            // Each branch inserts a rich-text colour tag so the value is tinted apart from the
            // localised caption.
            TMP_ambientAudio.text = LocalizationText.Instance.GetText("ambientaudio") + " <#943572FF>" + LocalizationText.Instance.GetText("none");
        } else if (AudioManager.curAmbient == 0) {
            TMP_ambientAudio.text = LocalizationText.Instance.GetText("ambientaudio") + " <#943572FF>" +  LocalizationText.Instance.GetText("ocean");
        } else if (AudioManager.curAmbient == 1) {
            TMP_ambientAudio.text = LocalizationText.Instance.GetText("ambientaudio") + " <#943572FF>" + LocalizationText.Instance.GetText("creek");
        } else if (AudioManager.curAmbient == 2) {
            TMP_ambientAudio.text = LocalizationText.Instance.GetText("ambientaudio") + " <#943572FF>" + LocalizationText.Instance.GetText("rainstorm");
        }
        LocalizationText.Instance.SetTextSize(TMP_ambientAudio);
    }

    void setClockModeText() {
        // Modes run 0, 1, 2 through toggleClockMode; a value outside that range leaves the old
        // text.
        if (manager.clockMode == 0) {
            TMP_clockMode.text = LocalizationText.Instance.GetText("clock") + " <#943572FF>" + LocalizationText.Instance.GetText("none");
        } else if (manager.clockMode == 1) {
            TMP_clockMode.text = LocalizationText.Instance.GetText("clock") + " <#943572FF>" + LocalizationText.Instance.GetText("timer");
        } else if (manager.clockMode == 2) {
            TMP_clockMode.text = LocalizationText.Instance.GetText("clock") + " <#943572FF>" + LocalizationText.Instance.GetText("clocks");
        }
        LocalizationText.Instance.SetTextSize(TMP_clockMode);
    }

    void setHapticsText() {
        // Haptics are treated as two levels, 0 for off and 2 for on; any other amount leaves the
        // label as it was.
        int curHaptics = AudioManager.GetHapticsAmt();
        if (curHaptics == 0) {
            TMP_haptics.text = LocalizationText.Instance.GetText("haptics") + LocalizationText.Instance.GetText("off");
        } else if (curHaptics == 2) {
            TMP_haptics.text = LocalizationText.Instance.GetText("haptics") + LocalizationText.Instance.GetText("on");
        }
        LocalizationText.Instance.SetTextSize(TMP_haptics);
    }

    /// <summary>
    /// Sets the big/small numbers label, re-runs setupCardArt on each sample card, and tints the
    /// suit label from the current palette's suits list indexed by the chosen suit, so that list
    /// needs at least five entries while the suit cycles 0 to 4.
    /// </summary>
    void updateCardArt() {
        if (manager.bigNumbers) {
            TMP_bigNumbers.text = LocalizationText.Instance.GetText("usebig");
        } else {
            TMP_bigNumbers.text = LocalizationText.Instance.GetText("usesmall");
        }
        LocalizationText.Instance.SetTextSize(TMP_bigNumbers);
        foreach (CardInfo c in sampleCards) {
            c.setupCardArt();
        }
        TMP_suit.color = colorPaletteManager.palettes[colorPaletteManager.curPalette].suits[manager.singleSuitSuit];
    }

    void toggleBigNumbers() {
        manager.bigNumbers = !manager.bigNumbers;
        updateCardArt();
        // Stored and saved at once so the choice survives a restart.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("bigNumbers", manager.bigNumbers);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    void toggleSingleSuit() {
        // Cycles 0 to 4: at 4 the increment gives 5, which wraps to 0.
        manager.singleSuitSuit++;
        if (manager.singleSuitSuit == 5) {
            manager.singleSuitSuit = 0;
        }
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("singleSuitSuit", manager.singleSuitSuit);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        // Label text and colour are refreshed directly instead of through updateCardArt, so the
        // sample cards are not rebuilt here.
        TMP_suit.text = Convert.ToChar(67 + manager.singleSuitSuit) + "";
        TMP_suit.color = colorPaletteManager.palettes[colorPaletteManager.curPalette].suits[manager.singleSuitSuit];
        UnityClickEvent.UpLoadTDEvent("ex colour", "Event");
        Debug.Log("4");
    }

    void toggleConserveBattery() {
        // Conserve battery caps the frame rate at 30; otherwise it is 60.
        manager.conserveBattery = !manager.conserveBattery;
        if (manager.conserveBattery) {
            TMP_conserveBattery.text = LocalizationText.Instance.GetText("conservebattery") + "  <#943572FF>" + LocalizationText.Instance.GetText("on");
            Application.targetFrameRate = 30;
        } else {
            TMP_conserveBattery.text = LocalizationText.Instance.GetText("conservebattery") + " <#943572FF>" + LocalizationText.Instance.GetText("off");
            Application.targetFrameRate = 60;
        }
        LocalizationText.Instance.SetTextSize(TMP_conserveBattery);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("conserveBattery", manager.conserveBattery);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    void toggleClockMode() {
        // Cycles 0, 1, 2: at 2 the increment gives 3, which wraps to 0.
        manager.clockMode++;
        if (manager.clockMode == 3) {
            manager.clockMode = 0;
        }
        setClockModeText();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("clockMode", manager.clockMode);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    void toggleHaptics() {
        // Flips between 2 and 0; any level other than 2, including unexpected ones, becomes 2.
        // Keeping the level is left to AudioManager.
        int curHaptics = AudioManager.GetHapticsAmt();
        if (curHaptics == 2) {
            AudioManager.SetHapticsAmt(0);
        } else {
            AudioManager.SetHapticsAmt(2);
        }
        setHapticsText();
    }

    /// <summary>
    /// Exactly one of the two page objects is active after either call.
    /// </summary>
    void gotoPage1() {
        page1.SetActive(true);
        page2.SetActive(false);
    }

    void gotoPage2() {
        page1.SetActive(false);
        page2.SetActive(true);
    }
}
