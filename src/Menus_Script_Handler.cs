/*
 * Runs the main menu scene. Awake and Start restore saved state from PlayerPrefs, and Start can
 * send a player returning from gameplay straight to level or character selection. PlayerPrefs is
 * the shared store for energy bars (0 to 6, shown as a fill), coins (kept under the XP key),
 * unlocked-level counts for normal and Halloween mode, and first-time flags. The play path runs
 * playButton, then the GameStoryPlayed coroutine, then level_selection_initaliztion, then
 * levelCheck; PlayLevel loads a gameplay scene only when energy and lock state allow. Purchases go
 * through handlerIAPItem to PELDERIXInAppPurchases, which reports back through PurchaseSuccessful
 * or PurchaseFailed by SKU id, and rewarded videos report back through RewardedVideoComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Purchasing;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// This class passes itself as the callback object both to PELDERIXInAppPurchases and to
/// AdsUtility.showRewardedVideo, so purchase and video results arrive on this same instance.
/// </summary>
public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases, RewardedVideoListenrer {


	[Header ("######### Main Menu Screen Stuff #########")]
	public GameObject PlayButton;
	public GameObject loadingScreenObject;
	public GameObject main_menu_screen;
	public GameObject level_selectionHalloween;
	public GameObject level_selection;
	public GameObject unlockAllButton;
	public GameObject unlockAllButtonHalloween;
	public GameObject RemoveAdsButton;
	public GameObject rewardedAdsButtonHalloween;
	public GameObject restore;
	public GameObject rewardedAdsButton;
	public GameObject privacyButton;
	public GameObject inAppSheet;
	public GameObject WeaponSelection;

	[Header ("######### About Us Screen Stuff #########")]
	public GameObject aboutUs_Dialoug;
	public GameObject aboutUsButton;
	public string aboutUs_text;
	public Text aboutUs_Text_UI;
	/// <summary>
	/// Awake deactivates every entry in this array when showSocialMediaButtons is false.
	/// </summary>
	public GameObject[] aboutUsDialoug_InteractiveButtons;

	[Header ("######### Settings Screen Stuff #########")]
	public GameObject settings_Dialoug;
	/// <summary>
	/// changeQuality_Settings swaps these three images between their ON and OFF sprites so that
	/// only the chosen quality button shows ON.
	/// </summary>
	public Image lowButton;
	public Image mediumButton;
	public Image highButton;
	public Sprite lowButton_ON;
	public Sprite mediumButton_ON;
	public Sprite highButton_ON;
	public Sprite lowButton_OFF;
	public Sprite mediumButton_OFF;
	public Sprite highButton_OFF;
	public string fb_Link;
	public string youTube_Link;
	public string gPlus_Link;
	public string twitterLink;

	[Header ("######### Level Selection Screen Stuff #########")]
	public GameObject[] level;
	[Header ("######### Level Selection Halloween Screen Stuff #########")]
	public GameObject[] levelHalloween;
	/// <summary>
	/// Holds the unlocked count that levelCheck last read for the active mode. It is the number of
	/// entries, counted from the start of level or levelHalloween, whose lock overlay gets hidden.
	/// </summary>
	public int playerPrefUnlockValue;

	[Header ("######### Other Important Variables Stuff #########")]
	public bool inLevelSelection;
	public bool inLevelSelectionHalloween;
	public Slider volumeSilder_ref;
	public Slider musicSilder_ref;
	public bool showSocialMediaButtons;
	public string currentPrivacyLink;
	[Header ("######### CLEAR ALL DATA (EDITOR ONLY) #########")]
	public bool clearData;
    public GameObject robotSelection;
    public GameObject GameStoryObject;
    public GameObject GameStoryObjectHorror;
    public GameObject robotSelectionHaloloween;
    public int[] LevelCompleteReward;

    public GameObject UnlockEveryThingDialogue;
    public GameObject unlockAllCharsDialogue;
    public GameObject unlockAllCharsDialogueHalloween;
    public GameObject unlockalllevelsHalloweenDialogue;

    public Image EnergyFiller;
    /// <summary>
    /// Holds the energy bar count as a float so that dividing by 6 gives a fractional fill amount
    /// instead of integer division.
    /// </summary>
    public float ImageFillerAmount;
    public GameObject EnergyFillerDialogue;
    public GameObject GetsomeCoins;
    public GameObject EnergyFull;
    public GameObject EnergyFilledPopup;
    public Text TotalCoinsText;
    /// <summary>
    /// A cached copy of the XP pref, refreshed only by UpdateMMCoins.
    /// </summary>
    int TotalCoins;
    public GameObject Env;
    public GameObject ModeUnlockText;

    public GameObject LockImageMode;
    /// <summary>
    /// Awake points this at the instance that most recently woke, so other scripts can reach the
    /// menu without a scene lookup.
    /// </summary>
    public static Menus_Script_Handler msh;
    /// <summary>
    /// showRewardedAd always sets isunlockLevel and isGetEnergy as opposites, so
    /// RewardedVideoComplete grants exactly one kind of reward per video.
    /// </summary>
    bool isunlockLevel;
    bool isGetEnergy;

    void Awake()
    {
        CustomAnalytics.logDesignEvent("MainMenu_Screen_");
        // WaitForSeconds counts scaled time. If gameplay left the time scale at 0, the loading
        // screen and story coroutines would never finish without this reset.
        Time.timeScale = 1;
        msh = this;
        // Copies the Inspector string into the About Us text at startup, so editing aboutUs_text
        // later at runtime does not change the shown text.
        aboutUs_Text_UI.text = aboutUs_text;
        if (showSocialMediaButtons == false)
        {
            for (int i = 0; i < aboutUsDialoug_InteractiveButtons.Length; i++)
            {
                aboutUsDialoug_InteractiveButtons[i].SetActive(false);
            }
        }
        if (AdsUtility.areAdsRemoved())
            RemoveAdsButton.SetActive(false);
        else
            RemoveAdsButton.SetActive(true);

        // EnergyGetter works as a one-shot request. When another scene sets it to 1, the energy
        // dialogue opens on menu entry, and it is reset to 0 so the dialogue does not open again
        // next time.
        if (PlayerPrefs.GetInt(MyGameConstants.EnergyGetter, 0) == 1)
        {
            EnergyFillerDialogue.SetActive(true);
            PlayerPrefs.SetInt(MyGameConstants.EnergyGetter, 0);
        }
        // The energy fill is drawn before the menu is shown. On a fresh install, this call also
        // grants the starting 6 bars.
        CheckEnergy();
        Env.SetActive(true);
    }
    public void StoreScreen()
    {
        CustomAnalytics.logDesignEvent("Store_Screen_");
    }
    /// <summary>
    /// Reads or initialises the energy bar count and draws it as a fill of count / 6. For example,
    /// 4 stored bars give a fill amount of about 0.667. The purchase and video energy methods call
    /// this again after they change the pref.
    /// </summary>
    public void CheckEnergy()
    {        
        //Energy First time

        if (PlayerPrefs.GetInt(MyGameConstants.FirstTimeMM, 0) == 0)
        {
            PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
            ImageFillerAmount = 6;
            PlayerPrefs.SetInt(MyGameConstants.EnergyBars, (int)ImageFillerAmount);
            EnergyFiller.fillAmount = ImageFillerAmount / 6.0f;
            Debug.Log("ImageFillerAmount =" + ImageFillerAmount);
        }
        else
        {
            ImageFillerAmount = PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0);
            EnergyFiller.fillAmount = ImageFillerAmount / 6.0f;
            Debug.Log("ImageFillerAmount =" + ImageFillerAmount);
        }

    }
    /// <summary>
    /// Coins are stored under the XP key, so this and the energy purchase methods read and write
    /// the same value.
    /// </summary>
    public void UpdateMMCoins()
    {
        TotalCoins = PlayerPrefs.GetInt(MyGameConstants.XP, 0);
        TotalCoinsText.text = TotalCoins.ToString();
    }
	public void privacyButton_Click(){
		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		Application.OpenURL(currentPrivacyLink);
	}

    /// <summary>
    /// Start waits for Awake to finish, so the energy, ad button and msh setup are already done
    /// when Start routes the player.
    /// </summary>
    void Start(){
		SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);

        StartCoroutine(loadScreenDisplay());
		// When returning from gameplay with Coming_From_GP set to "Yes", the menu is skipped. A
		// pending character-selection flag for the current mode opens character selection with its
		// unlock dialogue and clears the flag; without that flag, playButton goes to level
		// selection.
		if(PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
        {
            if (MyGameConstants.HalloweenMode)
            {
                if (PlayerPrefs.GetInt(MyGameConstants.characterSelectionHalloween, 0) == 1)
                {
                    playButton_newHalloween();
                    unlockAllCharsDialogueHalloween.SetActive(true);
                    PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 0);
                }
                else
                {
                    playButton();
                }
            }
            else
            
            if (PlayerPrefs.GetInt(MyGameConstants.characterSelection, 0) == 1)
            {
                playButton_new();
                unlockAllCharsDialogue.SetActive(true);
                PlayerPrefs.SetInt(MyGameConstants.characterSelection, 0);
            }
            else
            {
                playButton();
            }
        }

		// The Halloween lock image is hidden once more than 5 normal levels are unlocked. The
		// default of 1 keeps it locked on a fresh install, and HalloweenModeUnlockChecker uses the
		// matching threshold of 5 or fewer.
		if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) > 5)
			LockImageMode.SetActive(false);
    }
    /// <summary>
    /// Passing true asks for a level unlock reward and false asks for two energy bars. The flags
    /// must be set before the video starts because the reward is chosen only when the completion
    /// callback runs.
    /// </summary>
    public void showRewardedAd(bool UnlockLevel)
    {
        isunlockLevel = UnlockLevel;
        isGetEnergy = !UnlockLevel;
        AdsUtility.showRewardedVideo(this);
    }
    /// <summary>
    /// With the unlock flag set, this raises the active mode's unlocked count by one and refreshes
    /// the locks. For example, a count of 3 becomes 4, levels 1 to 4 lose their overlays, and
    /// because 4 is even, levelCheck opens the unlock-all dialogue when the selection screen is
    /// showing.
    /// </summary>
    public void RewardedVideoComplete()
    {        
        if (isunlockLevel)
        {
            if (MyGameConstants.HalloweenMode)
            {             
                // The count defaults to 1 when the key is missing, so the first rewarded unlock
                // stores 2. The analytics event after this line reads the count again and
                // therefore logs the new value.
                PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPrefHalloween, PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween, 1) + 1);
                CustomAnalytics.logDesignEvent("Unlock_Halloween_Lev_" + PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween, 1) + "_RewardAd");
                // When the count reaches the array length, both unlock offers are hidden. This
                // also stops further rewarded increments from this screen, which keeps the count
                // within the array bounds that levelCheck indexes.
                if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween) >= levelHalloween.Length)
                {
                    unlockAllButtonHalloween.SetActive(false);
                    rewardedAdsButtonHalloween.SetActive(false);
                }
                
                levelCheck();
            }

            else
            {
                PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) + 1);
                CustomAnalytics.logDesignEvent("Unlock_Firing_Lev_" + PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) + "_RewardAd");
                if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref) >= level.Length)
                {
                    unlockAllButton.SetActive(false);
                    rewardedAdsButton.SetActive(false);
                }
                levelCheck();
                
            }
        }
        else
        if (isGetEnergy)
        {
            // The energy reward goes through the same 4-bar cap as the other energy methods, so a
            // full meter shows EnergyFull and grants nothing.
            VideotoGet2EnergyBars();
        }


    }


	/// <summary>
	/// Covers the menu with the loading screen for a fixed 5 seconds of scaled time. PlayLevel
	/// reuses the same object while a gameplay scene loads.
	/// </summary>
	IEnumerator loadScreenDisplay(){
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds (5f);
        loadingScreenObject.SetActive(false);
    }

	/// <summary>
	/// Escape on the main menu shows the exit ad, while Escape inside either level selection screen
	/// runs backButton. LateUpdate reads the flags after any button handler in this frame has
	/// changed them.
	/// </summary>
	void LateUpdate(){
		if (inLevelSelection == false && inLevelSelectionHalloween == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                AdsUtility.showExitAd();
            }
        }
       else
        {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				backButton ();
			}

		}
	}
    // halloween Mode Locked
    public void HalloweenModeUnlockChecker()
    {      
        if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) <= 5)

            ModeUnlockText.SetActive(true);        
    }

    /// <summary>
    /// The bool chooses between showing and hiding the dialogue. The click sound plays only if a
    /// SoundManager_Script instance exists, and the same guard appears in every other button
    /// handler that plays the click sound.
    /// </summary>
    public void aboutUsDialoug(bool show){

		if(SoundManager_Script._instance!=null)
		SoundManager_Script._instance.buttonClickSound();

		if (show == true)
			aboutUs_Dialoug.SetActive (true);
		else if (show == false)
			aboutUs_Dialoug.SetActive (false);
	}

	public void settingsDialoug(bool show){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		if (show == true)
			settings_Dialoug.SetActive (true);
		else if (show == false)
			settings_Dialoug.SetActive (false);
	}

	/// <summary>
	/// Logs a design event and then hands off to AdsUtility to open the rating page.
	/// </summary>
	public void rateUSButton(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		CustomAnalytics.logDesignEvent ("Rated_from_MainMenu");
		AdsUtility.openRateApp ();

	}

	public void moreAppsButton(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		CustomAnalytics.logDesignEvent ("MoreApps_from_MainMenu");
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");//more appps link
	}

	public void visitFacebook(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL(fb_Link);
	}

	public void visitYoutube(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL(youTube_Link);
	}

	public void visitTwitter(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL(twitterLink);
	}


	public void visitGooglePlus(){
		Application.OpenURL(gPlus_Link);
	}

	/// <summary>
	/// Hides the main menu and both character selection screens before the coroutine opens level
	/// selection, so only one screen is visible at a time.
	/// </summary>
	public void playButton(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
        robotSelection.SetActive(false);
        robotSelectionHaloloween.SetActive(false);
        main_menu_screen.SetActive(false);
        StartCoroutine(GameStoryPlayed());
	}

    /// <summary>
    /// On the first play in each mode, this shows that mode's story object for 1 second before
    /// setting its first-time flag, so the story appears once per mode. Later plays wait only 0.1
    /// second.
    /// </summary>
    public IEnumerator GameStoryPlayed()
    {
        //story First time

        if (MyGameConstants.HalloweenMode)
        {
            if (PlayerPrefs.GetInt(MyGameConstants.isFirstTimeHorror, 0) == 0)
            {
                GameStoryObjectHorror.SetActive(true);
                yield return new WaitForSeconds(1.0f);
                PlayerPrefs.SetInt(MyGameConstants.isFirstTimeHorror, 1);
            }
        }
        else if (PlayerPrefs.GetInt(MyGameConstants.isFirstTime, 0) == 0)
        {
            GameStoryObject.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            PlayerPrefs.SetInt(MyGameConstants.isFirstTime, 1);
        }

       yield return new WaitForSeconds(0.1f);
        // The selection screen is activated before level_selection_initaliztion runs because
        // levelCheck opens the unlock-all dialogue only when the screen is active in the
        // hierarchy.
        if (MyGameConstants.HalloweenMode)
        {
            Debug.LogError("hls");
            level_selectionHalloween.SetActive(true);
            inLevelSelectionHalloween = true;
            level_selection_initaliztion();
        }
        else
        {
            Debug.LogError("cls");
            level_selection.SetActive(true);
            inLevelSelection = true;
            level_selection_initaliztion();
        }
    }

    /// <summary>
    /// Opens normal-mode character selection. This relies on RobotSelectionHandler.rsh already
    /// being assigned, just as the Halloween version below relies on CharacterHalloweenSel.chs.
    /// </summary>
    public void playButton_new(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		main_menu_screen.SetActive (false);
        robotSelection.SetActive(true);
        robotSelectionHaloloween.SetActive(false);
        RobotSelectionHandler.rsh.OntoSpecificCharacter ();
	}
    public void playButton_newHalloween()
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        main_menu_screen.SetActive(false);
        robotSelection.SetActive(false);
        robotSelectionHaloloween.SetActive(true);
        CharacterHalloweenSel.chs.OntoSpecificCharacter();
    }
    /// <summary>
    /// Button value 1 maps to quality index 1, 2 to index 3, and 3 to index 5. Any other value
    /// changes nothing except playing the click sound. Passing false to SetQualityLevel skips
    /// Unity's expensive changes, and vSync is turned off in every case while anti-aliasing is 2
    /// only on high.
    /// </summary>
    public void changeQuality_Settings(int quality){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();

		switch (quality) {
		case 1://low
			QualitySettings.SetQualityLevel (1, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			lowButton.sprite = lowButton_ON;
			mediumButton.sprite = mediumButton_OFF;
			highButton.sprite = highButton_OFF;
			break;
		case 2://medium
			QualitySettings.SetQualityLevel (3, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			lowButton.sprite = lowButton_OFF;
			mediumButton.sprite = mediumButton_ON;
			highButton.sprite = highButton_OFF;
			break;
		case 3://high
			QualitySettings.SetQualityLevel (5, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 2;
			lowButton.sprite = lowButton_OFF;
			mediumButton.sprite = mediumButton_OFF;
			highButton.sprite = highButton_ON;
			break;
		}
	}

	/// <summary>
	/// Passes this instance to restorePurchases so that restored items come back through the same
	/// purchase callbacks.
	/// </summary>
	public void RestoreButtonClick()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();

        PELDERIXInAppPurchases.restorePurchases(this);		
	}

	/// <summary>
	/// Hides both unlock offers for the active mode once its unlocked count reaches the array
	/// length, logs which selection screen opened, and then refreshes the lock overlays. The count
	/// read here defaults to 0, while levelCheck defaults to 1.
	/// </summary>
	public void level_selection_initaliztion(){
		Time.timeScale = 1;

        if (MyGameConstants.HalloweenMode)
        {
            if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween) >= levelHalloween.Length)
            {
                unlockAllButtonHalloween.SetActive(false);
                rewardedAdsButtonHalloween.SetActive(false);
            }
            CustomAnalytics.logDesignEvent("Halloween_Level_Selection");
            levelCheck();
        }
        else {
            if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref) >= level.Length)
            {
                unlockAllButton.SetActive(false);
                rewardedAdsButton.SetActive(false);
            }
            CustomAnalytics.logDesignEvent("Firing_Level_Selection");
            levelCheck();
        }

           
	}
	/// <summary>
	/// Reads the active mode's unlocked count (default 1) and hides the lock overlay on the first
	/// count entries. An even count such as 2, 4 or 6 also opens the unlock-all dialogue when the
	/// screen is showing. The stored count must not exceed the array length, or the loop indexes
	/// past the end.
	/// </summary>
	public void levelCheck(){
       
        if (MyGameConstants.HalloweenMode)
        {
            playerPrefUnlockValue = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPrefHalloween, 1);
            if (level_selectionHalloween.activeInHierarchy && (playerPrefUnlockValue % 2 == 0))
            {
                unlockalllevelsHalloweenDialogue.SetActive(true);               
            }
            for (int i = 0; i < playerPrefUnlockValue; i++)
            {
                levelHalloween[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            playerPrefUnlockValue = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1);
            if (level_selection.activeInHierarchy && (playerPrefUnlockValue % 2 == 0))
            {
                UnlockEveryThingDialogue.SetActive(true);
            }
            for (int i = 0; i < playerPrefUnlockValue; i++)
            {
                level[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

    }
	/// <summary>
	/// levelNumber is 1-based, so level 3 checks level[2]. The player needs at least 2 energy bars;
	/// with fewer, the energy dialogue opens, and a level whose lock overlay is still active is
	/// ignored without any message.
	/// </summary>
	public void PlayLevel(int levelNumber){
        if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) >= 2)
        {
            if (!level[(levelNumber - 1)].transform.GetChild(0).gameObject.activeSelf)
            {
                if (SoundManager_Script._instance != null)
                    SoundManager_Script._instance.buttonClickSound();
                //Playerpreferences Ref
                loadingScreenObject.SetActive(true);
                // The chosen level is saved before the scene load because this pref is how the
                // level number reaches the gameplay scene.
                PlayerPrefs.SetInt(MyGameConstants.currentLevelPref, levelNumber);
                SceneManager.LoadScene("GamePlay");
                // LoadScene completes on a later frame, so this ad call still runs while the menu
                // is closing.
                AdsUtility.showAd(false);
            }
        }
        else
            EnergyFillerDialogue.SetActive(true);
    }

    /// <summary>
    /// This is the Halloween version of PlayLevel. It checks levelHalloween, saves the Halloween
    /// current-level pref and loads the Halloween gameplay scene, with the same rule of at least 2
    /// energy bars.
    /// </summary>
    public void PlayLevelHalloween(int levelNumber)
    {
        if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) >= 2)
        {
            if (!levelHalloween[(levelNumber - 1)].transform.GetChild(0).gameObject.activeSelf)
            {
                if (SoundManager_Script._instance != null)
                    SoundManager_Script._instance.buttonClickSound();
                //Playerpreferences Ref

                loadingScreenObject.SetActive(true);
                PlayerPrefs.SetInt(MyGameConstants.currentLevelPrefHalloween, levelNumber);
                SceneManager.LoadScene("GamePlay Halloween");
                AdsUtility.showAd(false);
            }
        }
        else
            EnergyFillerDialogue.SetActive(true);
    }

    /// <summary>
    /// Returns from either selection screen by hiding both and clearing both flags, so LateUpdate
    /// sends the next Escape to the exit ad.
    /// </summary>
    public void backButton(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		main_menu_screen.SetActive (true);
        level_selection.SetActive (false);
        level_selectionHalloween.SetActive(false);
        inLevelSelection = false;
        inLevelSelectionHalloween = false;
    }

	/// <summary>
	/// Each store button sends a fixed index into PELDERIXInAppPurchases.instance.SKUS.
	/// PurchaseSuccessful and PurchaseFailed check the same indices: 0, 1, 18, 2, 3, 5 to 9 and 10.
	/// </summary>
	public void unlockAllButtonPressed(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[1].ID);
	}

    public void unlockAllButtonPressedhalloween()
    {

        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[18].ID);
    }

    public void RemoveAdsButtonPressed()
    {
        if (SoundManager_Script._instance != null)
            SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[0].ID);
    }


	public void ThousandCoins(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[5].ID);
	}
	public void TwoThousandCoins(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[6].ID);
	}
	public void ThreeThousandCoins(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[7].ID);
	}
	public void FourThousandCoins(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[8].ID);
	}
	public void FiveThousandCoins(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[9].ID);
	}
	public void UnlockEverything(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[10].ID);
	}

	public void GodModePressed(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[2].ID);
	}

	public void DoubleDamagePressed(){

		if(SoundManager_Script._instance!=null)
			SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem(PELDERIXInAppPurchases.instance.SKUS[3].ID);
	}

    /// <summary>
    /// Every purchase button goes through here, and this instance is passed as the callback for the
    /// result.
    /// </summary>
    public void handlerIAPItem(string id)
    {
        PELDERIXInAppPurchases.PurchaseItem(id, this);
    }

    /// <summary>
    /// Only writes a log line for the matching SKU and changes no state. An id that matches none of
    /// the checked entries is ignored.
    /// </summary>
    public void PurchaseFailed(string Id)
    {
        if (PELDERIXInAppPurchases.instance.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[1].ID.Equals(Id))
        {

            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[18].ID.Equals(Id))
        {

            Debug.Log("######################## Unlock All(Levels Halloween) InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[2].ID.Equals(Id))
        {

            Debug.Log("######################## GodMode InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[3].ID.Equals(Id))
        {
            Debug.Log("######################## Double Damage InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[5].ID.Equals(Id))
        {

            Debug.Log("######################## One Thousand InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[6].ID.Equals(Id))
        {

            Debug.Log("######################## Two Thousand InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[7].ID.Equals(Id))
        {

            Debug.Log("######################## Three Thousand InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[8].ID.Equals(Id))
        {

            Debug.Log("######################## Four Thousand InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[9].ID.Equals(Id))
        {

            Debug.Log("######################## Five Thousand InApp Canceled ###########################");

        }
        else if (PELDERIXInAppPurchases.instance.SKUS[10].ID.Equals(Id))
        {

            Debug.Log("######################## unlockeverything InApp Canceled ###########################");

        }
    }

    /// <summary>
    /// Compares the returned id with SKU entries in order, and the first match decides the reward.
    /// Non-coin purchases end by calling StoreButtonChecker so the store buttons reflect the new
    /// ownership.
    /// </summary>
    public void PurchaseSuccessful(string Id)
    {
        if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[0].ID))
        {
            CustomAnalytics.logDesignEvent("RemoveAds_InApp_Purchased");
            AdsUtility.removeAds();
            RemoveAdsButton.SetActive(false);
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[1].ID))
        {
            CustomAnalytics.logDesignEvent("UnlockAll_Levels_InApp_Purchased");
            // Setting the count to level.Length unlocks every level at once. The re-initialisation
            // that follows hides the unlock offers and overlays for the active mode.
            PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, level.Length);
            level_selection_initaliztion();
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[18].ID))
        {
            CustomAnalytics.logDesignEvent("UnlockAll_LevelsHalloween_Purchased");
            PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPrefHalloween, levelHalloween.Length);
            level_selection_initaliztion();
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }
        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[2].ID))
        {
            CustomAnalytics.logDesignEvent("GodMode_InApp_Purchased");
            PlayerPrefs.SetInt(MyGameConstants.GodMode, 1);
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[3].ID))
        {
            CustomAnalytics.logDesignEvent("DamageDouble_InApp_Purchased");
            PlayerPrefs.SetInt(MyGameConstants.DoubleDamage, 1);
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[5].ID))
        {
            CustomAnalytics.logDesignEvent("ThousandCoin_Purchased");
            Debug.Log("Adding Coins");
            // The coin packs at indices 5 to 9 add 1200, 2500, 3700, 5300 and 6500 coins. Each
            // pack adds the same amount to both XP and totalCoinsEarned and then refreshes the
            // coin display on the robot selection screen.
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 1200);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 1200);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[6].ID))
        {
            CustomAnalytics.logDesignEvent("TwoThousandCoin_Purchased");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 2500);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 2500);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[7].ID))
        {
            CustomAnalytics.logDesignEvent("ThreeThousandCoin_Purchased");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 3700);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 3700);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[8].ID))
        {
            CustomAnalytics.logDesignEvent("FourThousandCoin_Purchased");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 5300);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 5300);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[9].ID))
        {
            CustomAnalytics.logDesignEvent("FiveThousandCoin_Purchased");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 6500);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 6500);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }

        else if (Id.Equals(PELDERIXInAppPurchases.instance.SKUS[10].ID))
        {
            CustomAnalytics.logDesignEvent("Unlockeverything_Purchased");
            //initialized all level selection to unlocked
            PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, level.Length);
            level_selection_initaliztion();
            PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPrefHalloween, levelHalloween.Length);
            level_selection_initaliztion();

            //initialized robots for unlocked
            PlayerPrefs.SetInt(MyGameConstants.robot1, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot2, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot3, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot4, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot5, 1);
            RobotSelectionHandler.rsh.HideUnlockAllButton();
            RobotSelectionHandler.rsh.SwitchButtons(RobotSelectionHandler.rsh.currentRobot);

            //initialized characters for halloween to unlocked
            PlayerPrefs.SetInt(MyGameConstants.robot1halloween, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot2halloween, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot3halloween, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot4halloween, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot5halloween, 1);
            CharacterHalloweenSel.chs.HideUnlockAllButton();
            CharacterHalloweenSel.chs.SwitchButtons(CharacterHalloweenSel.chs.currentRobot);

            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();

        }

    }

    /// <summary>
    /// Costs 100 coins and is allowed only at 4 bars or fewer, so the total never passes 6. For
    /// example, 3 bars and 250 coins become 5 bars and 150 coins. A full meter shows EnergyFull,
    /// and fewer than 100 coins shows GetsomeCoins.
    /// </summary>
    public void Get2EnergyBars()
    {
        if (PlayerPrefs.GetInt(MyGameConstants.XP, 0) >= 100)
        {
            if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) <= 4)
            {
                PlayerPrefs.SetInt(MyGameConstants.EnergyBars, PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) + 2);
                PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) - 100);
                // The popup coroutine starts first, but its 0.2-second delay lets the fill and
                // coin labels update before it appears.
                StartCoroutine(EnergyFilledPopUp());
                CheckEnergy();
                UpdateMMCoins();
                RobotSelectionHandler.rsh.SetTotalCoins();
            }
            else
                EnergyFull.SetActive(true);
        }
        else
            GetsomeCoins.SetActive(true);


    }

    /// <summary>
    /// This free version, reached from a rewarded video, uses the same 4-bar cap as Get2EnergyBars
    /// and spends no coins.
    /// </summary>
    public void VideotoGet2EnergyBars()
    {       
        

        if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) <= 4)
        {
            PlayerPrefs.SetInt(MyGameConstants.EnergyBars, PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) + 2);                 
            StartCoroutine(EnergyFilledPopUp());
            CheckEnergy();            
        }
        else
            EnergyFull.SetActive(true);
    }

    /// <summary>
    /// Costs 200 coins for 4 bars and is allowed only at 2 bars or fewer, which keeps the total at
    /// 6 or below. For example, 2 bars and 200 coins become 6 bars and 0 coins.
    /// </summary>
    public void Get4EnergyBars()
    {

        if (PlayerPrefs.GetInt(MyGameConstants.XP, 0) >= 200)
        {
            if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) <= 2)
            {
                PlayerPrefs.SetInt(MyGameConstants.EnergyBars, PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) + 4);
                PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) - 200);
                StartCoroutine(EnergyFilledPopUp());
                CheckEnergy();
                UpdateMMCoins();
                RobotSelectionHandler.rsh.SetTotalCoins();
            }
            else

                EnergyFull.SetActive(true);
        }
        else
            GetsomeCoins.SetActive(true);


    }
    /// <summary>
    /// Costs 300 coins and refills only an empty meter, taking 0 bars to 6.
    /// </summary>
    public void Get6EnergyBars()
    {

        if (PlayerPrefs.GetInt(MyGameConstants.XP, 0) >= 300)
        {
            if (PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) <= 0)
            {
                PlayerPrefs.SetInt(MyGameConstants.EnergyBars, PlayerPrefs.GetInt(MyGameConstants.EnergyBars, 0) + 6);
                PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) - 300);
                StartCoroutine(EnergyFilledPopUp());
                UpdateMMCoins();
                CheckEnergy();
                RobotSelectionHandler.rsh.SetTotalCoins();
            }
            else
                EnergyFull.SetActive(true);
        }
        else
            GetsomeCoins.SetActive(true);

    }
    /// <summary>
    /// Shows the confirmation popup after a 0.2-second delay and hides it 2.2 seconds later,
    /// measured in scaled time.
    /// </summary>
    IEnumerator EnergyFilledPopUp()
    {
        yield return new WaitForSeconds(0.2f);
        EnergyFilledPopup.SetActive(true);
        yield return new WaitForSeconds(2.2f);
        EnergyFilledPopup.SetActive(false);
    }
}
