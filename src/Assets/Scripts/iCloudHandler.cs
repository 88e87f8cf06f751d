/*
 * Merges saved progress from serialized streams into local preferences, with ModeData and
 * AchievementData as the serialized shapes. loadAchievements ORs the stored achievement flags into
 * the live list and records each achieved one. loadMode keeps the better of the stored and local
 * value for each stat, saves, and raises mainMenuNeedsUpdate for the menu to act on.
 * saveAchievements builds an AchievementData from the live flags and redraws the achievements
 * page.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.IO;
using System;

[Serializable]
public class ModeData
{
	public int bestScore;
	public int leastMoves;
	public int leastUndos;
	public int totalPlays;
	public int totalWins;
	public float bestTime;
	
	public ModeData ()
	{
		
	}
}
[Serializable]
public class AchievementData
{
	public bool[] storedAchievements;
	
	public AchievementData ()
	{
		
	}
}
public class iCloudHandler : MonoBehaviour {

	public AchievementHandler achievementsManager;
	/// <summary>
	/// Set by loadMode and cleared only in Start.
	/// </summary>
	public bool mainMenuNeedsUpdate;

	void Start () {
		mainMenuNeedsUpdate = false;
	}
	public void saveAchievements(){
		if(achievementsManager.achievements != null){
			AchievementData data = new AchievementData();
			
			data.storedAchievements = new bool[achievementsManager.achievements.Length];
			for(int i=0;i<achievementsManager.achievements.Length;i++){
				data.storedAchievements[i] = achievementsManager.achievements[i].achieved;
			}
			achievementsManager.renderPage();
		}
		Debug.Log("saved achievements");
	}
	void loadAchievements(MemoryStream value ){
		if(achievementsManager.achievements != null){
			AchievementData data = PlayerPrefsSerializer.LoadFromMemoryStream<AchievementData> (value) as AchievementData;
			// Only the shorter of the two arrays is walked, so extra entries on either side are
			// ignored; the OR keeps a locally earned achievement even when the stream says false.
			for(int i=0;i<Mathf.Min(data.storedAchievements.Length, achievementsManager.achievements.Length);i++){
				achievementsManager.achievements[i].achieved = (data.storedAchievements[i] || achievementsManager.achievements[i].achieved);
				if(achievementsManager.achievements[i].achieved)
				{
					ObscuredPrefs.SetInt("achievement_" + achievementsManager.achievements[i].ID , 1);
				}
			}
			achievementsManager.updateNumComplete();
		}
	}
	
	void loadMode(string saveCode, MemoryStream value ){
		ModeData data = PlayerPrefsSerializer.LoadFromMemoryStream<ModeData> (value) as ModeData;
		
		int bestScore = ObscuredPrefs.GetInt ("bestScore_" + saveCode, 0);
		if(data.bestScore > bestScore)
		{
			ObscuredPrefs.SetInt("bestScore_" + saveCode, data.bestScore);
		}
		
		// The defaults make the first merge take the stream's value: with no local record
		// bestMoves reads 99999999, so a streamed 120 moves is stored.
		int bestMoves = ObscuredPrefs.GetInt ("bestMoves_" + saveCode,99999999);
		if(data.leastMoves < bestMoves)
		{
			ObscuredPrefs.SetInt("bestMoves_" + saveCode, data.leastMoves);
		}
		
		int bestUndos = ObscuredPrefs.GetInt ("bestUndos_" + saveCode, -99999999);
		if(data.leastUndos > bestUndos)
		{
			ObscuredPrefs.SetInt("bestUndos_" + saveCode, data.leastUndos);
		}
		
		int totalPlays = ObscuredPrefs.GetInt ("totalPlays_" + saveCode, 0);
		if(data.totalPlays > totalPlays)
		{
			ObscuredPrefs.SetInt("totalPlays_" + saveCode, data.totalPlays);
		}
		
		int totalWins = ObscuredPrefs.GetInt ("totalWins_" + saveCode, 0);
		if(data.totalWins > totalWins)
		{
			ObscuredPrefs.SetInt("totalWins_" + saveCode, data.totalWins);
		}
		
		// The same rule applies to time: with no local record, any streamed bestTime under
		// 100000000 is stored.
		float bestTime = ObscuredPrefs.GetFloat ("bestTime_" + saveCode, 100000000);
		if(data.bestTime < bestTime)
		{
			ObscuredPrefs.SetFloat("bestTime_" + saveCode, data.bestTime);
		}
		
		ObscuredPrefs.Save();
		mainMenuNeedsUpdate = true;
		//need to update main menu
	}
}
