/*
 * Holds static layout offsets, spacings and scales that Awake fills for one of three screen kinds:
 * iPhone X, other full-screen devices, and the rest. Other scripts read these statics directly, so
 * they must do so after this Awake runs, or they get the field initializers or zero. The
 * full-screen and default branches differ only in topBarY and notifierShowAdjust.
 */
using UnityEngine;

public class iPhoneXAdjust : MonoBehaviour
{
    /// <summary>
    /// Cached result of the platform check; only Awake reads it.
    /// </summary>
    static bool iPhoneX = false;

    /// <summary>
    /// Overwritten in every branch, so the initializer matters only before Awake.
    /// </summary>
    public static float optionsCardsScale = 1.0f;
    /// <summary>
    /// menuCardLayoutAdjust, menuTitleCardLayoutAdjust and pauseMenuOverlay are assigned only in
    /// the iPhone X branch, so elsewhere they keep their previous value, which is zero at startup.
    /// </summary>
    public static float menuCardLayoutAdjust;
    public static float menuTitleCardLayoutAdjust;

    public static float optionsCardsX, optionsCardsY;
    public static int optionsHideY;

    public static float topBarY;
    public static float botBarY;

    public static float foundationSpacing;
    public static float tableauSpacing;
    public static float boosterSpacing;
    public static float reinforcementSpacing;
    public static float dealPileSpacing;

    /// <summary>
    /// All three branches replace this with 1.1, so 1.061007 is seen only before Awake.
    /// </summary>
    public static float botBarButtons=1.061007f;

    public static float pauseMenuOverlay;
    public static float gameEndOverlay;

    public static float notifierShowAdjust;
    public static float notifierHideAdjust;
    
    public static float purchaseMenuTabY;
    public static float purchaseMenuInY;
    public static float purchaseMenuOutY;

    public static float moreGamesY;

    void Awake()
    {
        // The iPhone X check comes first, so a device that also counts as full screen gets the
        // iPhone X values.
        iPhoneX = Platform.isiPhoneX();
        
        if (iPhoneX)
        {
            menuCardLayoutAdjust = -1;
            menuTitleCardLayoutAdjust = -0.5f;

            optionsCardsX = -0.14f;
            optionsCardsY = -0.3f;
            optionsCardsScale = 1.3f;
            optionsHideY = 10;
            
            topBarY = -0.7f;
            botBarY = 1.75f;

            foundationSpacing = 0.82f;
            tableauSpacing = 0.82f;
            reinforcementSpacing = 0.45f;
            boosterSpacing = 0.45f;
            dealPileSpacing = -0.8f;

            botBarButtons = 1.1f;

            pauseMenuOverlay = 0.2f;
            gameEndOverlay = 0.2f;
            
            notifierShowAdjust = -0.18f;
            notifierHideAdjust = 0.5f;
            
            purchaseMenuTabY = -1;
            purchaseMenuInY = -2.64f;
            purchaseMenuOutY = 0.6f;

            moreGamesY = 1f;
        }else if(Platform.isFullScreen()){
            optionsCardsX= -0.14f;
            optionsCardsY = 0.2f;
            optionsCardsScale = 1.0f;
            optionsHideY = 10;

            topBarY = -0.8f;
            botBarY = 1f;
            
            foundationSpacing = 0.11f;
            tableauSpacing = 0.13f;
            // The chained assignment gives both spacings 1.15.
            reinforcementSpacing=boosterSpacing=1.15f;
            dealPileSpacing = -0.8f;
            
            botBarButtons = 1.1f;

            
            gameEndOverlay = 0.7f;
            
            notifierShowAdjust = -1.4f;
            notifierHideAdjust = 0.5f;
            
            purchaseMenuTabY = -1;
            purchaseMenuInY = 0f;
            purchaseMenuOutY = 0.6f;
            moreGamesY = 1f;
        }else{
            optionsCardsX= -0.14f;
            optionsCardsY = 0.2f;
            optionsCardsScale = 1.0f;
            optionsHideY = 10;
            
            topBarY = 0;
            botBarY = 1f;
            
            foundationSpacing = 0.11f;
            tableauSpacing = 0.13f;
            reinforcementSpacing=boosterSpacing=1.15f;
            dealPileSpacing = -0.8f;
            
            botBarButtons = 1.1f;

            gameEndOverlay = 0.7f;

            notifierShowAdjust = -0.18f;
            notifierHideAdjust = 0.5f;
            
            purchaseMenuTabY = -1;
            purchaseMenuInY = 0;
            purchaseMenuOutY = 0.6f;
            moreGamesY = 1f;
        }
    }
}
