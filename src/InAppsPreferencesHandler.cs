/*
 * Disables store buttons for items already owned or fully unlocked, based on saved PlayerPrefs
 * flags and the ad-removal state. A static instance keeps one handler alive across scene loads,
 * and Start runs the check once. StoreButtonChecker is public so other code can run it again. It
 * reads the level arrays of Menus_Script_Handler.msh, so that instance must exist by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppsPreferencesHandler : MonoBehaviour {

	/// <summary>
	/// StoreButtonChecker uses fixed indices 0 to 5, 11 and 12, so the array needs at least 13
	/// entries.
	/// </summary>
	public GameObject[] StoreButtons;
	public static InAppsPreferencesHandler InappsInstance;
	void Awake ()
	{
		// A newer handler replaces the existing one, and the older handler's object is destroyed.
		if (InappsInstance == null) {
			InappsInstance = this;
		} else if (InappsInstance!=this) {
			Destroy(InappsInstance.gameObject);
			InappsInstance = this;

		}

		DontDestroyOnLoad(gameObject);
	}

	void Start(){
		StoreButtonChecker();
	}


	/// <summary>
	/// Each check only turns interactable off; nothing here turns a button back on.
	/// </summary>
	public void StoreButtonChecker(){

		if(PlayerPrefs.GetInt(MyGameConstants.GodMode,0)==1){
			StoreButtons[0].GetComponent<Button>().interactable = false;
		}

		if(PlayerPrefs.GetInt(MyGameConstants.DoubleDamage,0)==1){
			StoreButtons[1].GetComponent<Button>().interactable = false;
		}


		// The saved unlock count defaults to 1, and the button is disabled only when that count
		// exactly equals the level array length, e.g. 10 with 10 levels.
		if(PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref,1)==Menus_Script_Handler.msh.level.Length){
			StoreButtons[2].GetComponent<Button>().interactable = false;
		}

        if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween, 1) == Menus_Script_Handler.msh.levelHalloween.Length)
        {
            StoreButtons[11].GetComponent<Button>().interactable = false;
        }


        if (AdsUtility.areAdsRemoved ()) {
			StoreButtons [3].GetComponent<Button>().interactable = false;
		} 
		
		// Disabled only when all five robot flags are saved as 1.
		if(PlayerPrefs.GetInt(MyGameConstants.robot1,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot2,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot3,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot4,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot5,0)==1){
			StoreButtons [4].GetComponent<Button>().interactable = false;
		}

        if (PlayerPrefs.GetInt(MyGameConstants.robot1halloween, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot2halloween, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot3halloween, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot4halloween, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot5halloween, 0) == 1)
        {
            StoreButtons[12].GetComponent<Button>().interactable = false;
        }

        // Combines the level-unlock and all-robots conditions of slots 2 and 4, so slot 5 is
        // disabled only when both of those would be.
        if(PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref,1)==Menus_Script_Handler.msh.level.Length && PlayerPrefs.GetInt(MyGameConstants.robot1,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot2,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot3,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot4,0)==1 && PlayerPrefs.GetInt(MyGameConstants.robot5,0)==1){
			StoreButtons [5].GetComponent<Button>().interactable = false;
		}

	}

}
