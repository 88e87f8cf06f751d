/*
 * Holds a fixed table of 102 achievements and decides when each one is unlocked. Start builds the
 * table from localized text and draws the first page. checkAchievement finds an entry by ID and
 * compares a reported value against that entry's requirement, in the direction its flag sets. On a
 * pass it raises a notification, stores a completion flag in ObscuredPrefs under "achievement_"
 * plus the ID, refreshes the counter and reports to the game center handler. renderPage draws
 * eight entries at a time into two parallel text fields and reads completion from those prefs
 * keys, while the counter reads the in-memory achieved flags instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementHandler : MonoBehaviour
{
	/// <summary>
	/// The name and description fields get one line per entry in the same order, so line n of one
	/// field lines up with line n of the other; numCompleteText holds the "done/total" counter.
	/// </summary>
	public TMPro.TextMeshPro achievementText, descriptionText, numCompleteText;
	/// <summary>
	/// Only their active state is changed here: renderPage hides prev on page 0 and hides next on
	/// the last page.
	/// </summary>
	public TWButton btn_next, btn_prev;
	/// <summary>
	/// Zero-based page index. With pageSize 8 and 102 entries there are pages 0 to 12, and page 12
	/// holds only indices 96 to 101.
	/// </summary>
	private int curPage = 0;
	private int pageSize = 8;
	public NotificationManager notifications;
	/// <summary>
	/// Awake clears this array and Start rebuilds it, so any value set in the inspector is
	/// discarded. The array index also sets the display number shown in the list, which is index
	/// plus 1.
	/// </summary>
	public AchievementInfo[] achievements;
	public GamecenterHandler gamecenter;

	void Awake()
	{
		// Until Start runs the array is null, so renderPage, checkAchievement and getNumComplete
		// all depend on Start having run first.
		achievements = null;
	}

	void Start()
	{

		// The size must equal the highest index assigned plus one. renderPage and checkAchievement
		// read every slot up to Length, so a slot left unassigned would fail there.
		achievements = new AchievementInfo[102];
		
		// Names and descriptions are looked up once, here, in the language active at Start. The
		// rows come in blocks of sixteen per key prefix, and each block uses the same suffix
		// sequence (1GAME through GALAXY).
		achievements[0] = new AchievementInfo(LocalizationText.Instance.GetText("First of many"),LocalizationText.Instance.GetText("desc1"),"1S_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_1",1,true);
		achievements[1] = new AchievementInfo(LocalizationText.Instance.GetText("Ten down"),LocalizationText.Instance.GetText("desc2"),"1S_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_2",10,true);
		achievements[2] = new AchievementInfo(LocalizationText.Instance.GetText("Centuria"),LocalizationText.Instance.GetText("desc3"),"1S_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_3",100,true);
		achievements[3] = new AchievementInfo(LocalizationText.Instance.GetText("Astonishing"),LocalizationText.Instance.GetText("desc4"),"1S_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_4",1000,true);
		achievements[4] = new AchievementInfo(LocalizationText.Instance.GetText("Horse fingers"),LocalizationText.Instance.GetText("desc5"),"1S_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_5",240,false);
		achievements[5] = new AchievementInfo(LocalizationText.Instance.GetText("Car fingers"),LocalizationText.Instance.GetText("desc6"),"1S_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_6",120,false);
		achievements[6] = new AchievementInfo(LocalizationText.Instance.GetText("Airplane fingers"),LocalizationText.Instance.GetText("desc7"),"1S_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_7",60,false);
		achievements[7] = new AchievementInfo(LocalizationText.Instance.GetText("Rocketship fingers"),LocalizationText.Instance.GetText("desc8"),"1S_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_8",50,false);
		achievements[8] = new AchievementInfo(LocalizationText.Instance.GetText("Pencil decisions"),LocalizationText.Instance.GetText("desc9"),"1S_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_9",10,false);
		achievements[9] = new AchievementInfo(LocalizationText.Instance.GetText("Pen decisions"),LocalizationText.Instance.GetText("desc10"),"1S_PEN","PLAY_GAMES_ACHIEVEMENT_ID_10",1,true);
		achievements[10] = new AchievementInfo(LocalizationText.Instance.GetText("Paint decisions"),LocalizationText.Instance.GetText("desc11"),"1S_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_11",10,true);
		achievements[11] = new AchievementInfo(LocalizationText.Instance.GetText("Perfect decisions"),LocalizationText.Instance.GetText("desc12"),"1S_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_12",100,true);
		achievements[12] = new AchievementInfo(LocalizationText.Instance.GetText("Normal brain"),LocalizationText.Instance.GetText("desc13"),"1S_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_13",120,false);
		achievements[13] = new AchievementInfo(LocalizationText.Instance.GetText("Big brain"),LocalizationText.Instance.GetText("desc14"),"1S_BIG","PLAY_GAMES_ACHIEVEMENT_ID_14",100,false);
		achievements[14] = new AchievementInfo(LocalizationText.Instance.GetText("Planet brain"),LocalizationText.Instance.GetText("desc15"),"1S_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_15",80,false);
		achievements[15] = new AchievementInfo(LocalizationText.Instance.GetText("Galaxy brain"),LocalizationText.Instance.GetText("desc16"),"1S_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_16",70,false);

		// Second block: the same sixteen suffixes under the 2S prefix, with different numbers in
		// the speed and brain rows.
		achievements[16] = new AchievementInfo(LocalizationText.Instance.GetText("First things first"),LocalizationText.Instance.GetText("desc17"),"2S_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_17",1,true);
		achievements[17] = new AchievementInfo(LocalizationText.Instance.GetText("Tenth things tenth"),LocalizationText.Instance.GetText("desc18"),"2S_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_18",10,true);
		achievements[18] = new AchievementInfo(LocalizationText.Instance.GetText("Whoa, one hundred things"),LocalizationText.Instance.GetText("desc19"),"2S_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_19",100,true);
		achievements[19] = new AchievementInfo(LocalizationText.Instance.GetText("Wow, one thousand things"),LocalizationText.Instance.GetText("desc20"),"2S_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_20",1000,true);
		achievements[20] = new AchievementInfo(LocalizationText.Instance.GetText("Speed of thumbs"),LocalizationText.Instance.GetText("desc21"),"2S_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_21",360,false);
		achievements[21] = new AchievementInfo(LocalizationText.Instance.GetText("Speed of sound"),LocalizationText.Instance.GetText("desc22"),"2S_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_22",240,false);
		achievements[22] = new AchievementInfo(LocalizationText.Instance.GetText("Speed of thought"),LocalizationText.Instance.GetText("desc23"),"2S_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_23",120,false);
		achievements[23] = new AchievementInfo(LocalizationText.Instance.GetText("Speed of light"),LocalizationText.Instance.GetText("desc24"),"2S_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_24",60,false);
		achievements[24] = new AchievementInfo(LocalizationText.Instance.GetText("Reactive"),LocalizationText.Instance.GetText("desc25"),"2S_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_25",10,false);
		achievements[25] = new AchievementInfo(LocalizationText.Instance.GetText("Limited memory"),LocalizationText.Instance.GetText("desc26"),"2S_PEN","PLAY_GAMES_ACHIEVEMENT_ID_26",1,true);
		achievements[26] = new AchievementInfo(LocalizationText.Instance.GetText("Theory of mind"),LocalizationText.Instance.GetText("desc27"),"2S_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_27",10,true);
		achievements[27] = new AchievementInfo(LocalizationText.Instance.GetText("Self-aware"),LocalizationText.Instance.GetText("desc28"),"2S_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_28",100,true);
		achievements[28] = new AchievementInfo(LocalizationText.Instance.GetText("Remembering your shoes"),LocalizationText.Instance.GetText("desc29"),"2S_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_29",110,false);
		achievements[29] = new AchievementInfo(LocalizationText.Instance.GetText("Remembering your wallet"),LocalizationText.Instance.GetText("desc30"),"2S_BIG","PLAY_GAMES_ACHIEVEMENT_ID_30",100,false);
		achievements[30] = new AchievementInfo(LocalizationText.Instance.GetText("Remembering your keys"),LocalizationText.Instance.GetText("desc31"),"2S_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_31",90,false);
		achievements[31] = new AchievementInfo(LocalizationText.Instance.GetText("Remembering your lunch"),LocalizationText.Instance.GetText("desc32"),"2S_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_32",80,false);

		achievements[32] = new AchievementInfo(LocalizationText.Instance.GetText("First kiss"),LocalizationText.Instance.GetText("desc33"),"3S_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_33",1,true);
		achievements[33] = new AchievementInfo(LocalizationText.Instance.GetText("Tenth love"),LocalizationText.Instance.GetText("desc34"),"3S_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_34",10,true);
		achievements[34] = new AchievementInfo(LocalizationText.Instance.GetText("One hundred years"),LocalizationText.Instance.GetText("desc35"),"3S_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_35",100,true);
		achievements[35] = new AchievementInfo(LocalizationText.Instance.GetText("A thousand lives"),LocalizationText.Instance.GetText("desc36"),"3S_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_36",1000,true);
		achievements[36] = new AchievementInfo(LocalizationText.Instance.GetText("Speed the noun"),LocalizationText.Instance.GetText("desc37"),"3S_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_37",540,false);
		achievements[37] = new AchievementInfo(LocalizationText.Instance.GetText("Speed the dating"),LocalizationText.Instance.GetText("desc38"),"3S_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_38",360,false);
		achievements[38] = new AchievementInfo(LocalizationText.Instance.GetText("Speed the racer"),LocalizationText.Instance.GetText("desc39"),"3S_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_39",180,false);
		achievements[39] = new AchievementInfo(LocalizationText.Instance.GetText("Speed the movie"),LocalizationText.Instance.GetText("desc40"),"3S_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_40",90,false);
		achievements[40] = new AchievementInfo(LocalizationText.Instance.GetText("Sorta"),LocalizationText.Instance.GetText("desc41"),"3S_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_41",10,false);
		achievements[41] = new AchievementInfo(LocalizationText.Instance.GetText("Basically"),LocalizationText.Instance.GetText("desc42"),"3S_PEN","PLAY_GAMES_ACHIEVEMENT_ID_42",1,true);
		achievements[42] = new AchievementInfo(LocalizationText.Instance.GetText("Mostly"),LocalizationText.Instance.GetText("desc43"),"3S_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_43",10,true);
		achievements[43] = new AchievementInfo(LocalizationText.Instance.GetText("Exactly"),LocalizationText.Instance.GetText("desc44"),"3S_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_44",100,true);
		achievements[44] = new AchievementInfo(LocalizationText.Instance.GetText("Quick and dirty"),LocalizationText.Instance.GetText("desc45"),"3S_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_45",130,false);
		achievements[45] = new AchievementInfo(LocalizationText.Instance.GetText("Quick thinking"),LocalizationText.Instance.GetText("desc46"),"3S_BIG","PLAY_GAMES_ACHIEVEMENT_ID_46",120,false);
		achievements[46] = new AchievementInfo(LocalizationText.Instance.GetText("Quick on the draw"),LocalizationText.Instance.GetText("desc47"),"3S_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_47",110,false);
		achievements[47] = new AchievementInfo(LocalizationText.Instance.GetText("A quick buck"),LocalizationText.Instance.GetText("desc48"),"3S_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_48",90,false);
		
		// Blocks continue with the same layout for the 4S and 5S prefixes and then for 1exS. Any
		// change to one block's suffix order shifts the display numbers for that block only.
		achievements[48] = new AchievementInfo(LocalizationText.Instance.GetText("First of all"),LocalizationText.Instance.GetText("desc49"),"4S_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_49",1,true);
		achievements[49] = new AchievementInfo(LocalizationText.Instance.GetText("Tenth of all"),LocalizationText.Instance.GetText("desc50"),"4S_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_50",10,true);
		achievements[50] = new AchievementInfo(LocalizationText.Instance.GetText("A hundred citations"),LocalizationText.Instance.GetText("desc51"),"4S_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_51",100,true);
		achievements[51] = new AchievementInfo(LocalizationText.Instance.GetText("A thousand is a lot"),LocalizationText.Instance.GetText("desc52"),"4S_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_52",1000,true);
		achievements[52] = new AchievementInfo(LocalizationText.Instance.GetText("The Fast and the Furious"),LocalizationText.Instance.GetText("desc53"),"4S_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_53",720,false);
		achievements[53] = new AchievementInfo(LocalizationText.Instance.GetText("Tokyo Drift"),LocalizationText.Instance.GetText("desc54"),"4S_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_54",480,false);
		achievements[54] = new AchievementInfo(LocalizationText.Instance.GetText("FastFurious"),LocalizationText.Instance.GetText("desc55"),"4S_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_55",240,false);
		achievements[55] = new AchievementInfo(LocalizationText.Instance.GetText("Fast Five"),LocalizationText.Instance.GetText("desc56"),"4S_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_56",120,false);
		achievements[56] = new AchievementInfo(LocalizationText.Instance.GetText("Make it a thing"),LocalizationText.Instance.GetText("desc57"),"4S_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_57",10,false);
		achievements[57] = new AchievementInfo(LocalizationText.Instance.GetText("Make it a habit"),LocalizationText.Instance.GetText("desc58"),"4S_PEN","PLAY_GAMES_ACHIEVEMENT_ID_58",1,true);
		achievements[58] = new AchievementInfo(LocalizationText.Instance.GetText("Make it a lifestyle"),LocalizationText.Instance.GetText("desc59"),"4S_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_59",10,true);
		achievements[59] = new AchievementInfo(LocalizationText.Instance.GetText("Make no mistake"),LocalizationText.Instance.GetText("desc60"),"4S_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_60",100,true);
		achievements[60] = new AchievementInfo(LocalizationText.Instance.GetText("Street smarts"),LocalizationText.Instance.GetText("desc61"),"4S_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_61",140,false);
		achievements[61] = new AchievementInfo(LocalizationText.Instance.GetText("Smart money"),LocalizationText.Instance.GetText("desc62"),"4S_BIG","PLAY_GAMES_ACHIEVEMENT_ID_62",130,false);
		achievements[62] = new AchievementInfo(LocalizationText.Instance.GetText("Smarty pants"),LocalizationText.Instance.GetText("desc63"),"4S_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_63",120,false);
		achievements[63] = new AchievementInfo(LocalizationText.Instance.GetText("That smarts"),LocalizationText.Instance.GetText("desc64"),"4S_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_64",100,false);
		
		achievements[64] = new AchievementInfo(LocalizationText.Instance.GetText("First up"),LocalizationText.Instance.GetText("desc65"),"5S_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_65",1,true);
		achievements[65] = new AchievementInfo(LocalizationText.Instance.GetText("Tenth in line"),LocalizationText.Instance.GetText("desc66"),"5S_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_66",10,true);
		achievements[66] = new AchievementInfo(LocalizationText.Instance.GetText("A hundred away"),LocalizationText.Instance.GetText("desc67"),"5S_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_67",100,true);
		achievements[67] = new AchievementInfo(LocalizationText.Instance.GetText("Thats a long line"),LocalizationText.Instance.GetText("desc68"),"5S_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_68",1000,true);
		achievements[68] = new AchievementInfo(LocalizationText.Instance.GetText("Fast talker"),LocalizationText.Instance.GetText("desc69"),"5S_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_69",900,false);
		achievements[69] = new AchievementInfo(LocalizationText.Instance.GetText("Fast friends"),LocalizationText.Instance.GetText("desc70"),"5S_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_70",600,false);
		achievements[70] = new AchievementInfo(LocalizationText.Instance.GetText("Stand fast"),LocalizationText.Instance.GetText("desc71"),"5S_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_71",300,false);
		achievements[71] = new AchievementInfo(LocalizationText.Instance.GetText("Pull a fast one"),LocalizationText.Instance.GetText("desc72"),"5S_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_72",180,false);
		achievements[72] = new AchievementInfo(LocalizationText.Instance.GetText("Good planner"),LocalizationText.Instance.GetText("desc73"),"5S_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_73",10,false);
		achievements[73] = new AchievementInfo(LocalizationText.Instance.GetText("Great planner"),LocalizationText.Instance.GetText("desc74"),"5S_PEN","PLAY_GAMES_ACHIEVEMENT_ID_74",1,true);
		achievements[74] = new AchievementInfo(LocalizationText.Instance.GetText("Master planner"),LocalizationText.Instance.GetText("desc75"),"5S_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_75",10,true);
		achievements[75] = new AchievementInfo(LocalizationText.Instance.GetText("Wedding planner"),LocalizationText.Instance.GetText("desc76"),"5S_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_76",100,true);
		achievements[76] = new AchievementInfo(LocalizationText.Instance.GetText("Penny-wise"),LocalizationText.Instance.GetText("desc77"),"5S_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_77",200,false);
		achievements[77] = new AchievementInfo(LocalizationText.Instance.GetText("Wise guy"),LocalizationText.Instance.GetText("desc78"),"5S_BIG","PLAY_GAMES_ACHIEVEMENT_ID_78",180,false);
		achievements[78] = new AchievementInfo(LocalizationText.Instance.GetText("Wise-up"),LocalizationText.Instance.GetText("desc79"),"5S_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_79",140,false);
		achievements[79] = new AchievementInfo(LocalizationText.Instance.GetText("Wise potato chips"),LocalizationText.Instance.GetText("desc80"),"5S_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_80",120,false);
		
		achievements[80] = new AchievementInfo(LocalizationText.Instance.GetText("First-rate"),LocalizationText.Instance.GetText("desc81"),"1exS_1GAME","PLAY_GAMES_ACHIEVEMENT_ID_81",1,true);
		achievements[81] = new AchievementInfo(LocalizationText.Instance.GetText("Tenth-rate?"),LocalizationText.Instance.GetText("desc82"),"1exS_10GAME","PLAY_GAMES_ACHIEVEMENT_ID_82",10,true);
		// These two names are literal strings rather than lookups, so renderPage shows them
		// exactly as written in every language.
		achievements[82] = new AchievementInfo("100%",LocalizationText.Instance.GetText("desc83"),"1exS_100GAME","PLAY_GAMES_ACHIEVEMENT_ID_83",100,true);
		achievements[83] = new AchievementInfo("1000%",LocalizationText.Instance.GetText("desc84"),"1exS_1000GAME","PLAY_GAMES_ACHIEVEMENT_ID_84",1000,true);
		achievements[84] = new AchievementInfo(LocalizationText.Instance.GetText("14400 fingers"),LocalizationText.Instance.GetText("desc85"),"1exS_HORSEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_85",240,false);
		achievements[85] = new AchievementInfo(LocalizationText.Instance.GetText("28800 fingers"),LocalizationText.Instance.GetText("desc86"),"1exS_CARFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_86",180,false);
		achievements[86] = new AchievementInfo(LocalizationText.Instance.GetText("56K fingers"),LocalizationText.Instance.GetText("desc87"),"1exS_AIRPLANEFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_87",120,false);
		achievements[87] = new AchievementInfo(LocalizationText.Instance.GetText("T1 fingers"),LocalizationText.Instance.GetText("desc88"),"1exS_ROCKETSHIPFINGERS","PLAY_GAMES_ACHIEVEMENT_ID_88",90,false);
		achievements[88] = new AchievementInfo(LocalizationText.Instance.GetText("One step ahead"),LocalizationText.Instance.GetText("desc89"),"1exS_PENCIL","PLAY_GAMES_ACHIEVEMENT_ID_89",10,false);
		achievements[89] = new AchievementInfo(LocalizationText.Instance.GetText("Two steps ahead"),LocalizationText.Instance.GetText("desc90"),"1exS_PEN","PLAY_GAMES_ACHIEVEMENT_ID_90",1,true);
		achievements[90] = new AchievementInfo(LocalizationText.Instance.GetText("Three steps ahead"),LocalizationText.Instance.GetText("desc91"),"1exS_PAINT","PLAY_GAMES_ACHIEVEMENT_ID_91",10,true);
		achievements[91] = new AchievementInfo(LocalizationText.Instance.GetText("Four steps ahead"),LocalizationText.Instance.GetText("desc92"),"1exS_PERFECT","PLAY_GAMES_ACHIEVEMENT_ID_92",100,true);
		achievements[92] = new AchievementInfo(LocalizationText.Instance.GetText("Intelligent design"),LocalizationText.Instance.GetText("desc93"),"1exS_NORMAL","PLAY_GAMES_ACHIEVEMENT_ID_93",130,false);
		achievements[93] = new AchievementInfo(LocalizationText.Instance.GetText("Military intelligence"),LocalizationText.Instance.GetText("desc94"),"1exS_BIG","PLAY_GAMES_ACHIEVEMENT_ID_94",120,false);
		achievements[94] = new AchievementInfo(LocalizationText.Instance.GetText("Intelligence agency"),LocalizationText.Instance.GetText("desc95"),"1exS_PLANET","PLAY_GAMES_ACHIEVEMENT_ID_95",110,false);
		achievements[95] = new AchievementInfo(LocalizationText.Instance.GetText("Intelligentsia"),LocalizationText.Instance.GetText("desc96"),"1exS_GALAXY","PLAY_GAMES_ACHIEVEMENT_ID_96",90,false);
		
		// The last six rows are one Table entry per prefix. They fill the final page on their own,
		// since 12 * 8 = 96.
		achievements[96] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Single Suit"),LocalizationText.Instance.GetText("desc97"),"1S_Table","PLAY_GAMES_ACHIEVEMENT_ID_97",1,true);
		achievements[97] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Two Suit"),LocalizationText.Instance.GetText("desc98"),"2S_Table","PLAY_GAMES_ACHIEVEMENT_ID_98",1,true);
		achievements[98] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Three Suit"),LocalizationText.Instance.GetText("desc99"),"3S_Table","PLAY_GAMES_ACHIEVEMENT_ID_99",1,true);
		achievements[99] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Four Suit"),LocalizationText.Instance.GetText("desc100"),"4S_Table","PLAY_GAMES_ACHIEVEMENT_ID_100",1,true);
		achievements[100] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Five Suit"),LocalizationText.Instance.GetText("desc101"),"5S_Table","PLAY_GAMES_ACHIEVEMENT_ID_101",1,true);
		achievements[101] = new AchievementInfo(LocalizationText.Instance.GetText("Table Win - Ex Single Suit"),LocalizationText.Instance.GetText("desc102"),"1exS_Table","PLAY_GAMES_ACHIEVEMENT_ID_102",1,true);
		
		// Draws page 0 now that the table exists. The list panel's show also calls renderPage each
		// time the panel opens.
		renderPage();
	}

	/// <summary>
	/// Widens the count to float and uses the float overload. Every int up to 2^24 converts
	/// exactly.
	/// </summary>
	public void checkAchievement(string whichAchievement, int value)
	{
		checkAchievement(whichAchievement,(float)value);
	}

	public void checkAchievement(string whichAchievement, float value)
	{
		// The stored int is the lasting completion record, and a missing key reads as 0, meaning
		// not achieved. Once the key holds 1, later calls for this ID return without doing
		// anything, so each achievement notifies at most once per prefs store.
		bool hasBeenAchieved = Convert.ToBoolean(ObscuredPrefs.GetInt("achievement_"+whichAchievement,0));
		if(!hasBeenAchieved)
		{
			int indexAchieved=-1;
			// Linear search on ID where the first match wins. If two entries ever shared an ID,
			// only the earlier one could be unlocked.
			for(int i=0;i<achievements.Length;i++)
			{
				if(achievements[i].ID == whichAchievement)
				{
					indexAchieved=i;
					break;
				}
			}

			if(indexAchieved != -1)
			{
				// When higherThanRequirement is true the value must be at least the requirement;
				// when it is false the value must be at most the requirement. Equality passes in
				// both cases. Example: requirement 10 with the flag true rejects 9 and accepts 10.
				// Requirement 240 with the flag false rejects 250 and accepts 240.
				if(
					(achievements[indexAchieved].higherThanRequirement && value < achievements[indexAchieved].requirement) ||
					(!achievements[indexAchieved].higherThanRequirement && value > achievements[indexAchieved].requirement)
				)
				{
					return;
				}

				// This in-memory flag is what getNumComplete counts. The prefs key written below
				// is what renderPage reads.
				achievements[indexAchieved].achieved=true;

				// Builds a rich-text message: the bold, coloured name, then the localized
				// "AchievementComplete" text, a line break, and the description in grey.
				notifications.add("<b><#4B8BCC>"+LocalizationText.Instance.GetText(achievements[indexAchieved].name)+"</color></b>"+LocalizationText.Instance.GetText("AchievementComplete")+"\n<#aaaaaa>"+LocalizationText.Instance.GetText(achievements[indexAchieved].desc));

				// Stored only after the requirement passed, so a failed check leaves the key unset
				// and the same ID can be checked again later.
				ObscuredPrefs.SetInt("achievement_"+whichAchievement,1);

				// Refreshes the counter right away so an open panel shows the new total without
				// re-rendering.
				updateNumComplete();

				// Called once for each new unlock, after the prefs flag is already stored.
				gamecenter.reportAchievements();
			}
			else
			{
				// An unknown ID is only logged. Nothing is stored, so every later call with that
				// ID searches the table again.
				Debug.Log("Error: couldn't find achievement: "+whichAchievement);
			}
		}
	}

	public void checkAchievementsSubmitted()
	{
	}

	public void renderPage()
	{
		// Both fields are cleared and then rebuilt by appending, so nothing from the previous page
		// remains.
		achievementText.text=string.Empty;
		descriptionText.text=string.Empty;

		// Covers curPage*8 up to the smaller of curPage*8+8 and Length. Example: page 12 runs from
		// 96 to min(104, 102) = 102, which gives six rows.
		for(int i=curPage*pageSize;i<Mathf.Min( curPage*pageSize+pageSize,achievements.Length) ;i++)
		{
			// Display numbers 1 to 9 get a leading space so they line up with two-digit numbers;
			// numbers of 100 and above get no extra handling.
			string prefix = "";
			if(i+1<10)
				prefix = " ";

			// Completion here comes from the prefs key, not from the in-memory flag. Completed
			// rows are drawn in semi-transparent colours with the name struck through.
			if(Convert.ToBoolean(ObscuredPrefs.GetInt("achievement_"+achievements[i].ID,0)))
			{
				achievementText.text+="<size=95%><#aaaaaa66>"+prefix+"<sup>"+(i+1)+"</sup></color> <#fea40066><s>"+achievements[i].name+"</s> `</color></size>\n";
				descriptionText.text+="<size=65%><#aaaaaa66>"+achievements[i].desc+"</color></size>\n";
			}
			else
			{
				// Rows not yet completed show a grey number and a plain name at full opacity.
				achievementText.text+="<size=95%><#aaaaaa>"+prefix+"<sup>"+(i+1)+"</sup></color> "+achievements[i].name+"</size>\n";
				descriptionText.text+="<size=65%>"+achievements[i].desc+"</size>\n";
			}
		}
		
		// For this language SetTextSize runs first and the fixed 7.2 sizes are assigned after it,
		// so 7.2 is the final font size for both fields.
		if (LocalizationText.Instance.languageName == "ChineseSimplified")
		{
			LocalizationText.Instance.SetTextSize(achievementText);
			LocalizationText.Instance.SetTextSize(descriptionText);
			achievementText.fontSize = 7.2f;
			descriptionText.fontSize = 7.2f;
		}	


		//show or disable buttons based on if more results
		if(curPage == 0)
		{
			// Page 0 has no earlier page, so prev is hidden there.
			btn_prev.gameObject.SetActive(false);
		} else {
			btn_prev.gameObject.SetActive(true);
		}
		// Uses the inverse of the test in nextPage, so the button is visible exactly when nextPage
		// would move. Example: page 11 gives 96 < 102, so next is shown; page 12 gives 104 >= 102,
		// so next is hidden.
		if(curPage*pageSize+pageSize >= achievements.Length)
		{
			btn_next.gameObject.SetActive(false);
		} else {
			btn_next.gameObject.SetActive(true);
		}

		// Each redraw also refreshes the counter text.
		updateNumComplete();

	}

	void nextPage()
	{
		// Does nothing on the last page, so repeated calls cannot move past the end of the table.
		if(curPage*pageSize+pageSize < achievements.Length)
		{
			curPage++;
			renderPage();
		}
	}

	void prevPage()
	{
		// Does nothing on page 0, so curPage never goes negative.
		if(curPage > 0)
		{
			curPage--;
			renderPage();
		}
	}

	/// <summary>
	/// Counts the achieved flags on the entries, which checkAchievement sets; it does not read the
	/// prefs keys that renderPage uses.
	/// </summary>
	public int getNumComplete()
	{
		int numComplete=0;
		foreach (AchievementInfo achievement in achievements)
		{
			if(achievement.achieved)
				numComplete++;
		}
		return numComplete;
	}

	public void updateNumComplete()
	{
		int numComplete = getNumComplete();
		// Only when every entry counts as achieved does the text get a colour tag; otherwise it is
		// plain, for example "37/102".
		if(numComplete == achievements.Length)
		{
			numCompleteText.text = "<#FCCD32>"+numComplete+"/"+achievements.Length;
		} else {
			numCompleteText.text = numComplete+"/"+achievements.Length;
		}
	}

	private void showGCAchievements()
	{
	}

}
