using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementInfo
{
	public string name;
	public string desc;
	public string ID;
	public string playGamesID;
	public float requirement;
	public bool higherThanRequirement;
	public bool achieved;

	public AchievementInfo(string name, string desc, string ID, string playGamesID, float requirement, bool higherThanRequirement)
	{
		this.name = name;
		this.desc = desc;
		this.ID = ID;
		this.playGamesID = playGamesID;
		this.requirement = requirement;
		this.higherThanRequirement = higherThanRequirement;
		achieved = ObscuredPrefs.GetInt("achievement_" + ID, 0) == 1;
	}
}
