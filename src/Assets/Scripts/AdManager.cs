/*
 * Shows interstitial and banner ads only while the purchase manager reports no purchase, and
 * passes video requests to UnityHelper. Start copies that state into showAds and attaches the
 * ISAdHandler. reInitShowAds re-reads the state, closes any banner and forwards it to that
 * handler, so it needs Start to have run first.
 */
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public PurchaseManager manager;
    public ServerSettingsManager settings;
    public UpDownManager game;
    public FreeplayRewardsCard rewardsCard;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool showAds;
 
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt levelsSinceLastAd;


    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool showingAd;
    public ISAdHandler ads;

    // Use this for initialization
    void Awake()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
        showAds = !manager.isPurchased();
        levelsSinceLastAd = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("levelsSinceLastAd", 0);
        ads = gameObject.AddComponent<ISAdHandler>();
    }

    public void reInitShowAds()
    {
        showAds = !manager.isPurchased();
        UnityHelper.Unity_CloseBannerAD();
        ads.updatePurchased(manager.isPurchased());
    }

    public void ShowInterstitial ()
    {
        if (!showAds)
        {
            return;
        }

        // An ad shows only while showingAd is set, and clearing it afterwards gives one ad per set
        // flag, each also granting a stamp and zeroing the game timer.
        if (showingAd)
        {
            Debug.Log("==========================+++++++POPAD" + DateTime.Now);
            UnityHelper.Unity_PopAD();
            rewardsCard.getStamp();
            showingAd = false;
            UpDownManager.Instance.timer = 0;
        }
    }

    public void ShowBanner()
    {
        if(!showAds)
        {
            return;
        }
        UnityHelper.Unity_BannerAD();
    }

    public bool GetRewardedVideoAvailable()
    {
        return UnityHelper.AdVdioSwitch;
    }

    public void ShowRewardedVideo(string type)
    {
        Debug.Log("[ADSManager] Show rewarded video.");
        UnityHelper.Unity_PlayVideoAD(type);
    }
}
