/*
 * Shows a stamp card that gains one stamp per getStamp call and grants a freeplay coin when the
 * card is full. getStamp loads state through setupCard and animates the card in; the completion of
 * that tween runs doStamp, and doStamp's own completion runs stampComplete, which counts, awards
 * and saves. hide, run from the back stack or Escape, animates the card out. numStamps and
 * fiveSuitCoinNext copy their ObscuredPrefs values in setupCard and write them back in
 * stampComplete.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class FreeplayRewardsCard : MonoBehaviour {

	public UpDownManager manager;
	public MainMenuManager mainMenu;
	public NotificationManager notifications;

	[Header("-------------------------------------------------------------")]
	[Space(4)]
	public GameObject stampCardObject;
	public tk2dSprite backdrop;
	public TWButton hideButton;

	[Header("-------------------------------------------------------------")]
	[Space(4)]
	public GameObject[] stampObjects;
	public TextMeshPro[] stamps;

	public GameObject disableInfo;
	public GameObject fiveSuitInfo;
	public GameObject singleSuitInfo;

	/// <summary>
	/// Index of the next stamp slot; stampComplete resets it to 0 when it reaches
	/// stampObjects.Length, so the value it saves stays below the array length.
	/// </summary>
	ObscuredInt numStamps;
	/// <summary>
	/// Picks which coin the next full card grants; it flips after each award, so the two kinds
	/// alternate.
	/// </summary>
	ObscuredBool fiveSuitCoinNext;

	//---------------------------------------------------------------------------------------

	public void getStamp(){
		// Back navigation stays off until the card's scale tween ends, and hide is pushed so that
		// a later back press closes the card.
		NoodleBackHandler.instance.backEnabled = false;
		NoodleBackHandler.instance.PushToBackStack(hide);
		manager.paused = true;
		
		setupCard ();
		
		backdrop.gameObject.SetActive (true);
		hideButton.disable ();
		backdrop.color = new Color (0, 0, 0, 0);
		LeanTween.cancel (backdrop.gameObject);
		LeanTween.value (backdrop.gameObject, backdrop.color, new Color (0, 0, 0, 0.68f), 0.3f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (
			(Color val) => {
			backdrop.color = val;
		}
		);
		stampCardObject.SetActive (true);
		// The card starts 9 units lower at triple size, then rises and shrinks into place over
		// 0.5s after a 0.2s delay.
		stampCardObject.transform.localPosition = stampCardObject.transform.localPosition.MoveYTo(-9f);
		stampCardObject.transform.localScale = new Vector3 (3, 3, 3);
		LeanTween.moveLocalY (stampCardObject, 0f, 0.5f).setDelay (0.2f).setEase (LeanTweenType.easeOutExpo).setOnComplete (doStamp);
		
		LeanTween.scale (stampCardObject, new Vector3 (1f, 1f, 1f), 0.5f).setDelay (0.2f).setEase (LeanTweenType.easeOutExpo).setOnComplete (() => {
			NoodleBackHandler.instance.backEnabled = true;
		});
	}
	void setupCard(){
		numStamps = ObscuredPrefs.GetInt("numStamps", 0);
		fiveSuitCoinNext = ObscuredPrefs.GetBool ("fiveSuitCoinNext", false);

		fiveSuitInfo.SetActive (fiveSuitCoinNext);
		singleSuitInfo.SetActive (!fiveSuitCoinNext);
		
		for(int i=0;i<stampObjects.Length;i++){
			// Only the slots already earned are shown here; doStamp reveals the new one.
			stampObjects[i].SetActive(i<numStamps);
		}
		// The ad-disable hint appears only the first time, because its flag is set as soon as the
		// hint is shown.
		if (!ObscuredPrefs.GetBool ("AdDisableTutShown", false)) {
			disableInfo.SetActive (true);
			ObscuredPrefs.SetBool ("AdDisableTutShown", true);
		} else {
			disableInfo.SetActive (false);
		}
	}
	void doStamp(){
		stampObjects[numStamps].SetActive(true);

		// The stamp text starts transparent at triple size, then fades to full alpha while it
		// shrinks to normal size.
		stamps [numStamps].color = new Color(stamps [numStamps].color.r, stamps [numStamps].color.g, stamps [numStamps].color.b, 0);
		stampObjects [numStamps].transform.localScale = new Vector3 (3, 3, 3);
		LeanTween.value (stampObjects[numStamps], stamps[numStamps].color, new Color(stamps[numStamps].color.r, stamps[numStamps].color.g, stamps[numStamps].color.b, 1), 0.5f).setEase (LeanTweenType.easeOutCubic).setDelay(0.2f).setOnUpdate (
			(Color val) => {
			stamps[numStamps].color = val;
		}
		);
		LeanTween.scale(stampObjects[numStamps], new Vector3(1f,1f,1f), 0.5f).setDelay(0.2f).setEase (LeanTweenType.easeOutExpo).setOnComplete (stampComplete);
	}
	void stampComplete(){
		// The sound gets the 1-based stamp number because it is read before the increment below.
		AUDIO.AudioManager.PlayStamp(numStamps + 1);
		hideButton.enable ();

		numStamps++;
		if(numStamps == stampObjects.Length){
			if(fiveSuitCoinNext)
			{
				notifications.add ("+1 Freeplay for <#f1a81f>Five Suit</color> <b>!");
				int coins = ObscuredPrefs.GetInt ("fiveSuitCoins", 0);
				// A negative stored count is treated as zero, so -3 becomes 1.
				ObscuredPrefs.SetInt ("fiveSuitCoins", Mathf.Max (coins, 0) + 1);
			}
			else
			{
				notifications.add ("+1 Freeplay for <#f1a81f>Ex Single Suit</color> <b>!");
				int coins = ObscuredPrefs.GetInt ("exSingleSuitCoins", 0);
				ObscuredPrefs.SetInt ("exSingleSuitCoins", Mathf.Max (coins, 0) + 1);
			}
			fiveSuitCoinNext = !fiveSuitCoinNext;
			
			numStamps = 0;
		}
		
		ObscuredPrefs.SetInt ("numStamps", numStamps);
		ObscuredPrefs.SetBool ("fiveSuitCoinNext", fiveSuitCoinNext);
		ObscuredPrefs.Save ();
	}
	void hide(){
		NoodleBackHandler.instance.PopStack ();
		notifications.hideNotifier ();
		LeanTween.moveLocalY (stampCardObject, 9f, 0.3f).setEase (LeanTweenType.easeInExpo).setOnComplete (()=>{
			stampCardObject.SetActive(false);
		});
		
		LeanTween.value (backdrop.gameObject, backdrop.color, new Color (0, 0, 0, 0), 0.3f).setEase (LeanTweenType.easeInCubic).setOnUpdate (
			(Color val) => {
			backdrop.color = val;
		}).setOnComplete (
			()=>{
			backdrop.gameObject.SetActive (false);
		}
		);
		manager.adManager.showingAd = false;
	}
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)&&backdrop.gameObject.activeSelf)
		{
			hide();
		}
	}
}
