/*
 * Exercises the main menu scene as a player would, through the helpers of the shared Play base
 * class. Most tests seed PlayerPrefs before calling Menu or Load, so the scene opens in a chosen
 * state. They then send UI messages to named objects and advance frames or seconds of play.
 * Results are read back from active objects, image fill amounts, prefs and the text written to the
 * console. Store purchases are checked two ways: unpaid requests through the log lines they write,
 * and paid ones by calling PurchaseSuccessful directly with a SKU ID picked by index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void SplashPlaysItsMovieThenLoadsTheMainMenu()
	{
		// LoadScene only takes effect on the next frame, so the frame step is needed before the
		// active scene name can read Splash.
		SceneManager.LoadScene(0);
		Engine.Frame();
		Assert.Equal("Splash", Scene);
		// A tenth of a second of play is enough for the splash to hand its movie to the device and
		// move on to MainMenu.
		Wait(0.1f);
		Assert.Contains("Device plays movie Vital.mp4", log.ToString());
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void MenuOpensWithFullEnergyLoadingScreenAndMusic()
	{
		// Load is used here instead of Menu, so the five-second loading screen is still up and can
		// be checked while it shows.
		Load("MainMenu");
		// With fresh prefs the menu starts at six energy bars, which shows as a fill of 1.
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
		Assert.Equal(1f, Fill("EnergyFiller"));
		Assert.True(Active("RemoveAdsButton"));
		Assert.True(Active("loadingScreenObject"));
		// Child 0 of the sound manager carries the music source; the sound test in ScreenTests
		// reads the same child.
		AudioSource music = SoundManager_Script._instance.transform.GetChild(0).GetComponent<AudioSource>();
		Assert.Same(SoundManager_Script._instance.mmSound, music.clip);
		Assert.True(music.isPlaying);
		// Five seconds outlasts the loading screen; Menu waits the same span.
		Wait(5);
		Assert.False(Active("loadingScreenObject"));
		Assert.False(Active("EnergyFillerDialogue"));
		// With no levels unlocked the Halloween mode stays locked, and the unlock checker answers
		// by showing ModeUnlockText.
		Assert.True(Active("LockImageMode"));
		Send("Menus", "HalloweenModeUnlockChecker");
		Assert.True(Active("ModeUnlockText"));
	}

	[Fact]
	public void MenuKeepsSavedEnergyAndOpensTheEnergyDialogSentFromGameplay()
	{
		// FirstTimeMM marks the first menu visit as done, so the menu shows the saved bar count
		// below instead of the six that fresh prefs give.
		PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 3);
		// EnergyGetter set to 1 asks the menu to open the energy dialog; the menu then clears it
		// to 0, so the dialog opens only once.
		PlayerPrefs.SetInt(MyGameConstants.EnergyGetter, 1);
		// Six unlocked levels lift the Halloween lock, which an unset count kept in the previous
		// test.
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 6);
		PlayerPrefs.SetInt("RemoveAds", 1);
		Menu();
		// The fill is bars over six: 3 / 6 = 0.5.
		Assert.Equal(0.5f, Fill("EnergyFiller"));
		Assert.True(Active("EnergyFillerDialogue"));
		Assert.Equal(0, Pref(MyGameConstants.EnergyGetter));
		Assert.False(Active("LockImageMode"));
		Assert.False(Active("RemoveAdsButton"));
		Send("Menus", "HalloweenModeUnlockChecker");
		Assert.False(Active("ModeUnlockText"));
	}

	[Fact]
	public void PlayShowsTheStoryOnceThenTheLevelSelection()
	{
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 3);
		Menu();
		// The first press of play shows the story, and level selection appears only after 1.2
		// seconds.
		Send("Menus", "playButton");
		Assert.True(Active("GameStoryObject"));
		Assert.False(Active("level_selection"));
		Wait(1.2f);
		Assert.True(Active("level_selection"));
		// The level array is zero-based. With 3 levels unlocked, the lock child at index 2 is
		// hidden and the one at index 3 still shows.
		Assert.False(Menus.level[2].transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Menus.level[3].transform.GetChild(0).gameObject.activeSelf);
		Assert.False(Active("UnlockEveryThingDialogue"));
		Engine.Press(KeyCode.Escape);
		Assert.True(Active("main_menu_screen"));
		Assert.False(Active("level_selection"));
		// A second press skips the story, so 0.2 seconds is enough for level selection to show.
		Send("Menus", "playButton");
		Wait(0.2f);
		Assert.True(Active("level_selection"));
		Send("Menus", "backButton");
		Assert.False(Active("level_selection"));
		// Escape on the main menu screen shows the exit ad, which the log records.
		Engine.Press(KeyCode.Escape);
		Assert.Contains("Ads: exit ad shown", log.ToString());
	}

	[Fact]
	public void HalloweenLevelSelectionOffersUnlockAllOnAnEvenCount()
	{
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPrefHalloween, 2);
		// HalloweenMode is a static flag that survives scene loads; the Play constructor sets it
		// back to false for each test.
		MyGameConstants.HalloweenMode = true;
		Menu();
		Send("Menus", "playButton");
		Assert.True(Active("GameStoryObjectHorror"));
		Wait(1.2f);
		Assert.True(Active("level_selectionHalloween"));
		// With two Halloween levels unlocked, the unlock-all dialog opens along with the
		// selection.
		Assert.True(Active("unlockalllevelsHalloweenDialogue"));
		Assert.False(Menus.levelHalloween[1].transform.GetChild(0).gameObject.activeSelf);
		// Each mode keeps its own story-seen flag. Only the Horror flag is set here, and the
		// normal one stays 0.
		Assert.Equal(1, Pref(MyGameConstants.isFirstTimeHorror));
		Assert.Equal(0, Pref(MyGameConstants.isFirstTime));
	}

	[Fact]
	public void PlayLevelStoresTheLevelAndLoadsGamePlay()
	{
		// Level first sets the unlocked count to n, so level 2 is playable and gets stored as the
		// current level.
		Level(2);
		Assert.Equal("GamePlay", Scene);
		Assert.Equal(2, Pref(MyGameConstants.currentLevelPref));
		// A Halloween run in the same test writes its own current-level pref and loads its own
		// gameplay scene.
		Level(2, true);
		Assert.Equal("GamePlay Halloween", Scene);
		Assert.Equal(2, Pref(MyGameConstants.currentLevelPrefHalloween));
	}

	[Fact]
	public void PlayLevelNeedsTwoEnergyBarsAndAnUnlockedLevel()
	{
		PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 1);
		Menu();
		Send("Menus", "playButton");
		Wait(1.2f);
		// One bar is below the two a level needs, so the energy dialog opens instead.
		Send("Menus", "PlayLevel", 1);
		Assert.True(Active("EnergyFillerDialogue"));
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 2);
		// Two bars are enough, but no level was unlocked, so level 2 is refused: the scene stays
		// MainMenu and the current level stays 0.
		Send("Menus", "PlayLevel", 2);
		Engine.Frame();
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(0, Pref(MyGameConstants.currentLevelPref));
	}

	[Fact]
	public void EnergyIsBoughtForCoinsWithAPopup()
	{
		PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 4);
		PlayerPrefs.SetInt(MyGameConstants.XP, 250);
		Menu();
		Send("Menus", "Get2EnergyBars");
		// The two-bar pack costs 100 coins: 4 bars become 6, and 250 coins become 150.
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
		Assert.Equal(150, Pref(MyGameConstants.XP));
		Assert.Equal(1f, Fill("EnergyFiller"));
		Assert.Equal("150", Text("TotalCoinsText"));
		// The filled popup appears within 0.3 seconds and is gone 2.2 seconds later.
		Wait(0.3f);
		Assert.True(Active("EnergyFilledPopup"));
		Wait(2.2f);
		Assert.False(Active("EnergyFilledPopup"));
	}

	[Fact]
	public void EnergyPacksKeepToTheCapAndTheirCosts()
	{
		PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 5);
		PlayerPrefs.SetInt(MyGameConstants.XP, 1000);
		Menu();
		// At 5 bars each pack would go past six, so each is refused with EnergyFull. The loop
		// hides that panel so the next pack has to show it again.
		foreach (string pack in new[] { "Get2EnergyBars", "Get4EnergyBars", "Get6EnergyBars" })
		{
			Send("Menus", pack);
			Assert.True(Active("EnergyFull"));
			Menus.EnergyFull.SetActive(false);
		}
		// Refused packs spend no coins.
		Assert.Equal(1000, Pref(MyGameConstants.XP));
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 2);
		// The four-bar pack costs 200: 1000 coins become 800 while 2 bars fill to 6.
		Send("Menus", "Get4EnergyBars");
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
		Assert.Equal(800, Pref(MyGameConstants.XP));
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 0);
		// The six-bar pack costs 300: 800 coins become 500 while 0 bars fill to 6.
		Send("Menus", "Get6EnergyBars");
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
		Assert.Equal(500, Pref(MyGameConstants.XP));
		// 99 coins fall one short of the two-bar pack's 100, so the coin offer opens and the bars
		// stay at 0.
		PlayerPrefs.SetInt(MyGameConstants.XP, 99);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 0);
		Send("Menus", "Get2EnergyBars");
		Assert.True(Active("GetsomeCoins"));
		Assert.Equal(0, Pref(MyGameConstants.EnergyBars));
	}

	[Fact]
	public void RewardedVideoGivesTwoEnergyBarsUpToTheCap()
	{
		PlayerPrefs.SetInt(MyGameConstants.FirstTimeMM, 1);
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 4);
		Menu();
		// The false argument picks the energy reward; a true argument unlocks a level, as the next
		// test shows.
		Send("Menus", "showRewardedAd", false);
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
		// At the cap of six a second video adds nothing and shows EnergyFull.
		Send("Menus", "showRewardedAd", false);
		Assert.True(Active("EnergyFull"));
		Assert.Equal(6, Pref(MyGameConstants.EnergyBars));
	}

	[Fact]
	public void RewardedVideoUnlocksTheNextLevelOfTheMode()
	{
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 9);
		Menu();
		Send("Menus", "playButton");
		Wait(1.2f);
		// The reward follows the current mode: normal levels go from 9 to 10.
		Send("Menus", "showRewardedAd", true);
		Assert.Equal(10, Pref(MyGameConstants.unlockedLevelPref));
		Assert.False(Menus.level[9].transform.GetChild(0).gameObject.activeSelf);
		// Once 10 levels are unlocked, both the unlock-all and rewarded buttons are hidden.
		Assert.False(Active("unlockAllButton"));
		Assert.False(Active("rewardedAdsButton"));
		// The mode flag is flipped without reloading, so the same menu instance handles the second
		// reward.
		MyGameConstants.HalloweenMode = true;
		Send("Menus", "showRewardedAd", true);
		// The Halloween count was never set, and the test expects 2 after one reward.
		Assert.Equal(2, Pref(MyGameConstants.unlockedLevelPrefHalloween));
		Assert.True(Active("unlockAllButtonHalloween"));
	}

	[Fact]
	public void DialogsQualityAndLinks()
	{
		Menu();
		Assert.False(Active("SocialButton1"));
		Send("Menus", "aboutUsDialoug", true);
		Assert.True(Active("aboutUs_Dialoug"));
		Assert.Equal(Menus.aboutUs_text, Text("aboutUs_Text_UI"));
		Send("Menus", "aboutUsDialoug", false);
		Assert.False(Active("aboutUs_Dialoug"));
		Send("Menus", "settingsDialoug", true);
		Assert.True(Active("settings_Dialoug"));
		// The three quality buttons map to levels 1, 3 and 5; the highest also sets antialiasing
		// to 2. Each button's sprite follows the last choice.
		Send("Menus", "changeQuality_Settings", 1);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Same(Menus.lowButton_ON, Menus.lowButton.sprite);
		Send("Menus", "changeQuality_Settings", 3);
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Same(Menus.lowButton_OFF, Menus.lowButton.sprite);
		Assert.Same(Menus.highButton_ON, Menus.highButton.sprite);
		Send("Menus", "changeQuality_Settings", 2);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Same(Menus.mediumButton_ON, Menus.mediumButton.sprite);
		Send("Menus", "settingsDialoug", false);
		Assert.False(Active("settings_Dialoug"));
		// Each click writes a log line, and each string in the next list must appear somewhere in
		// the log.
		foreach (string click in new[] { "rateUSButton", "moreAppsButton", "visitFacebook", "visitYoutube", "visitTwitter", "visitGooglePlus", "privacyButton_Click", "StoreScreen" })
			Send("Menus", click);
		foreach (string shown in new[] { "store page opened to rate", "developer?id=", Menus.fb_Link, Menus.youTube_Link, Menus.twitterLink, Menus.gPlus_Link, Menus.currentPrivacyLink, "Store_Screen_" })
			Assert.Contains(shown, log.ToString());
		PlayerPrefs.SetInt(MyGameConstants.XP, 70);
		// UpdateMMCoins reads the XP pref again, so the coin text shows the 70 written directly.
		Send("Menus", "UpdateMMCoins");
		Assert.Equal("70", Text("TotalCoinsText"));
	}

	[Fact]
	public void MenuPurchasesAreRefusedUnpaid()
	{
		Menu();
		// With no payment made, each request only logs a cancel or nothing-to-restore line.
		foreach (string buy in new[] { "RemoveAdsButtonPressed", "unlockAllButtonPressed", "unlockAllButtonPressedhalloween", "GodModePressed", "DoubleDamagePressed", "ThousandCoins", "FiveThousandCoins", "UnlockEverything", "RestoreButtonClick" })
			Send("Menus", buy);
		foreach (string refused in new[] { "Remove Ads InApp Canceled", "Unlock All(Levels) InApp", "Levels Halloween) InApp", "GodMode InApp Canceled", "Double Damage InApp", "One Thousand InApp", "Five Thousand InApp", "unlockeverything InApp Canceled", "nothing to restore" })
			Assert.Contains(refused, log.ToString());
		// Refused requests grant nothing: the remove-ads button stays, and the God mode, coin and
		// level prefs stay 0.
		Assert.True(Active("RemoveAdsButton"));
		Assert.Equal(0, Pref(MyGameConstants.GodMode));
		Assert.Equal(0, Pref(MyGameConstants.XP));
		Assert.Equal(0, Pref(MyGameConstants.unlockedLevelPref));
	}

	[Fact]
	public void PaidMenuPurchasesGrantTheirItems()
	{
		Menu();
		// Calling PurchaseSuccessful directly with a SKU's ID stands for a completed payment for
		// that item.
		Menus.PurchaseSuccessful(Sku(0));
		Assert.False(Active("RemoveAdsButton"));
		Assert.False(Interactable("StoreButton4"));
		Menus.PurchaseSuccessful(Sku(2));
		Menus.PurchaseSuccessful(Sku(3));
		Assert.Equal(1, Pref(MyGameConstants.GodMode));
		Assert.Equal(1, Pref(MyGameConstants.DoubleDamage));
		Assert.False(Interactable("StoreButton1"));
		Assert.False(Interactable("StoreButton2"));
		// SKUs 5 to 9 are coin packs. Each is checked as the gain over the balance before it, so
		// the packs can run in sequence.
		int[] coins = { 1200, 2500, 3700, 5300, 6500 };
		for (int i = 0; i < coins.Length; i++)
		{
			int before = Pref(MyGameConstants.XP);
			Menus.PurchaseSuccessful(Sku(5 + i));
			Assert.Equal(before + coins[i], Pref(MyGameConstants.XP));
		}
		Menus.PurchaseSuccessful(Sku(1));
		Assert.Equal(10, Pref(MyGameConstants.unlockedLevelPref));
		Assert.False(Interactable("StoreButton3"));
		Menus.PurchaseSuccessful(Sku(18));
		Assert.Equal(10, Pref(MyGameConstants.unlockedLevelPrefHalloween));
		Assert.False(Interactable("StoreButton12"));
		// SKU 10 grants robot5 in both modes and disables three store buttons.
		Menus.PurchaseSuccessful(Sku(10));
		Assert.Equal(1, Pref(MyGameConstants.robot5));
		Assert.Equal(1, Pref(MyGameConstants.robot5halloween));
		Assert.False(Interactable("StoreButton5"));
		Assert.False(Interactable("StoreButton6"));
		Assert.False(Interactable("StoreButton13"));
	}

	[Fact]
	public void BackFromGameplayOpensLevelSelectionOrTheNewCharacter()
	{
		// Coming_From_GP holds the string Yes, which makes the menu open straight at level
		// selection.
		PlayerPrefs.SetString("Coming_From_GP", "Yes");
		Menu();
		Assert.True(Active("level_selection"));
		// Prefs persist across Menu calls within one test; only the constructor starts them fresh.
		PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		// 2500 coins make the character screen open on robot 1, by the thresholds checked in
		// ScreenTests.
		PlayerPrefs.SetInt(MyGameConstants.XP, 2500);
		Menu();
		Assert.True(Active("RobotSelection"));
		Assert.True(Active("unlockAllCharsDialogue"));
		Assert.Equal(1, RobotSelectionHandler.rsh.currentRobot);
		// The character-selection request is cleared once it has been served.
		Assert.Equal(0, Pref(MyGameConstants.characterSelection));
		MyGameConstants.HalloweenMode = true;
		Menu();
		Assert.True(Active("level_selectionHalloween"));
		PlayerPrefs.SetInt(MyGameConstants.characterSelectionHalloween, 1);
		Menu();
		Assert.True(Active("CharacterHalloween"));
		Assert.True(Active("unlockAllCharsDialogueHalloween"));
		Assert.Equal(0, Pref(MyGameConstants.characterSelectionHalloween));
	}
}
