/*
 * Wraps ad state for interstitial, rewarded-video and banner ads behind callbacks and flags. init
 * stores the purchase and cache settings and resets the readiness flags. The event methods then
 * update interstitialReady, rewardedReady and displayingAd and invoke the matching callback,
 * skipping any callback left null. Callers read the public flags and should assign callbacks
 * before the events fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ISAdHandler : MonoBehaviour {
	
	public System.Action onInterstitialStart;
	public System.Action onInterstitialEnd;
	public System.Action onInterstitialFail;
	public System.Action updateInterstitialReady;
	
	public System.Action onVideoStart;
	public System.Action onVideoEnd;
	public System.Action onVideoReward;
	public System.Action onVideoFail;
	public System.Action updateVideoNotReady;
	public System.Action updateVideoReady;
	
	public System.Action onBannerStart;
	public System.Action onBannerEnd;
	public bool interstitialReady;
	public bool rewardedReady;
	public bool displayingAd;
	private ObscuredBool inited;
	private ObscuredBool initedBanners;
	private ObscuredBool loadingInterstitial;
	private ObscuredBool videoNeedsInit;
	
	//--------
	private ObscuredString info;
	private ObscuredBool purchased;
	private ObscuredBool disableCache;
	private float lastBannerDisplayTime;
	/// <summary>
	/// Listeners must be assigned before this call, or they miss the not-ready notification it
	/// fires.
	/// </summary>
	public void init (string info, bool purchased, bool disableCache) {
		this.info = info;
		this.purchased = purchased;
		this.disableCache = disableCache;
		inited = true;
		interstitialReady = false;
		loadingInterstitial = false;
		rewardedReady = false;
		displayingAd = false;
		updateObjectsWhenRewardedNotReady();
		if(!this.purchased){
		}else{
            // videoNeedsInit changes only when purchased is true; otherwise it keeps its earlier
            // value.
            videoNeedsInit = this.disableCache;
        }
		registerRewardedEvents();
		registerInterstitialEvents();
	}
	public void initBanners(bool iPad, bool top){
	}
	public void updatePurchased(bool p){
		purchased = p;
	}

	public void showBannerAd(){
	}
	public void hideBannerAd(){
	}
	public void showRewardedAd(){
	}
	public void showInterstitial(){
	}
	public void cacheVideo(){
	}
	void OnApplicationPause(bool isPaused) {
	}
	
	//---------
	void registerRewardedEvents(){
	}
	void registerInterstitialEvents(){
	}
	void updateObjectsWhenRewardedNotReady(){
		if(updateVideoNotReady != null){
			updateVideoNotReady();
		}
    }
	void updateObjectsWhenRewardedReady(){
		if(updateVideoReady != null){
			updateVideoReady();
		}
	}
	void RewardedVideoAdOpenedEvent(){
		displayingAd = true;
		if(onVideoStart != null){
			onVideoStart();
		}
	}
    void RewardedVideoAdClosedEvent(){
		displayingAd = false;
		if(onVideoEnd != null){
			onVideoEnd();
		}
	}
    /// <summary>
    /// true fires updateVideoReady and false fires updateVideoNotReady, so listeners can toggle
    /// rewarded-video UI.
    /// </summary>
    void RewardedVideoAvailabilityChangedEvent(bool available){
		rewardedReady = available;
		if(rewardedReady){
			updateObjectsWhenRewardedReady ();
		}else{
			updateObjectsWhenRewardedNotReady ();
		}
	}
    void RewardedVideoAdStartedEvent(){
	}
    void RewardedVideoAdEndedEvent(){
	}

    /// <summary>
    /// The callback runs before the flags are cleared, so onInterstitialEnd still sees displayingAd
    /// as true.
    /// </summary>
    void InterstitialAdClosedEvent(){
		if(onInterstitialEnd != null){
			onInterstitialEnd();
		}
		displayingAd = false;
		interstitialReady = false;
		loadingInterstitial = false;
	}
	/// <summary>
	/// Readiness also clears loadingInterstitial.
	/// </summary>
	void InterstitialAdReadyEvent(){
		interstitialReady = true;
		loadingInterstitial = false;
		Debug.Log("ADS: interstitial ready");
		if(updateInterstitialReady != null){
			updateInterstitialReady();
		}
	}
    void InterstitialAdOpenedEvent(){
		displayingAd = true;
		if(onInterstitialStart != null){
			onInterstitialStart();
		}
	}
	
	/// <summary>
	/// Must be started with StartCoroutine; after waitTime seconds it calls the method named func
	/// on this GameObject through SendMessage.
	/// </summary>
	IEnumerator launchFunctionIn(float waitTime, string func){
		yield return new WaitForSeconds(waitTime);
		this.gameObject.SendMessage(func);
	}
}
