/*
 * Runs one gameplay scene: it picks the current level from saved preferences, activates its level
 * object and shows a loading screen, then either the level's objectives or its cut scene. Pause,
 * level-fail and level-complete dialogs, rewarded videos and in-app purchases all act on the same
 * active level, found by indexing totalLevels with selectedLevel_Prefs. Persistent progress
 * (unlocked level, XP, energy bars, bought power-ups) is read from and written to PlayerPrefs,
 * with separate keys when HalloweenMode is set. A single level_complete_or_fail_event flag makes
 * whichever result dialog is reached first the only one that runs; Time.timeScale is nearly
 * stopped after that dialog and restored to 1 by resume, restart, home and purchase paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Gameplay_Script_Handler : MonoBehaviour, IGSSInAppPurchases,RewardedVideoListenrer
{
    /// <summary>
    /// Switches every PlayerPrefs key and analytics event name between the Halloween set and the
    /// normal set, and changes which HUD elements Start enables.
    /// </summary>
    public bool HalloweenMode;

	[Header ("### Objective Screen ###")]
	public GameObject objective_dailoug;
    public Text objectives;
    public Text objectivesPart2;
    public bool showingPrimaryObjectives;
	/// <summary>
	/// The objective arrays and the ImagePart arrays are indexed by level number minus one, so
	/// entry 0 belongs to level 1. FailTexts is indexed by Random.Range(0, 5), so it needs at least
	/// five entries.
	/// </summary>
	public string[] objectiveTexts,objectiveTextsPart2,FailTexts;
    public Sprite[] ImagePart1, ImagePart2;
    public Image imageobj, imageobj2,ImageObjPause;
    public Text PauseTextBox,FailTextBox, PauseTextPart2;
    [Header ("### Assign Gameplay Button ###")]
	public GameObject gp_1,gp_2,gp_3;
    public GameObject WeaponChangeButton;

    [Header ("### Loading Screen ###")]
	public GameObject loadingScreenObject;

	[Header ("### Level Paused Dialoug ###")]
	public GameObject pause_dailoug;

	[Header ("### Level Failed Dialoug ###")]
	public GameObject level_fail;

	[Header ("### Level Complete Dialoug ###")]
	public GameObject level_complete;

	/// <summary>
	/// Indexed directly by the level number, unlike the objective arrays, so level 1 uses element 1
	/// and element 0 is not reached while levels start at 1.
	/// </summary>
	[Header ("### Total Levels in Scene ###")]
	public GameObject[] totalLevels;

	[Header ("### Other Gameplay Variables ###")]
	public bool level_complete_or_fail_event; 
	/// <summary>
	/// Limits showAds to one interstitial per scene instance; the pause path shows ads through its
	/// own call and ignores this flag.
	/// </summary>
	public bool displayAdsOnce;
	/// <summary>
	/// One-shot triggers polled in LateUpdate: setting either to true opens the matching dialog on
	/// the next frame and clears the flag.
	/// </summary>
	public bool level_complete_test;
	public bool level_fail_test;
	public GameObject rate_us_dialoug;
	public int selectedLevel_Prefs,unlockedLevel_Prefs;
    public Text TargetsKilled;
    public GameObject MiniMap;
    public int xp,Xpnew;
    public Text Xptext,XpNewText;
	/// <summary>
	/// TotalCountCheck finishes the level once this reaches exactly 8.
	/// </summary>
	public int Level2CollectionProps;
    public GameObject PickupCounter;
    public GameObject CrossHair;
    public GameObject GodMode,DoubleDamage,InappLevelFail;
    public GameObject GetAmmosButton1, GetAmmosButton2;
    /// <summary>
    /// Records which rewarded video was requested, so RewardedVideoComplete knows which reward to
    /// grant; both are cleared after each completion.
    /// </summary>
    bool give30ammos,givedoublereward; 
    public GameObject LevelTaskDialogue;
    /// <summary>
    /// Energy bar counts read from PlayerPrefs and shown as fillAmount = count / 6, so six bars is
    /// a full bar.
    /// </summary>
    public int EnergyLevelBar,LevelCompletevalue;
    public GameObject GoToHomeDialogue;
    public Image LevelFailEnergyBar,LevelCompleteEnergyBar,GPEnergyBar;
	/// <summary>
	/// Static handle to the latest instance, assigned in Awake so other scripts can call into the
	/// current scene's handler.
	/// </summary>
	public static Gameplay_Script_Handler gsh;

    /// <summary>
    /// The big banner is shown by the objective and level-complete screens, so it is hidden here
    /// when the scene unloads.
    /// </summary>
    void OnDestroy(){
		AdsUtility.hideBigBanner();
	}

    /// <summary>
    /// Sets up level state before any Start runs, so selectedLevel_Prefs is ready when Start picks
    /// the HUD buttons.
    /// </summary>
    void Awake(){
        gsh = this;
        CustomAnalytics.logDesignEvent ("GamePlay_Screen_");


        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
            SoundManager_Script._instance.GetComponent<AudioListener>().enabled = true;

        }

        // The default of 1 means a fresh install starts at level 1, and totalLevels[1] is
        // activated below.
        if(HalloweenMode)
        {
            selectedLevel_Prefs = PlayerPrefs.GetInt(MyGameConstants.currentLevelPrefHalloween, 1);

			CustomAnalytics.logLevelStarted ("Level_Started_Devil_",selectedLevel_Prefs.ToString());
			CustomAnalytics.logDesignEvent ("LevelStarted_Devil_"+selectedLevel_Prefs.ToString());
        }
        else
        {
            selectedLevel_Prefs = PlayerPrefs.GetInt(MyGameConstants.currentLevelPref, 1);

            CustomAnalytics.logLevelStarted("Level_Started_Firing_", selectedLevel_Prefs.ToString());
            CustomAnalytics.logDesignEvent("LevelStarted_Firing_" + selectedLevel_Prefs.ToString());
        }

        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        AdsUtility.hideBanner();


        if(HalloweenMode)
        {
            unlockedLevel_Prefs = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween, 1);
        }
        else
        {
            unlockedLevel_Prefs = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1);
        }

        // Resets the time scale, since the previous scene may have left it nearly stopped by a
        // pause or result dialog.
        Time.timeScale = 1;

        PlayerPrefs.SetInt("ChartBoastPart",1);

        // Only activates a level that exists; an out-of-range saved level leaves all level objects
        // inactive, although loadScreenDisplay still indexes totalLevels with it.
        if (selectedLevel_Prefs < totalLevels.Length) {
			loadNextLevel (selectedLevel_Prefs);
		}

        StartCoroutine(loadScreenDisplay());
    }

    /// <summary>
    /// Adjusts the HUD by level: normal levels 1 and 2 hide the weapon switch and crosshair, and
    /// level 2 also shows the pickup counter. In both modes, levels below 5 get the first ammo
    /// button and all others the second.
    /// </summary>
    private void Start()
    {
        if(HalloweenMode)
        {
            if (selectedLevel_Prefs < 5)
            {
                GetAmmosButton1.SetActive(true);
            }
            else if (selectedLevel_Prefs >= 5)
            {
                GetAmmosButton2.SetActive(true);
            }
        }
        else
        {
            if (selectedLevel_Prefs == 1)
            {
                WeaponChangeButton.SetActive(false);
                CrossHair.SetActive(false);
            }
            else if(selectedLevel_Prefs == 2)
            {
                WeaponChangeButton.SetActive(false);
                PickupCounter.SetActive(true);
                CrossHair.SetActive(false);
            }


            if (selectedLevel_Prefs < 5)
            {
                GetAmmosButton1.SetActive(true);
            }
            else if (selectedLevel_Prefs >= 5)
            {
                GetAmmosButton2.SetActive(true);
            }
        }

        // Example: 3 stored energy bars gives a fill of 3 / 6 = 0.5.
        GPEnergyBar.fillAmount = PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) / 6f;

    }
	void OnEnable()
	{
	}
	void OnDisable(){
	}

	/// <summary>
	/// Starts a rewarded video for 30 ammo; the flags are set before the call, so the callback
	/// knows which reward to grant.
	/// </summary>
	public void RewardedVideoShow()
	{
		give30ammos = true;
		givedoublereward = false;
		AdsUtility.showRewardedVideo (this);
	}

	public void DoubleCoinRewardedVideoShow(){
		give30ammos = false;
		givedoublereward = true;
	    AdsUtility.showRewardedVideo(this);
	}

	/// <summary>
	/// Grants whichever reward the flags select, then clears both so a repeated callback grants
	/// nothing more.
	/// </summary>
	public void RewardedVideoComplete()
	{
		if (give30ammos) {
			
			Time.timeScale = 1;
			// Ammo goes to the player of the active level object; the time scale is restored first
			// in case a result or pause dialog had slowed it.
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().player.WeaponBehaviorComponent.ammo += 30;

            if (SoundManager_Script._instance != null)
            {

                SoundManager_Script._instance.buttonClickSound();
                SoundManager_Script._instance.gp_Sound_Resume();
            }
		} else if (givedoublereward) {

			// Adds the level reward once more to the saved XP, which XpCalculateAnim has already
			// raised once. Example: saved XP 1200 after completion, reward 200, gives xp 1400 and
			// shows Xpnew as 400.
			xp = PlayerPrefs.GetInt(MyGameConstants.XP,0);
			xp = xp + Menus_Script_Handler.msh.LevelCompleteReward[selectedLevel_Prefs];
			Xpnew = Menus_Script_Handler.msh.LevelCompleteReward[selectedLevel_Prefs] + Menus_Script_Handler.msh.LevelCompleteReward[selectedLevel_Prefs];

			Xptext.text = " " + xp.ToString ();
			XpNewText.text = " " + Xpnew.ToString ();
			PlayerPrefs.SetInt (MyGameConstants.XP,xp);
		}

		give30ammos = givedoublereward = false;
	}	

	/// <summary>
	/// Only activates the object; Awake checks the index against the array length before calling.
	/// </summary>
	void loadNextLevel(int levelNumber)
	{
		totalLevels [levelNumber].SetActive (true);
	}

	 /// <summary>
	 /// Holds the loading screen for 2 seconds of scaled time, then starts the level's cut scene if
	 /// its LevelModel has one, or else the primary objectives.
	 /// </summary>
	 IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive (true);
		yield return new WaitForSeconds (2);
		loadingScreenObject.SetActive (false);

       
		if(!totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().hasCutScene)
		{
			showPrimaryObjectives ();
		}
		else
		{
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().cutSceneInitilized ();
		}
	    
	}

	/// <summary>
	/// Fills the primary objective dialog for the current level from the level-minus-one entries
	/// and marks it as primary, so Ok_dailoug_pressed later hides the HUD buttons briefly.
	/// </summary>
	void initializeObjective_Text()
	{

        AdsUtility.showBigBanner(BigBannerPosition.Left);

      
        objectives.text = objectiveTexts [selectedLevel_Prefs -1];

        objectivesPart2.text = objectiveTextsPart2[selectedLevel_Prefs - 1];

        imageobj2.sprite = ImagePart2[selectedLevel_Prefs - 1];
        // SetNativeSize resizes the Image to the new sprite's pixel size, since sprites per level
        // can differ.
        imageobj2.SetNativeSize();

        objective_dailoug.SetActive (true);
        showingPrimaryObjectives = true;
    }
    
	/// <summary>
	/// Shows a secondary objective by direct array index, with no level-minus-one offset, and
	/// leaves showingPrimaryObjectives unchanged.
	/// </summary>
	void initializeObjective_Text(int objectiveIndex)
	{
		objectives.text = objectiveTexts [objectiveIndex];
		objective_dailoug.SetActive (true);
	}
	/// <summary>
	/// Example: the eighth collected prop makes the count 8 and ends the level as complete through
	/// AllEnemiesKilled.
	/// </summary>
	public void TotalCountCheck()
	{
		if (Level2CollectionProps == 8) {
			
			AllEnemiesKilled ();
		}
	}

	public void showPrimaryObjectives (){
		initializeObjective_Text();
	}
	public void showSecondaryObjectives(int objectiveIndex){
		initializeObjective_Text(objectiveIndex);
	}

	/// <summary>
	/// Returns the Y angle of the active level's player spawn, in degrees.
	/// </summary>
	public float  GetYRotation()
	{
		return totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().playerPos.transform.eulerAngles.y;
	}

	/// <summary>
	/// Escape opens the pause dialog only when no result dialog has run and the pause dialog is not
	/// already open, so repeated presses do not stack pauses.
	/// </summary>
	void LateUpdate(){
		if (Input.GetKeyDown (KeyCode.Escape) && !level_complete_or_fail_event && !pause_dailoug.activeInHierarchy) {

		    pause_game_play ();

		}
		if (level_complete_test) {
			level_complete_test = false;
			level_complete_dailoug ();
		}
		if (level_fail_test) {
			level_fail_test = false;
			level_fail_dailoug ();
		}
	}

	public void rateUSButton()
	{

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        CustomAnalytics.logDesignEvent ("User_Rated_from_Gameplay");

		AdsUtility.openRateApp ();
	}

	public void hide_all_game_play_buttons(){
		gp_1.SetActive (false);
		gp_2.SetActive (false);
		gp_3.SetActive (false);

	}
	/// <summary>
	/// The third button is shown only once the level's Enemies object is active, which
	/// Ok_dailoug_pressed does; before that only two buttons return.
	/// </summary>
	public void show_all_game_play_buttons(){
		gp_1.SetActive (true);
		gp_2.SetActive (true);
        if(totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().Enemies.activeInHierarchy)
        gp_3.SetActive(true);
    }

    /// <summary>
    /// Shows the energy bar on the complete dialog and reads the saved XP; the coroutine then adds
    /// the level reward and saves it.
    /// </summary>
    public void XpCalculate()
    {
        LevelCompletevalue = PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0);
        LevelCompleteEnergyBar.fillAmount = LevelCompletevalue / 6f;

        xp = PlayerPrefs.GetInt(MyGameConstants.XP,0);
		        
        StartCoroutine(XpCalculateAnim());
	}

	/// <summary>
	/// The 0.05 second wait runs before the 1.7 second slowdown in delayedTimeScaler_CompleteFail,
	/// so the update lands at normal speed. Example: saved XP 1000 and reward 200 give xp 1200 and
	/// Xpnew 200, saved back at once.
	/// </summary>
	IEnumerator XpCalculateAnim()
	{
       
            yield return new WaitForSeconds(0.05f);

            xp = xp + Menus_Script_Handler.msh.LevelCompleteReward[selectedLevel_Prefs];
            Xpnew = Menus_Script_Handler.msh.LevelCompleteReward[selectedLevel_Prefs];

			Xptext.text = " "+ xp.ToString();
			XpNewText.text = " " + Xpnew.ToString();

		    PlayerPrefs.SetInt(MyGameConstants.XP, xp);
	}

	/// <summary>
	/// Closing the objective dialog starts play: it hides the big banner, shows the minimap and
	/// activates the level's enemies.
	/// </summary>
	public void Ok_dailoug_pressed() {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        objective_dailoug.SetActive (false);

        AdsUtility.hideBigBanner();

        MiniMap.SetActive(true);
		totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().Enemies.SetActive (true);

		// In Halloween mode and on normal levels 3, 4 and 5 the pickup that follows the enemy
		// kills starts hidden.
		if (HalloweenMode) {
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().PickupItemAfterKillingEnemies.SetActive (false);
		}
		else if(selectedLevel_Prefs == 3)
		{
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().PickupItemAfterKillingEnemies.SetActive (false);
		}
		else if(selectedLevel_Prefs == 4)
		{
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().PickupItemAfterKillingEnemies.SetActive (false);
		}
		else if(selectedLevel_Prefs == 5)
		{
			totalLevels [selectedLevel_Prefs].GetComponent<LevelModel> ().PickupItemAfterKillingEnemies.SetActive (false);
		}

		// For the primary objective the HUD buttons are hidden for 0.5 seconds and then restored
		// through show_all_game_play_buttons.
		if (showingPrimaryObjectives) {
			StartCoroutine (disable_game_play_buttons_on_start(0.5f));
		}
	}

	IEnumerator disable_game_play_buttons_on_start(float disable_time)
	{
		hide_all_game_play_buttons ();
		yield return new WaitForSeconds (disable_time);
		show_all_game_play_buttons ();
	}

    /// <summary>
    /// Opens the power-up offer on level fail and turns off the button for any power-up already
    /// bought, as recorded by a stored value of 1.
    /// </summary>
    public void LevelFailInappWindowActive()
    {
        InappLevelFail.SetActive(true);

        if (PlayerPrefs.GetInt(MyGameConstants.GodMode,0) == 1)
        {
            GodMode.GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt(MyGameConstants.DoubleDamage,0) == 1)
        {
            DoubleDamage.GetComponent<Button>().interactable = false;
        }
    }

	/// <summary>
	/// Pauses play: stops the gameplay music, hides the HUD, fills the pause dialog with the
	/// current level's objective and disables every AI component under the level's Enemies object.
	/// </summary>
	public void pause_game_play(){

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }

        CustomAnalytics.logDesignEvent ("Pause_screen");

		hide_all_game_play_buttons ();

        // The time scale is slowed only after 1.2 seconds by the coroutine, so play keeps running
        // at full speed until then.
        StartCoroutine(delayedTimeScaler_Pause());
        PauseTextBox.text = objectiveTexts[selectedLevel_Prefs - 1];
        PauseTextPart2.text = objectiveTextsPart2[selectedLevel_Prefs - 1];
        ImageObjPause.sprite = ImagePart2[selectedLevel_Prefs - 1];
        ImageObjPause.SetNativeSize();
        pause_dailoug.SetActive (true);

        AI[] Totalenemies = totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().Enemies.GetComponentsInChildren<AI>();

        foreach (var item in Totalenemies)
        {
            item.enabled = false;
        }
    }

    /// <summary>
    /// Slows time only if the pause dialog is still open after the wait, so a resume within 1.2
    /// seconds keeps normal speed; the interstitial request is sent in either case.
    /// </summary>
    IEnumerator delayedTimeScaler_Pause()
    {
        yield return new WaitForSeconds(1.2f);
        if (pause_dailoug.activeInHierarchy)
        {
            // WaitForSeconds uses scaled time, so any coroutine waiting after this point barely
            // advances until the time scale is set back to 1.
            Time.timeScale = 0.0000001f;
        }

        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        AdsUtility.showAd(false);
    }
	/// <summary>
	/// Reverses pause_game_play: restores HUD buttons, time scale and music, closes the dialog and
	/// re-enables every AI under Enemies with spawned set to true.
	/// </summary>
	public void resume_game_play(){

        if (SoundManager_Script._instance != null)
        {

            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }
        	
		show_all_game_play_buttons ();
		Time.timeScale = 1;
        pause_dailoug.SetActive (false);

        AI[] Totalenemies = totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().Enemies.GetComponentsInChildren<AI>();

        foreach (var item in Totalenemies)
        {
            item.spawned = true;
            item.enabled = true;
        }
    }

	/// <summary>
	/// A restart needs at least 2 stored energy bars and reloads the active scene by build index;
	/// with fewer it opens the go-home dialog.
	/// </summary>
	public void restart_game_play()
	{

        if(PlayerPrefs.GetInt(MyGameConstants.EnergyBars,0) >= 2)
        {
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.buttonClickSound();
            }
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        else
        {
            GoToHomeDialogue.SetActive(true);
        }
    }

	public void home()
	{

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        Time.timeScale = 1;
		SceneManager.LoadScene ("MainMenu");
	}

    /// <summary>
    /// Same as home, but stores EnergyGetter = 1 before loading MainMenu.
    /// </summary>
    public void homeTogetEnergy()
    {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        PlayerPrefs.SetInt(MyGameConstants.EnergyGetter, 1);

        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Closes the rate prompt and makes sure the level-complete dialog is visible.
    /// </summary>
    public void not_now_rate(){

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

		rate_us_dialoug.SetActive (false);
		level_complete.SetActive (true);
	
	}

	/// <summary>
	/// Handles a level loss once: logs analytics, stops music, plays the fail sound, vibrates,
	/// shows a random fail text, takes 2 energy bars, deactivates the level object and opens the
	/// power-up offer.
	/// </summary>
	public void level_fail_dailoug(){
		if (!level_complete_or_fail_event) {
           
            if (HalloweenMode) {
				CustomAnalytics.logLevelFailed ("Failed_Level_Devil_", selectedLevel_Prefs.ToString ());
				CustomAnalytics.logDesignEvent ("Failed_Level_Devil_" + selectedLevel_Prefs.ToString ());
			} else {
				CustomAnalytics.logLevelFailed ("Failed_Level_Firing_", selectedLevel_Prefs.ToString ());
				CustomAnalytics.logDesignEvent ("Failed_Level_Firing_" + selectedLevel_Prefs.ToString ());
			}

            // Set before any other work so a second call, such as a later LevelOver coroutine,
            // returns at once.
            level_complete_or_fail_event = true;

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();

                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }

			hide_all_game_play_buttons ();
            Handheld.Vibrate ();

            // Random.Range with int arguments excludes the upper bound, so the index is 0 to 4.
            int randomTextNumber = Random.Range(0, 5);
            FailTextBox.text = FailTexts[randomTextNumber];
			level_fail.SetActive (true);
            EnergyLevelSetter();

            totalLevels[selectedLevel_Prefs].SetActive(false);

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.GetComponent<AudioListener>().enabled = false;
            }

            // After 1.7 seconds the coroutine slows time and shows at most one interstitial.
            StartCoroutine(delayedTimeScaler_CompleteFail());

            LevelFailInappWindowActive();

		}
	}

    /// <summary>
    /// Removes 2 energy bars from the stored count and shows the result. Example: 4 bars become 2
    /// and the fill becomes 2 / 6, about 0.33.
    /// </summary>
    public void EnergyLevelSetter()
    {

        EnergyLevelBar = PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0);
        EnergyLevelBar -= 2;
        PlayerPrefs.SetInt(MyGameConstants.EnergyBars, EnergyLevelBar);
        LevelFailEnergyBar.fillAmount = EnergyLevelBar / 6f;
    }
	/// <summary>
	/// Handles a level win once: logs analytics, may unlock the next level, plays the complete
	/// sound, may show the rate prompt, shows the XP reward and deactivates the level object.
	/// </summary>
	public void level_complete_dailoug(){ 
		if (!level_complete_or_fail_event) {
			level_complete_or_fail_event = true;

			if (HalloweenMode) {
				CustomAnalytics.logLevelCompleted ("Level_Completed_Devil_", selectedLevel_Prefs.ToString ());
				CustomAnalytics.logDesignEvent ("Level_Completed_Devil_" + selectedLevel_Prefs.ToString ());
			} else {
				CustomAnalytics.logLevelCompleted ("Level_Completed_Firing_", selectedLevel_Prefs.ToString ());
				CustomAnalytics.logDesignEvent ("Level_Completed_Firing_" + selectedLevel_Prefs.ToString ());
			}

			if (HalloweenMode) {
				// Unlocks the next level only when the level played is the highest unlocked one
				// and not the last in totalLevels. Example: current 3, unlocked 3, ten levels:
				// unlocked becomes 4; replaying level 2 with 4 unlocked changes nothing.
				if (PlayerPrefs.GetInt (MyGameConstants.currentLevelPrefHalloween, 1) == PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPrefHalloween, 1) && selectedLevel_Prefs < totalLevels.Length - 1) {

					PlayerPrefs.SetInt (MyGameConstants.unlockedLevelPrefHalloween, PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPrefHalloween, 1) + 1);
					unlockedLevel_Prefs = PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPrefHalloween, 1);
				}
			} else if (PlayerPrefs.GetInt (MyGameConstants.currentLevelPref, 1) == PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1) && selectedLevel_Prefs < totalLevels.Length - 1) {

				PlayerPrefs.SetInt (MyGameConstants.unlockedLevelPref, PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1) + 1);
				unlockedLevel_Prefs = PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1);


			}

			Handheld.Vibrate ();

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();

                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }

            hide_all_game_play_buttons ();

            if (HalloweenMode) {
				// The rate prompt appears when level 3 is completed and ratePref is not 1; setting
				// it to 1 here stops it from showing again.
				if (PlayerPrefs.GetInt (MyGameConstants.currentLevelPrefHalloween, 1) == 3 && PlayerPrefs.GetInt (MyGameConstants.ratePref) != 1) {
					PlayerPrefs.SetInt (MyGameConstants.ratePref, 1);
					rate_us_dialoug.SetActive (true);
				}
			} else if (PlayerPrefs.GetInt (MyGameConstants.currentLevelPref, 1) == 3 && PlayerPrefs.GetInt (MyGameConstants.ratePref) != 1) {
				PlayerPrefs.SetInt (MyGameConstants.ratePref, 1);
				rate_us_dialoug.SetActive (true);
			}
			level_complete.SetActive (true);





            XpCalculate();

            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.GetComponent<AudioListener>().enabled = false;
            }

            totalLevels [selectedLevel_Prefs].SetActive (false);

            AdsUtility.showBigBanner(BigBannerPosition.Left);

            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
	}

    /// <summary>
    /// Runs 1.7 seconds after either result dialog, then nearly stops time and calls showAds.
    /// </summary>
    IEnumerator delayedTimeScaler_CompleteFail()
    {
        yield return new WaitForSeconds(1.7f);

        Time.timeScale = 0.0000001f;

        showAds();
    }

    /// <summary>
    /// Before returning to the main menu, sets the character selection flag to 1 when XP reaches a
    /// threshold whose matching robot key is still 0, else to 0. Thresholds are checked in
    /// ascending order and the first match wins: with xp 3500 and robot1 already 1 but robot2 0,
    /// the second branch sets 1; with xp 1000 it is 0.
    /// </summary>
    public void next_button_pressed(){
        if (HalloweenMode)
        {

			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.buttonClickSound ();
				SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound ();
			}

            if (xp >= 2200 && PlayerPrefs.GetInt(MyGameConstants.robot1halloween, 0) == 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
            }
            else if (xp >= 3100 && PlayerPrefs.GetInt(MyGameConstants.robot2halloween, 0) == 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
            }
            else if (xp >= 5000 && PlayerPrefs.GetInt(MyGameConstants.robot3halloween, 0) == 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
            }
            else if (xp >= 6200 && PlayerPrefs.GetInt(MyGameConstants.robot4halloween, 0) == 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
            }
            else if (xp >= 7400 && PlayerPrefs.GetInt(MyGameConstants.robot5halloween, 0) == 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
            }
            else
            {
                PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 0);
            }

            // Marks the return from gameplay and sets ChartBoastPart to 0 before loading MainMenu.
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene("MainMenu");
        }

        else
        {

			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.buttonClickSound ();
				SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound ();
			}

            if (xp >= 2200 && PlayerPrefs.GetInt(MyGameConstants.robot1,0) == 0) {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
            } else if (xp >= 3100 && PlayerPrefs.GetInt(MyGameConstants.robot2,0) == 0) {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
            } else if (xp >= 5000 && PlayerPrefs.GetInt(MyGameConstants.robot3,0) == 0) {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
            } else if (xp >= 6200 && PlayerPrefs.GetInt(MyGameConstants.robot4,0) == 0) {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
            } else if (xp >= 7400 && PlayerPrefs.GetInt(MyGameConstants.robot5,0) == 0) {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
            } else {
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 0);
            }

            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene("MainMenu");
        }
	}

    /// <summary>
    /// Every purchase goes through here with this object as the callback target, so
    /// PurchaseSuccessful or PurchaseFailed runs with the product id.
    /// </summary>
    public void handlerIAPItem(string id)
    {
        PELDERIXInAppPurchases.PurchaseItem(id, this);
    }

    /// <summary>
    /// Matches the id against fixed SKU indices: the ammo packs (11 to 16) restore the time scale,
    /// while God Mode (2) and Double Damage (3) only log.
    /// </summary>
    public void PurchaseFailed(string Id)
    {
        if (PELDERIXInAppPurchases.instance.SKUS[14].ID.Equals(Id))
        {
            Time.timeScale = 1;
            Debug.Log("######################## 150 Ammos InApp Canceled ###########################");
        }
        else if (PELDERIXInAppPurchases.instance.SKUS[15].ID.Equals(Id))
        {
            Time.timeScale = 1;

            Debug.Log("######################## 250 Ammos InApp Canceled ###########################");
        }
        else if (PELDERIXInAppPurchases.instance.SKUS[16].ID.Equals(Id))
        {
            Time.timeScale = 1;
            Debug.Log("######################## 5000 Ammos InApp Canceled ###########################");
        }

        else if (PELDERIXInAppPurchases.instance.SKUS[11].ID.Equals(Id))
        {
            Time.timeScale = 1;
            Debug.Log("######################## 550 Ammos InApp Canceled ###########################");
        }
        else if (PELDERIXInAppPurchases.instance.SKUS[12].ID.Equals(Id))
        {
            Time.timeScale = 1;
            Debug.Log("######################## 1500 Ammos InApp Canceled ###########################");
        }
        else if (PELDERIXInAppPurchases.instance.SKUS[13].ID.Equals(Id))
        {
            Time.timeScale = 1;
            Debug.Log("######################## 3000 Ammos InApp Canceled ###########################");
        }
        else if (PELDERIXInAppPurchases.instance.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## GodMode InApp Canceled ###########################");
        }

        else if (PELDERIXInAppPurchases.instance.SKUS[3].ID.Equals(Id))
        {
            Debug.Log("######################## Double Damage InApp Canceled ###########################");
        }

    }

    /// <summary>
    /// Grants the purchase by fixed SKU index: 14, 15, 16, 11, 12 and 13 add 150, 250, 5000, 550,
    /// 1500 and 3000 ammo to the active level's player, while 2 and 3 store the God Mode or Double
    /// Damage flag and turn off its button.
    /// </summary>
    public void PurchaseSuccessful(string Id)
    {
        if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[14].ID))
        {
            CustomAnalytics.logDesignEvent("150_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 150;
            Time.timeScale = 1;
        }
        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[15].ID))
        {
            CustomAnalytics.logDesignEvent("250_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 250;
            Time.timeScale = 1;
        }
        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[16].ID))
        {
            CustomAnalytics.logDesignEvent("5000_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 5000;
            Time.timeScale = 1;
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[11].ID))
        {
            CustomAnalytics.logDesignEvent("550_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 550;
            Time.timeScale = 1;
        }
        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[12].ID))
        {
            CustomAnalytics.logDesignEvent("1500_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 1500;
            Time.timeScale = 1;
        }
        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[13].ID))
        {
            CustomAnalytics.logDesignEvent("3000_Ammos_InApp_Purchased");
            totalLevels[selectedLevel_Prefs].GetComponent<LevelModel>().player.WeaponBehaviorComponent.ammo += 3000;
            Time.timeScale = 1;
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[2].ID))
        {

            CustomAnalytics.logDesignEvent("GodMode_InApp_Purchased");

            PlayerPrefs.SetInt(MyGameConstants.GodMode, 1);

            GodMode.GetComponent<Button>().interactable = false;

        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[3].ID))
        {

            CustomAnalytics.logDesignEvent("DamageDouble_InApp_Purchased");
            PlayerPrefs.SetInt(MyGameConstants.DoubleDamage, 1);
            DoubleDamage.GetComponent<Button>().interactable = false;
        }


    }

    /// <summary>
    /// Requests an interstitial at most once per scene load through displayAdsOnce and sets
    /// ChartBoastPart to 1 first.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);

            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            AdsUtility.showAd(false);
        }
    }

    /// <summary>
    /// Shows kills as killed over total. Example: 10 total and 3 remaining gives "7 / 10".
    /// </summary>
    public void UpdateTotalKills(int TotalNoEnemies,int RemainingNoEnemies)
    {
         TargetsKilled.text =(TotalNoEnemies - RemainingNoEnemies).ToString() + " / " + TotalNoEnemies.ToString();
    }

    public void AllEnemiesKilled()
    {
        StartCoroutine(LevelOver(true));
    }

	public void PlayerDied () {
		StartCoroutine (LevelOver (false));
	}

	/// <summary>
	/// Hides the HUD at once, then waits 2 seconds of scaled time before opening the result dialog;
	/// if a dialog already ran in between, the guard flag makes this call do nothing.
	/// </summary>
	IEnumerator LevelOver(bool isComplete) {

		hide_all_game_play_buttons ();

        
        yield return new WaitForSeconds(2.0f);
		if (isComplete)
			level_complete_dailoug ();
		else
			level_fail_dailoug ();
	}

    /// <summary>
    /// Starts the God Mode purchase; the result arrives through PurchaseSuccessful or
    /// PurchaseFailed.
    /// </summary>
    public void GodModePressed()
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[2].ID);   
    }

    public void DoubleDamagePressed()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[3].ID);
    }

    /// <summary>
    /// Each ammo pack button plays the click, resumes the gameplay music, starts its purchase and
    /// sets the time scale to 1 right after the purchase request.
    /// </summary>
    public void OneFiftyButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[14].ID);
        Time.timeScale = 1;
    }

    public void TwoFiftyButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[15].ID);
        Time.timeScale = 1;
    }

    public void FiveThousandButton()
    {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[16].ID);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Buys SKU 11, which PurchaseSuccessful turns into 550 ammo.
    /// </summary>
    public void RFPSFiveFiftyButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[11].ID);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Buys SKU 12, which PurchaseSuccessful turns into 1500 ammo.
    /// </summary>
    public void RFPSFifteenButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[12].ID);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Buys SKU 13, which PurchaseSuccessful turns into 3000 ammo.
    /// </summary>
    public void RFPSthreeThousandButton()
    {

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[13].ID);
        Time.timeScale = 1;
    }
}
