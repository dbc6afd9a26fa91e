/*
 * Holds the PlayerPrefs key names used across the game, plus static fields that scripts read and
 * write to pass state between screens. The cash helpers sit on top of those keys. getCash seeds a
 * starting balance the first time it runs and reads the stored value afterwards. SetCash
 * overwrites the balance, and AddCash adds to whatever getCash returns. Keys ending in Halloween
 * are separate strings from their plain counterparts, so values saved under one key never
 * overwrite the other.
 */
using UnityEngine;

public class MyGameConstants {
	//Preferences Names Required while Saving and Getting Values for PlayerPrefs
	public static string weaponsPref = "Weapons";
	public static string currentLevelPref = "SelectedLevelPrefs";
	public static string currentLevelPrefHalloween = "SelectedLevelPrefsHalloween";
	public static string unlockedLevelPref = "UnlockedLevelsPrefs";
	public static string unlockedLevelPrefHalloween = "UnlockedLevelsPrefsHalloween";
	public static string fxVolume="savedVolume";
	public static string musicVolume="savedMusicVolume";
	public static string healthFactor = "HealthmultiplyFactor";
	public static string gernadesQuantity = "GernadesGiven";
	public static string cashPref = "cashEarned";
	/// <summary>
	/// Flag key: getCash stores 1 here once it has written the starting balance, so the seed
	/// happens only once per install.
	/// </summary>
	public static string defaultCash="DefaultCash";
	public static string equippedWeapon="equippedWeapon";
	public static string textureNo="textureNo";
	public static string isFirstTime="isFirstTime";
	public static string isFirstTimeHorror="isFirstTimeHorror";

	public static string ratePref = "rateDialoug_show";

	public static string GodMode="GodMode";
	public static string coins="coins";
	public static string EnergyBars="EnergyBars";

	public static string FirstTimeMM="FirstTimeMM";
	public static string XP="XP";
	public static string totalCoinsEarned="totalCoinsEarned";

	public static string RobotSelectionFirstTime="RobotSelectionFirstTime";
	public static string RobotSelectionFirstTimeHalloween="RobotSelectionFirstTimeHalloween";

	public static string robot1="robot1";
	public static string robot2="robot2";
	public static string robot3="robot3";
	public static string robot4="robot4";
	public static string robot5="robot5";

	public static string robot1halloween="robot1halloween";
	public static string robot2halloween="robot2halloween";
	public static string robot3halloween="robot3halloween";
	public static string robot4halloween="robot4halloween";
	public static string robot5halloween="robot5halloween";

	public static string characterSelection="characterSelection";
	public static string characterSelectionHalloween="characterSelectionHalloween";

	/// <summary>
	/// RobotSelectionHandler stores the index of the last selected robot under this key and
	/// compares each browsed robot against it.
	/// </summary>
	public static string prev_robot = "robot";
	public static string prev_robothalloween="robothalloween";
	public static string IsfirsttimeReward="IsfirsttimeReward";

	public static string DoubleDamage="DoubleDamage";

	public static string characterPrefs="characterPrefs";
	public static string characterPrefsHalloween="characterPrefsHalloween";
	public static string EnergyGetter="EnergyGetter";

	/// <summary>
	/// On first use the flag is 0, so the flag is set and the balance is seeded to 10 and stored.
	/// Later calls read cashPref. Either way the static cash field is updated to the returned
	/// value; for example, a fresh install returns 10.
	/// </summary>
	public static int getCash(){
		if(PlayerPrefs.GetInt(defaultCash,0)==1){
			cash=PlayerPrefs.GetInt(cashPref);
		}
		else{
			PlayerPrefs.SetInt(defaultCash,1);
			cash=10;
			PlayerPrefs.SetInt(cashPref,cash);
		}
		return cash;
	}
	
	//Writes Cash Values
	public static void SetCash(int cashParam){
		PlayerPrefs.SetInt(cashPref,cashParam);
	}
	
	//Adds Additional cash to Existing
	public static void AddCash(int cashParam){
		// Goes through getCash so the first-run seed is applied before adding. On a fresh install
		// AddCash(5) stores 15. The static cash field is not updated here until getCash is called
		// again.
		PlayerPrefs.SetInt(cashPref,getCash()+cashParam);
	}

	/// <summary>
	/// Mirrors the last balance getCash read or seeded, not writes made by SetCash or AddCash.
	/// </summary>
	public static int cash;
	/// <summary>
	/// Set by SelectClicked to the robot index chosen on the selection screen.
	/// </summary>
	public static int currentRobot;
	public static int currentRobotHalloween;
	public static bool isWatchVideoLevel;
	public static bool isWatchVideoLevelHalloween;
	/// <summary>
	/// SelectClicked sets this true before starting play, and BackClicked clears it.
	/// </summary>
	public static bool PlayLevel;
	public static bool PlayLevelHalloween;
	/// <summary>
	/// Set true when a rewarded video is requested from the robot selection screen.
	/// </summary>
	public static bool addCoins;
	public static bool addCoinsHalloween;
	/// <summary>
	/// SelectClicked sets this false, so choosing a robot on that screen always leaves Halloween
	/// mode.
	/// </summary>
	public static bool HalloweenMode;
}
