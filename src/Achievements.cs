/*
 * Tracks ten achievements by 1-based id, and records each unlock in memory, in SaveData under its
 * _names key, and on the platform's game service. Start loads saved unlocks into _unlocks.
 * achievementHandler unlocks and reports an id only once, while unlockAchievement does it every
 * time it is called. The three parallel arrays share one order, so an id maps to index id - 1 in
 * each: id_goldentouch = 4 gives index 3, ACH_4_GOLDEN_TOUCH and G_ACH_ID_4.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {
	public static string ACH_1_REUNITED = "com.ralnozo.beneaththelighthouse.gamecomplete";
	public static string ACH_2_NO_TURNING_BACK = "com.ralnozo.beneaththelighthouse.halfway";
	public static string ACH_3_START_OF_THE_COLLECTION = "com.ralnozo.beneaththelighthouse.firstcup";
	public static string ACH_4_GOLDEN_TOUCH = "com.ralnozo.beneaththelighthouse.firstgold";
	public static string ACH_5_ALL_TROPHIES = "com.ralnozo.beneaththelighthouse.alltrophies";
	public static string ACH_6_MIDAS_TOUCH = "com.ralnozo.beneaththelighthouse.allgold";
	public static string ACH_7_THE_HARD_WAY = "com.ralnozo.beneaththelighthouse.thehardway";
	public static string ACH_8_NEVER_GIVE_UP = "com.ralnozo.beneaththelighthouse.nevergiveup";
	public static string ACH_9_BATHE_IN_GLORY = "com.ralnozo.beneaththelighthouse.batheinglory";
	public static string ACH_10_PERFECT_RUN = "com.ralnozo.beneaththelighthouse.perfectrun";
	/// <summary>
	/// Static initializers run in text order, so this array holds the ACH_ strings as they stood
	/// when the type loaded. Its order fixes which id each key belongs to.
	/// </summary>
	private static string[] _names = {ACH_1_REUNITED, ACH_2_NO_TURNING_BACK, ACH_3_START_OF_THE_COLLECTION,
		ACH_4_GOLDEN_TOUCH, ACH_5_ALL_TROPHIES, ACH_6_MIDAS_TOUCH,
		ACH_7_THE_HARD_WAY, ACH_8_NEVER_GIVE_UP, ACH_9_BATHE_IN_GLORY, ACH_10_PERFECT_RUN};

	public static string G_ACH_ID_1 = "GOOGLE_ACHIEVEMENT_ID_1";
	public static string G_ACH_ID_2 = "GOOGLE_ACHIEVEMENT_ID_2";
	public static string G_ACH_ID_3 = "GOOGLE_ACHIEVEMENT_ID_3";
	public static string G_ACH_ID_4 = "GOOGLE_ACHIEVEMENT_ID_4";
	public static string G_ACH_ID_5 = "GOOGLE_ACHIEVEMENT_ID_5";
	public static string G_ACH_ID_6 = "GOOGLE_ACHIEVEMENT_ID_6";
	public static string G_ACH_ID_7 = "GOOGLE_ACHIEVEMENT_ID_7";
	public static string G_ACH_ID_8 = "GOOGLE_ACHIEVEMENT_ID_8";
	public static string G_ACH_ID_9 = "GOOGLE_ACHIEVEMENT_ID_9";
	public static string G_ACH_ID_10 = "GOOGLE_ACHIEVEMENT_ID_10";
	private static string[] _googleNames = {G_ACH_ID_1, G_ACH_ID_2, G_ACH_ID_3,
		G_ACH_ID_4, G_ACH_ID_5, G_ACH_ID_6,
		G_ACH_ID_7, G_ACH_ID_8, G_ACH_ID_9, G_ACH_ID_10};

	/// <summary>
	/// Ids start at 1; an id of 0 or above 10 makes getAchievement and unlockAchievement throw
	/// IndexOutOfRangeException.
	/// </summary>
	public static int id_reunited = 1;
	public static int id_noturningback = 2;
	public static int id_startofthecollection = 3;
	public static int id_goldentouch = 4;
	public static int id_alltrophies = 5;
	public static int id_midastouch = 6;
	public static int id_thehardway = 7;
	public static int id_nevergiveup = 8;
	public static int id_batheinglory = 9;
	public static int id_perfectrun = 10;
	public static bool unlocked_reunited = false;
	public static bool unlocked_noturningback = false;
	public static bool unlocked_startofthecollection = false;
	public static bool unlocked_goldentouch = false;
	public static bool unlocked_alltrophies = false;
	public static bool unlocked_midastouch = false;
	public static bool unlocked_thehardway = false;
	public static bool unlocked_nevergiveup = false;
	public static bool unlocked_batheinglory = false;
	public static bool unlocked_perfectrun = false;
	/// <summary>
	/// The array copies the bool values, so the unlocked_ fields never reflect unlocks.
	/// </summary>
	private static bool[] _unlocks = {unlocked_reunited, unlocked_noturningback, unlocked_startofthecollection, 
		unlocked_goldentouch, unlocked_alltrophies, unlocked_midastouch,
		unlocked_thehardway, unlocked_nevergiveup, unlocked_batheinglory, unlocked_perfectrun};

	private static int _numBugs = 0;
	private static int _numRopes = 0;
	private static int _numLeaves = 0;
	private static int _numChasers = 0;
		
	// Use this for initialization
	void Start () {

		for(int i=0; i<_unlocks.Length; i++){
			// A stored value of 1 means unlocked; any other value leaves the entry false.
			if(SaveData.isAchievementUnlocked(_names[i]) == 1){
				_unlocks[i] = true;
			}
		}
	}
	
	public static bool getAchievement(int id){
		return _unlocks[id-1];
	}
	
	public static void unlockAchievement(int id){
		int index = id - 1;
		_unlocks[index] = true;
		// Saving always uses the _names key; only the name reported below depends on the platform.
		SaveData.setAchievementUnlocked(_names[index], 1);

		string name;
		if(GameSettings.getPlatform() == GameSettings.PlatformTypes.android){
			name = _googleNames[index];
		}else{
			name = _names[index];
		}

		GameServices.ReportAchievement(name);
	}

	/// <summary>
	/// Clears both the saved flag and the in-memory flag for every achievement; nothing is sent to
	/// the game service.
	/// </summary>
	public void lockAllAchievements(){
		for(int i=0; i<_names.Length; i++){
			SaveData.setAchievementUnlocked(_names[i], 0);
			_unlocks[i] = false;
		}
	}
	
	
	/// <summary>
	/// Checks the cached flag first, so a repeated call does not save or report the same
	/// achievement again.
	/// </summary>
	public static void achievementHandler(int id){
		if(!getAchievement(id)){ 
			unlockAchievement(id);
		}
	}
	
}
