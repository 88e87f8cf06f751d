/*
 * Runs the main menu's animated screens with LeanTween: the title card, a column of menu cards, an
 * exit menu and a "more games" panel. The flow goes from showMenuChoice (the title card with the
 * mode buttons) through transitionFromChoiceMenu to showMenu, which lays out the cards;
 * backToMenuOptions reverses this. goToNumberedDeals and backFromNumberDecks switch to and from
 * the numbered-deals view. Each screen registers its back action with NoodleBackHandler and keeps
 * back input off until its tweens finish. The expanded card index is stored in ObscuredPrefs under
 * "lastOpenedSection"; expandCard writes it and showMenu reads it back.
 */
using UnityEngine;
using System.Collections;
using Library.Scripts.UI.DisplayCollection;
using PridaLia;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class MainMenuManager : Singleton<MainMenuManager>
{
    public GameObject titleCard;
    public GameObject titleCardOptions;
    public GameObject titleCardAchievements;
    public GameObject titleCardBack;
    public GameObject modeButtons;
    public MenuCardObject[] menucards;
    public DisplayableItem numberedDealsDisplay;
    public GameObject mainMenuContent;
    public AnimationCurve cardCurve;
    public GameObject exitMenu;
    public bool visible = false;
    public TextMeshPro freeplaySingle;
    public TextMeshPro freeplayFive;
    public PurchaseManager purchaseManager;
    public StoreKitManager storekitManager;
    public iCloudHandler iCloud;
    public GameObject moreGames;
    public TWButton moreGamesButton;
    public NumberedDecksDisplayableItem numberedDeckView;
    void Start()
    {
        Debug.Log("Start===========================================");
        // The display is set visible and then hidden right away, so it starts out hidden.
        numberedDealsDisplay.visible = true;
        numberedDealsDisplay.visible = false;
    }
    void Update()
    {
        if (iCloud.mainMenuNeedsUpdate)
        {
            // The flag is cleared before the refresh, so each change reported by iCloud refreshes
            // the cards only once.
            iCloud.mainMenuNeedsUpdate = false;
            for (int x = 0; x < menucards.Length; ++x)
            {
                menucards[x].updateData();
            }
        }
    }
    public void backFromNumberDecks()
    {
        // Back input stays off until showMenuChoice finishes moving the title card, because its
        // completion callback turns it back on.
        NoodleBackHandler.instance.backEnabled = false;
        numberedDeckView.visible = false;
        showMenuChoice(0.25f);
    }
    //从最开始到首页的方法
    public void showMenuChoice(float delay = 0f)
    {
        NoodleBackHandler.instance.ClearStack();
        mainMenuContent.SetActive(true);

        // The title card's resting Y is the base value plus the iPhone X adjustment, lowered by
        // 0.85 unless the screen is 1125x2436 or about 3:4 (or an iPad). For example, a 1080x1920
        // screen has a ratio of 0.5625, so it gets the 0.85 drop.
        float cardStarty = 1.219623f + iPhoneXAdjust.menuTitleCardLayoutAdjust;

        bool is18_9Device = Screen.width == 1125 && Screen.height == 2436;
        bool is4_3Device = Mathf.Approximately((float)Screen.width / Screen.height, 0.75f) || SystemInfo.deviceModel.Contains("iPad");
        if (!is18_9Device && !is4_3Device)
            cardStarty -= 0.85f;

        // The title card and the cards are first snapped below the screen at scale 8, so the tween
        // below slides them up and shrinks them into place.
        titleCard.transform.localPosition = titleCard.transform.localPosition.MoveYTo(-16.780376f);
        titleCard.transform.localScale = new Vector3(8f, 8f, 8f);
        foreach (var x in menucards)
        {
            x.transform.localPosition = x.transform.localPosition.MoveYTo(x.expandedY - 18f);
            x.transform.localScale = new Vector3(8f, 8f, 8f);
        }
        titleCardOptions.SetActive(false);
        titleCardAchievements.SetActive(false);

        // This screen places the title at cardStarty - 1, one unit below where showMenu puts it.
        LeanTween.moveLocalY(titleCard, cardStarty - 1, 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutExpo).setOnComplete(() =>
        {
            NoodleBackHandler.instance.backEnabled = true;
        }
        );
        LeanTween.scale(titleCard, new Vector3(4.98f, 4.98f, 4.98f), 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutExpo);
        StartCoroutine(playDealAfterDelay(delay + .2f));
    }
    public void transitionFromChoiceMenu()
    {
        UnityClickEvent.UpLoadTDEvent("standardgame", "Event");
        showMenu(0, true);
        modeButtons.SetActive(false);
    }
    public void goToNumberedDeals()
    {
        UnityClickEvent.UpLoadTDEvent("numbereddecks", "Event");
        // The back action is pushed before the title drops. The menu content is turned off only
        // once the drop tween completes.
        storekitManager.onInit.Invoke();
        NoodleBackHandler.instance.PushToBackStack(backFromNumberDecks);
        NoodleBackHandler.instance.backEnabled = false;
        LeanTween.moveLocalY(titleCard, -16.780376f, 0.3f).setOnStart(() =>
        {
            AUDIO.AudioManager.PlayDrop();
        }).setOnComplete(() =>
        {
            mainMenuContent.SetActive(false);
            NoodleBackHandler.instance.backEnabled = true;
        }).setDelay(0).setEase(LeanTweenType.easeInExpo);
        numberedDealsDisplay.visible = true;
    }
    public void backToMenuOptions()
    {
        if (titleCard.gameObject.activeSelf)
        {
            return;
        }
        // The back stack is popped first, so the backToMenuOptions entry that showMenu pushed is
        // removed before the choice screen comes back.
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.backEnabled = false;
        float cardStarty = 1.219623f + iPhoneXAdjust.menuTitleCardLayoutAdjust;

        bool is18_9Device = Screen.width == 1125 && Screen.height == 2436;
        bool is4_3Device = Mathf.Approximately((float)Screen.width / Screen.height, 0.75f) || SystemInfo.deviceModel.Contains("iPad");
        if (!is18_9Device && !is4_3Device)
            cardStarty -= 0.85f;
        float cardDelay = 0f;
        // Cards drop in reverse order, 0.01 s apart. With 3 cards, cardDelay ends at 0.03, so the
        // title card starts rising at 0.33 s.
        for (int x = menucards.Length - 1; x >= 0; --x)
        {
            LeanTween.moveLocalY(menucards[x].gameObject, (menucards[x].expanded ? menucards[x].expandedY : menucards[x].normalY) - 18f, 0.3f).setOnStart(() =>
            {
            }).setDelay(cardDelay).setEase(LeanTweenType.easeInExpo);
            cardDelay += .01f;
        }

        storekitManager.hideTab();
        titleCardOptions.SetActive(false);
        titleCardAchievements.SetActive(false);
        LeanTween.moveLocalY(titleCard, cardStarty - 1, 0.5f).setDelay(cardDelay + .3f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() =>
        {
            NoodleBackHandler.instance.backEnabled = true;
        }
        );
        modeButtons.SetActive(true);
        hideMoreGames(cardDelay);
    }
    public void showSeededMenu(float delay = 0f)
    {
        // The delay argument is ignored; this only forwards to goToNumberedDeals.
        goToNumberedDeals();
    }
    public void ShowExitMenu()
    {
        // The exit menu opens only while the card menu is showing; otherwise the request is just
        // logged.
        if (visible)
        {
            hideMenu();
            exitMenu.SetActive(true);
            exitMenu.transform.position = exitMenu.transform.position.MoveYTo(-10.25f);
            // Any running exit-menu tween is cancelled first, so a hide still in progress cannot
            // fight this show.
            LeanTween.cancel(exitMenu);
            LeanTween.moveY(exitMenu, .87f + iPhoneXAdjust.pauseMenuOverlay, 0.2f).setEase(LeanTweenType.easeInOutExpo).setOnComplete(() =>
            {
                NoodleBackHandler.instance.backEnabled = true;
            });
        }
        else
        {
            Debug.Log("Visible！！！False");
        }
    }

    public void QuitGame()
    {
        Debug.Log("QuitGame");
        Application.Quit();
    }

    public void HideExitMenu()
    {
        Debug.Log("HideExitMenu");
        // showMenu is called with its defaults (delay 0, coming from the choice menu), so the
        // title card only moves and is not rescaled.
        showMenu();
        LeanTween.cancel(exitMenu);
        LeanTween.moveY(exitMenu, -10.25f, 0.2f).setEase(LeanTweenType.easeInExpo).setOnComplete(() =>
        {
            exitMenu.SetActive(false);
            NoodleBackHandler.instance.backEnabled = false;
        });
    }
    public void showMenu(float delay = 0, bool transitionFromChoiceMenu = true)
    {
        NoodleBackHandler.instance.ClearStack();
        NoodleBackHandler.instance.PushToBackStack(backToMenuOptions);
        NoodleBackHandler.instance.backEnabled = false;
        titleCardOptions.SetActive(true);
        titleCardAchievements.SetActive(true);
        visible = true;
        // The stored section index decides the layout. For example, with index 1 and 3 cards,
        // cards 0 and 1 are expanded, only card 1's buttons are active, and card 2 stays
        // collapsed.
        int index = ObscuredPrefs.GetInt("lastOpenedSection", 0);
        mainMenuContent.SetActive(true);
        if (purchaseManager.isPurchased())
        {
            freeplaySingle.text = freeplayFive.text = string.Empty;
        }
        LocalizationText.Instance.SetTextSize(freeplaySingle);
        for (int x = 0; x < menucards.Length; ++x)
        {
            menucards[x].updateData();
            menucards[x].expanded = x <= index;
            menucards[x].setButtonsActive((index == x));
        }
        // When not coming from the choice menu, the title card is snapped off-screen here so that
        // it rises and scales like it does in showMenuChoice.
        if (!transitionFromChoiceMenu)
        {
            titleCard.transform.localPosition = titleCard.transform.localPosition.MoveYTo(-16.780376f);
            titleCard.transform.localScale = new Vector3(8f, 8f, 8f);
            modeButtons.SetActive(false);
        }
        foreach (var x in menucards)
        {
            x.transform.localPosition = x.transform.localPosition.MoveYTo((x.expanded ? x.expandedY : x.normalY) - 18f);
            x.transform.localScale = new Vector3(8f, 8f, 8f);
        }

        float cardStarty = 1.219623f + iPhoneXAdjust.menuTitleCardLayoutAdjust;

        bool is18_9Device = Screen.width == 1125 && Screen.height == 2436;
        bool is4_3Device = Mathf.Approximately((float)Screen.width / Screen.height, 0.75f) || SystemInfo.deviceModel.Contains("iPad");
        if (!is18_9Device && !is4_3Device)
            cardStarty -= 0.85f;
        else if(is4_3Device == true)
            cardStarty -= 0.55f;
        if (transitionFromChoiceMenu)
        {
            LeanTween.moveLocalY(titleCard, cardStarty, 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutExpo);
        }
        else
        {
            LeanTween.moveLocalY(titleCard, cardStarty, 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutExpo);
            LeanTween.scale(titleCard, new Vector3(4.98f, 4.98f, 4.98f), 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutExpo);
            StartCoroutine(playDealAfterDelay(delay + .2f));
            // The cards start 0.2 s later so they follow the title card's entrance.
            delay += 0.2f;
        }
        foreach (var x in menucards)
        {
            // Each card rises over 0.8 s along cardCurve, 0.1 s after the one before. From the
            // choice menu with 3 cards, they start at 0, 0.1 and 0.2 s, and the more-games panel
            // starts at 0.3 s.
            LeanTween.moveLocalY(x.gameObject, (x.expanded ? x.expandedY : x.normalY) + iPhoneXAdjust.menuCardLayoutAdjust, 0.8f).setDelay(delay).setEase(cardCurve);
            LeanTween.scale(x.gameObject, new Vector3(4.98f, 4.98f, 4.98f), 0.8f).setDelay(delay).setEase(LeanTweenType.easeOutExpo);
            StartCoroutine(playDealAfterDelay(delay + .6f));
            delay += 0.1f;
        }
        showMoreGames(delay);
        if (!purchaseManager.isPurchased())
        {
            //ShowbannerAd
            StartCoroutine(ShowBannerDelay());

        }
    }
    /// <summary>
    /// A pending banner request is dropped if hideMenu runs within these 2 s, because hideMenu
    /// calls StopAllCoroutines.
    /// </summary>
    IEnumerator ShowBannerDelay()
    {
        yield return new WaitForSeconds(2f);
        UnityHelper.Unity_BannerAD();
    }

    void showMoreGames(float delay)
    {
        // The more-games button is enabled only once the panel settles; hideMoreGames disables it
        // right away.
        LeanTween.moveLocalY(moreGames, 6.54f + iPhoneXAdjust.moreGamesY, 0.8f).setDelay(delay).setEaseOutElastic().setOnComplete(() =>
        {
            moreGamesButton.enable();
        });
    }
    private IEnumerator playDealAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        AUDIO.AudioManager.PlayDeal();
    }
    public void hideMenu(float delay = 0)
    {
        visible = false;
        // Stopping the coroutines cancels deal sounds and the banner request still queued by
        // showMenu.
        StopAllCoroutines();
        float cardDelay = delay;
        for (int x = menucards.Length - 1; x >= 0; --x)
        {
            LeanTween.moveLocalY(menucards[x].gameObject, (menucards[x].expanded ? menucards[x].expandedY : menucards[x].normalY) - 18f, 0.3f).setOnStart(() =>
            {
            }).setDelay(cardDelay).setEase(LeanTweenType.easeInExpo);
            cardDelay += .01f;
        }
        // The title drops only after every card's staggered start, and the menu content is turned
        // off when that drop completes.
        LeanTween.moveLocalY(titleCard, -16.780376f, 0.3f).setOnStart(() =>
       {
           AUDIO.AudioManager.PlayDrop();
       }).setOnComplete(() =>
       {
           mainMenuContent.SetActive(false);
       }).setDelay(cardDelay).setEase(LeanTweenType.easeInExpo);
        hideMoreGames(cardDelay);
    }

    void hideMoreGames(float delay)
    {
        moreGamesButton.disable();
        LeanTween.moveLocalY(moreGames, 9f, 0.8f).setDelay(delay);
    }
    /// <summary>
    /// Every card up to and including the chosen one is expanded and every later card is collapsed,
    /// which matches showMenu's rule of expanding cards whose index is at most the stored one. For
    /// example, choosing card 1 of 3 expands cards 0 and 1, collapses card 2 and stores 1. If the
    /// card is not in menucards, all cards expand and nothing is saved.
    /// </summary>
    public void expandCard(MenuCardObject cardToExpand)
    {
        bool didHit = false;
        int idx = 0;
        foreach (var x in menucards)
        {
            if (didHit)
            {
                LeanTween.moveLocalY(x.gameObject, x.normalY + iPhoneXAdjust.menuCardLayoutAdjust, 0.3f).setEase(LeanTweenType.easeOutExpo);
                x.expanded = false;
            }
            else
            {
                LeanTween.moveLocalY(x.gameObject, x.expandedY + iPhoneXAdjust.menuCardLayoutAdjust, 0.3f).setEase(LeanTweenType.easeOutExpo);
                x.expanded = true;
            }
            if (x == cardToExpand)
            {
                didHit = true;
                x.setButtonsActive(true);
                ObscuredPrefs.SetInt("lastOpenedSection", idx);
                ObscuredPrefs.Save();
            }
            else
            {
                x.setButtonsActive(false);
            }
            ++idx;
        }
    }
}
