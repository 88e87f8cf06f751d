/*
 * Tracks a login flag and an auto-login preference and calls initGamecenter on start and on each
 * resume while auto-login is on. It also exposes reporting and leaderboard entry points for named
 * modes.
 */
using UnityEngine;
using PridaLia;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamecenterHandler : Singleton<GamecenterHandler>{

	public AchievementHandler achievements;

	bool autoLogIntoGamecenter;
	bool loggedIn;
	string thenOpenLeaderboard;
	// Use this for initialization
	protected override void Awake(){
		base.Awake ();

		loggedIn = false;
	}
	void Start () {
		// The preference is read once here; OnApplicationPause reuses this cached value instead of
		// reading it again.
		autoLogIntoGamecenter = ObscuredPrefs.GetBool("autoLogIntoGamecenter",false);
		if (autoLogIntoGamecenter) {
			initGamecenter();
		}
		thenOpenLeaderboard = string.Empty;
	}
	public void initGamecenter(){
		if (!loggedIn) {
		}
	}
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
		{
			if(autoLogIntoGamecenter)
			{
				initGamecenter();
			}
			
		}else{
			// Pausing clears loggedIn, so the initGamecenter call on the next resume sees a
			// logged-out state.
			loggedIn=false;
		}
	}
	public void reportBestScore(string modeName, int saveCode){
	}
	public void reportLeastMoves(string modeName, int saveCode){
	}
	public void reportLeastUndos(string modeName, int saveCode){
	}
	public void reportTotalPlays(string modeName, int saveCode){
	}
	public void reportTotalWins(string modeName, int saveCode){
	}
	public void reportBestTime(string modeName, int saveCode){
	}
	public void reportAchievements (){
	}
	public void showLeaderboard(string board){
	}
}
