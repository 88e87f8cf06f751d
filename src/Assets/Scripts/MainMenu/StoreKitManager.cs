/*
 * Runs the in-app purchase flow and the purchase pitch UI. BuyProductID raises the blocker and
 * passes the product id to UnityHelper billing. Success arrives through UnityHelper's event or the
 * IStoreListener callback, and both paths end in ProcessPurchase(string), which lowers the blocker
 * and unlocks the full game or a numbered deck. The unlock flag is the one
 * PurchaseManager.isPurchased reads, and that flag decides whether the pitch button is shown.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using PridaLia;
using Library.Scripts.Utils;

public class StoreKitManager : Singleton<StoreKitManager>, IStoreListener {

    /// <summary>
    /// Same key PurchaseManager.isPurchased reads, so writing it here changes that answer.
    /// </summary>
    public const string UnlockedFullGameId = "100GamesWon";
    public static string kProductIDFullGameUnlock = "fullgameunlock";

    public MainMenuManager      mainMenu;
    public PurchasingBlock      blocker;
    public PurchaseManager      purchaseManager;
    public AdManager            adManager;
    public GameObject           purchaseMenu;
    public bool                 showingTab;
    public TMPro.TextMeshPro    costButtonText;
    public TMPro.TextMeshPro    buyText;
    public TWButton             button1;
    public TWButton             button2;
    public GameObject           thanksText;
    public GameObject           pitchButton;

    /// <summary>
    /// Static, so IsInitialized and getProductPrice see the store set by OnInitialized; both stay
    /// null until then.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private IStoreController controller;
    private IExtensionProvider extensions;
    
    public static bool          showingMenu;

    /// <summary>
    /// Invoked at the end of Start and again when the store initialises, so subscribers can run
    /// twice.
    /// </summary>
    public Action               onInit;

    public static bool FullGameUnlocked => EventPrefs.GetBool(UnlockedFullGameId, false);

    protected override void Awake() {
        base.Awake();
        showingTab = false;
    }

    void Start() {
        
        UnityHelper.OnPurchaseSucceed += ProcessPurchase;
        UnityHelper.OnPurchaseFailed += OnpurchaseFailed;
        // Start always hides the pitch button first, then shows it again only if showTab has
        // already marked the tab as showing.
        hidePitchButton();

        button1.enable();
        button2.enable();
        setText();
        if (showingTab) {
            if (!pitchButton.activeSelf) {
                showPitchButton();
            }
        }
        onInit?.Invoke();
    }

    public void InitializePurchasing() {
        // If we have already connected to Purchasing ...
        if (IsInitialized()) {
            // ... we are done here.
            return;
        }
    }

    public bool IsInitialized() {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId) {
        // The blocker stays up until ProcessPurchase or a failure handler hides it.
        blocker.show();
        UnityHelper.Unity_Billing(productId);
    }

    // Restore purchases previously made by this customer.
    public void RestorePurchases() {
        UnityHelper.Unity_Restore();
    }

    // 
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        button1.enable();
        button2.enable();
        setText();
        if (showingTab) {
            if (!pitchButton.activeSelf) {
                showPitchButton();
            }
        }
        onInit?.Invoke();
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Store callback path: takes the product id, runs the shared handler and tells Unity IAP the
    /// purchase is complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        blocker.hide();
        string productId = args.purchasedProduct.definition.id;
        ProcessPurchase(productId);
        return PurchaseProcessingResult.Complete;
    }

    public void ProcessPurchase(string productId) {
        blocker.hide();
        // The full-game id is matched exactly and deck products by prefix; an id matching neither
        // only lowers the blocker.
        if (productId == kProductIDFullGameUnlock) {
            unlockedFullGame();
        } else if (productId.StartsWith("com.zalmevel.flipflopsolitaire.200decksunlocked")) {
            // The text after the deck prefix must be an integer deck id: the prefix followed by 12
            // unlocks deck 12, while a non-numeric tail logs an error and unlocks nothing.
            string stillIntPortion = productId.Substring("com.zalmevel.flipflopsolitaire.200decksunlocked".Length);
            if (int.TryParse(stillIntPortion, out int deckId)) {
                NumberedDecksManager.Instance.unlockedDecks.Unlock(deckId);
            } else {
                Debug.LogError("com.zalmevel.flipflopsolitaire.200decksunlocked does not end with an integer for parsing.");
            }
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        blocker.hide();
    }

    /// <summary>
    /// Parameterless handler for UnityHelper's failure event; both failure paths only lower the
    /// blocker.
    /// </summary>
    public void OnpurchaseFailed() {
        blocker.hide();
    }

    public void unlockFullGame() {
        UnityClickEvent.UpLoadTDEvent("unlockFullGame2", "Event");
        BuyProductID(kProductIDFullGameUnlock);
    }

    /// <summary>
    /// Saves the flag before touching the UI, swaps both buy buttons for the thanks text, and has
    /// the ad manager re-initialise its ads.
    /// </summary>
    void unlockedFullGame() {
        EventPrefs.SetBool(UnlockedFullGameId, true);
        EventPrefs.Save();
        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);
        thanksText.SetActive(true);
        AUDIO.AudioManager.PlayNotificationSound();
        adManager.reInitShowAds();
    }

    public string getProductPrice(string product) {
        // Needs OnInitialized to have run, since m_StoreController is null before that.
        return m_StoreController.products.WithID(product).metadata.localizedPrice.ToString();
    }

    /// <summary>
    /// Reads the price string UnityHelper keeps per product id; unknown ids show "-".
    /// </summary>
    public string GetProductPrice(string product) {
        if (!UnityHelper.Instance.dicShopingId.ContainsKey(product)) {
            return "-";
        }
        return UnityHelper.Instance.dicShopingId[product];
    }

    public void setText() {
    }

    /// <summary>
    /// Acts only while the tab is not showing. If the game is unpurchased it shows the pitch button
    /// and marks the tab showing; otherwise it hides the button and leaves showingTab false, so a
    /// later call checks again.
    /// </summary>
    public void showTab() {
        if (!showingTab) {
            if (!purchaseManager.isPurchased()) {
                setText();
                showPitchButton();
                showingTab = true;
            } else {
                hidePitchButton();
            }
        }
    }

    public void showMenu() {
        // Back presses are blocked until the slide-in tween completes, and hideMenu is pushed so
        // back closes the menu.
        NoodleBackHandler.instance.backEnabled = false;

        NoodleBackHandler.instance.PushToBackStack(hideMenu);
        showingMenu = true;
        // The tab counts as hidden while the menu is open; hideMenu marks it showing again.
        showingTab = false;
        mainMenu.hideMenu(0f);
        UnityClickEvent.UpLoadTDEvent("unlockFullGame1", "Event");
        LeanTween.moveLocalY(purchaseMenu, -16f + iPhoneXAdjust.purchaseMenuInY, .5f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=> {
            NoodleBackHandler.instance.backEnabled = true;
        });
    }

    void hideMenu() {
        NoodleBackHandler.instance.PopStack();
        NoodleBackHandler.instance.backEnabled = false;
        showingMenu = false;
        // Slides the menu back to y 1 and picks the pitch button state from the purchase flag, so
        // the button is gone after a purchase.
        LeanTween.moveLocalY(purchaseMenu, 1, .5f).setEase(LeanTweenType.easeOutExpo); 
        if(!purchaseManager.isPurchased()) {
            showPitchButton();
        } else {
            hidePitchButton();
        }
        showingTab = true;
        mainMenu.showMenu(0.0f, true);
    }

    public void hideTab() {
        if (showingTab) {
            showingTab = false;
        }
        hidePitchButton();
    }

    void hidePitchButton() {
        pitchButton.transform.localScale = Vector3.zero;
        pitchButton.SetActive(false);
    }

    public void showPitchButton() {
        pitchButton.SetActive(true);
        // Appears at 0.2 scale; after 1.8 s a one-second punch rotation to -7 degrees on Z plays.
        pitchButton.transform.localScale = new Vector3(.2f, .2f, .2f);
        LeanTween.rotateZ(pitchButton, -7f, 1).setDelay(1.8f).setEase(LeanTweenType.punch);
    }
}
