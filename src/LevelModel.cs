/*
 * Sets up one level on wake: it moves the player to the spawn point, sets health, grants weapons
 * from saved flags and level options, shows only the saved character, picks the starting weapon
 * and then enables the FPS rig. Start seeds the remaining-enemy count and reports it. Each
 * EnemiesKilled call lowers that count, and at zero the level either shows a follow-up task with
 * its pickup or ends through Gameplay_Script_Handler.gsh. The remaining public methods are hooks
 * for cutscene and landing events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelModel : MonoBehaviour {

	public GameObject playerPos;
	public FPSPlayer player;
	public float initialHealth;
	public int SelectedChar = 1;
	public GameObject MainFPS;
	public GameObject Environment;
	public GameObject Enemies;
	/// <summary>
	/// Declaration order matters, because GunSelection maps each value to weapon slot ordinal + 1,
	/// from Knife to 1 through Sniper to 7.
	/// </summary>
	public enum Weapons {Knife,M1911,Shotgun,MP5,AK47,M4,Sniper};
	public Weapons FirstWeapon;
	/// <summary>
	/// Start copies this total into RemainingNoEnemies.
	/// </summary>
	public int TotalNoEnemies;
	public int RemainingNoEnemies;
	public bool isSniperlevel;
	public int SniperIndex;
	public bool haveMachiingun;
	public int MGIndex;
	public bool haveGernade;
	public int GernadesIndex;
	public GameObject[] charachters;
	public bool hasCutScene;
	public GameObject cutSceneObj;
	public GameObject LandSceneObj;
	public GameObject PickupItemAfterKillingEnemies;
    public GameObject CutsceneSkeleton;

    /// <summary>
    /// Weapons and the character are set up here, before MainFPS is enabled at the end.
    /// </summary>
    void Awake () {		
		player.transform.position = playerPos.transform.position;
		player.transform.rotation = playerPos.transform.rotation;
		player.hitPoints =  initialHealth;
		Environment.SetActive(true);

		// Saved weapon flags use the key weaponsPref plus the slot index, e.g. weaponsPref + 3 for
		// slot 3. A missing key reads 0 and leaves that slot unchanged.
		int noOfWeapons = player.weaponObj.GetComponent<PlayerWeapons>().maxWeapons;
		for(int WepCount = 0; WepCount<noOfWeapons;WepCount++){
			if(PlayerPrefs.GetInt(MyGameConstants.weaponsPref+WepCount,0)==1){
				player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[WepCount].GetComponent<WeaponBehavior>().haveWeapon = true;
			}
		}

		// Level options can grant a weapon that was never saved as owned.
		if(isSniperlevel){
			player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[SniperIndex].GetComponent<WeaponBehavior>().haveWeapon = true;
		}

		if(haveMachiingun){
			player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[MGIndex].GetComponent<WeaponBehavior>().haveWeapon = true;
		}

		// All characters are hidden first, so only the saved one ends up active.
		for(int i = 0 ; i<charachters.Length;i++){
			charachters[i].SetActive(false);
		}

        if (Gameplay_Script_Handler.gsh.HalloweenMode)
        {
            // GetInt without a default returns 0 for a missing key, so the first character is used
            // then.
            charachters[PlayerPrefs.GetInt(MyGameConstants.characterPrefsHalloween)].SetActive(true);
        }
        else {
            charachters[PlayerPrefs.GetInt(MyGameConstants.characterPrefs)].SetActive(true);
        }

		// Runs after the weapons are granted, because it checks haveWeapon on each slot.
		GunSelection();
		MainFPS.SetActive(true);

	}

	void Start(){
		RemainingNoEnemies = TotalNoEnemies;
		UpdateTargets();
	}

	/// <summary>
	/// Called once per kill. The count is reported before the zero check, so the final value is
	/// passed on too.
	/// </summary>
	public void EnemiesKilled(){
		RemainingNoEnemies--;
		UpdateTargets();
		// Because of <= 0, any call after the count reaches zero enters this branch again.
		if(RemainingNoEnemies <= 0){
            // Halloween mode takes precedence over the level number. Levels 3, 4 and 5 add a
            // pickup task, and any other level ends at once.
            if (Gameplay_Script_Handler.gsh.HalloweenMode)
            {
                    Gameplay_Script_Handler.gsh.LevelTaskDialogue.GetComponentInChildren<Text>().text = "Now collect the specific bone";
                    PickupItemAfterKillingEnemies.SetActive(true);
                StartCoroutine(LevelTaskDelay());

            }
            else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs ==  3){
				Gameplay_Script_Handler.gsh.LevelTaskDialogue.GetComponentInChildren<Text>().text = "Now collect the Map";
				PickupItemAfterKillingEnemies.SetActive(true);
				StartCoroutine(LevelTaskDelay());

			}else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs ==  4){
				Gameplay_Script_Handler.gsh.LevelTaskDialogue.GetComponentInChildren<Text>().text = "Now Plant a Bomb at their base";
				PickupItemAfterKillingEnemies.SetActive(true);
				StartCoroutine(LevelTaskDelay());
				
			}
			else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs ==  5){
				Gameplay_Script_Handler.gsh.LevelTaskDialogue.GetComponentInChildren<Text>().text = "Collect the Secret Document.Be Aware!";
				PickupItemAfterKillingEnemies.SetActive(true);
				StartCoroutine(LevelTaskDelay());
				
			}else{
				Gameplay_Script_Handler.gsh.AllEnemiesKilled();
			}

		}
	}

	/// <summary>
	/// Waits one second before showing the task dialogue, whose text EnemiesKilled has already set.
	/// </summary>
	IEnumerator LevelTaskDelay(){
		yield return new WaitForSeconds(1f);
		Gameplay_Script_Handler.gsh.LevelTaskDialogue.SetActive(true);
	}

	public void UpdateTargets(){
		Gameplay_Script_Handler.gsh.UpdateTotalKills(TotalNoEnemies,RemainingNoEnemies);
	}

	public void cutSceneInitilized(){
		cutSceneObj.SetActive(true);		
	}

	public void OnReachedGround(){
		LandSceneObj.SetActive(false);
		player.levelLoadFadeObj.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black,1.5f,true);
		Gameplay_Script_Handler.gsh.showPrimaryObjectives();
	}

	/// <summary>
	/// If the chosen weapon's slot is not owned, FirstWeapon steps down by one and the method calls
	/// itself. For example, Shotgun with slot 3 unowned falls to M1911, and if slot 2 is also
	/// unowned, to Knife, which sets slot 1 without a check. FirstWeapon keeps the fallback value.
	/// </summary>
	public void GunSelection(){
		print("gunSlection"+FirstWeapon);
		switch(FirstWeapon){
		case Weapons.Knife:
			player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 1;
			break;
		case Weapons.M1911:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[2].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 2;	
			}else{
				FirstWeapon = Weapons.Knife;
				GunSelection();
			}
			break;
		case Weapons.Shotgun:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[3].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 3;
			}else{
				FirstWeapon = Weapons.M1911;
				GunSelection();
			}
			break;
		case Weapons.MP5:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[4].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 4;
			}else{
				FirstWeapon = Weapons.Shotgun;
				GunSelection();
			}
			break;
		case Weapons.AK47:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[5].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 5;
			}else{
				FirstWeapon = Weapons.MP5;
				GunSelection();
			}
			break;
		case Weapons.M4:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[6].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 6;
			}else{

				FirstWeapon = Weapons.AK47;
				GunSelection();
			}
			break;
		case Weapons.Sniper:
			if(player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[7].GetComponent<WeaponBehavior>().haveWeapon){
				player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon = 7;
			}else{
				FirstWeapon = Weapons.M4;
				GunSelection();
			}			
			break;
		}
	}

}
