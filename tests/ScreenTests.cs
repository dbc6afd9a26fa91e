/*
 * Covers the character, weapon, store and sound screens reached from the main menu, for both the
 * normal and the Halloween mode. Each test opens the menu through the Play helpers, sends button
 * messages by name, and checks active objects, texts, button interactability, prefs and static
 * state. Paid items are granted by calling a handler's PurchaseSuccessful with a SKU ID. One test
 * reads a private SKU field of RobotSelectionHandler through reflection. Coin and cash arithmetic
 * is checked through exact balances before and after each purchase.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Play
{
	[Fact]
	public void CharacterTutorialUnlocksTheFreeCharacter()
	{
		Menu();
		// With fresh prefs the character screen opens in its tutorial state: the free character
		// offer shows, the buy button wears the unlock sprite and the right arrow is disabled.
		Send("Menus", "playButton_new");
		Assert.True(Active("FreeOfCost"));
		Assert.Same(RobotSelectionHandler.rsh.UnlockSprite, RobotSelectionHandler.rsh.buyButton.GetComponent<Image>().sprite);
		Assert.False(Interactable("rightArrow"));
		Send("RobotSelection", "BuyClicked");
		Assert.True(Active("confirmationDialogue"));
		Send("RobotSelection", "YesClicked");
		Assert.True(Active("purchaseSuccessfulDialogue"));
		Assert.True(Active("selectButton"));
		// Closing the success dialog ends the tutorial: the offer is hidden, the buy sprite
		// returns and browsing is enabled again.
		Send("RobotSelection", "OkButtonClicked", false);
		Assert.False(Active("FreeOfCost"));
		Assert.Same(RobotSelectionHandler.rsh.BuySprite, RobotSelectionHandler.rsh.buyButton.GetComponent<Image>().sprite);
		Assert.True(Interactable("rightArrow"));
	}

	[Fact]
	public void CharactersAreBrowsedBoughtForCoinsAndSelected()
	{
		// Setting the first-time flag skips the tutorial so that characters can be browsed at
		// once.
		PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTime, 1);
		Menu();
		Send("Menus", "playButton_new");
		// Coins are set after the screen opens. The purchase reads the pref itself, while the
		// balance text is only refreshed by the purchase.
		PlayerPrefs.SetInt(MyGameConstants.XP, 2500);
		Assert.False(Active("leftArrow"));
		Assert.Equal("0", Text("cost"));
		// A false argument steps right, and true steps left.
		Send("RobotSelection", "ArrowClicked", false);
		Assert.True(Active("Character2"));
		// Character2 costs 2200 and shows a health fill of 0.5.
		Assert.Equal("2200", Text("cost"));
		Assert.Equal(0.5f, Fill("health"));
		Assert.True(Active("buyButton"));
		Assert.False(Active("selectButton"));
		Send("RobotSelection", "BuyClicked");
		Assert.Equal("You want to buy this character?", Text("ConfirmationText"));
		Send("RobotSelection", "YesClicked");
		Assert.Equal("Character Purchased!", Text("PurchaseText"));
		Assert.Equal(1, Pref(MyGameConstants.robot1));
		// 2500 coins minus the 2200 price leaves 300.
		Assert.Equal("300", Text("totalCoinsText"));
		Assert.True(Active("selectButton"));
		Send("RobotSelection", "OkButtonClicked", false);
		Send("RobotSelection", "ArrowClicked", false);
		Send("RobotSelection", "BuyClicked");
		Send("RobotSelection", "NoClicked");
		Assert.False(Active("confirmationDialogue"));
		// Yes is sent after No has closed the dialog. With only 300 coins the next character is
		// refused and robot2 stays 0.
		Send("RobotSelection", "YesClicked");
		Assert.True(Active("notEnoughCoinsDialogue"));
		Assert.Equal(0, Pref(MyGameConstants.robot2));
		Send("RobotSelection", "OkButtonClicked", true);
		Assert.False(Active("notEnoughCoinsDialogue"));
		// From the third character, three more steps right reach the last one, where the right
		// arrow hides. There are six characters at indices 0 to 5.
		for (int i = 0; i < 3; i++) Send("RobotSelection", "ArrowClicked", false);
		Assert.False(Active("rightArrow"));
		// Four steps left return to index 1, the character bought above.
		for (int i = 0; i < 4; i++) Send("RobotSelection", "ArrowClicked", true);
		// The flag is set to true first, to show that selecting a normal character turns it back
		// off.
		MyGameConstants.HalloweenMode = true;
		Send("RobotSelection", "SelectClicked");
		// Selecting stores index 1 both as the chosen character and as the previous robot.
		Assert.Equal(1, Pref(MyGameConstants.characterPrefs));
		Assert.Equal(1, Pref(MyGameConstants.prev_robot));
		Assert.False(MyGameConstants.HalloweenMode);
		Wait(1.2f);
		Assert.True(Active("level_selection"));
	}

	[Fact]
	public void CharacterScreenVideoUnlockAllAndBack()
	{
		PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTime, 1);
		Menu();
		Send("Menus", "playButton_new");
		Send("RobotSelection", "watchVideoToGetCoins");
		Assert.Equal(400, Pref(MyGameConstants.XP));
		Assert.Equal("400", Text("totalCoinsText"));
		Send("RobotSelection", "unlockAllButtonClicked");
		Assert.Contains("not paid", log.ToString());
		Assert.Equal(0, Pref(MyGameConstants.robot1));
		RobotSelectionHandler rsh = RobotSelectionHandler.rsh;
		// The unlock-all SKU ID is private to the handler, so it is read through reflection and
		// handed to PurchaseSuccessful as if the payment had gone through.
		rsh.PurchaseSuccessful((string)typeof(RobotSelectionHandler).GetField("unlockAllRobots", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rsh));
		Assert.Equal(1, Pref(MyGameConstants.robot5));
		// After unlock-all, its button is hidden and store button 5 is disabled.
		Assert.False(Active("unloackAllButton"));
		Assert.False(Interactable("StoreButton5"));
		Send("RobotSelection", "BackClicked");
		Assert.True(Active("main_menu_screen"));
		Assert.False(Active("RobotSelection"));
	}

	[Fact]
	public void CharacterJumpIsSetByCoinThresholds()
	{
		PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTime, 1);
		PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTimeHalloween, 1);
		Menu();
		// Each pair is coins, then the expected opening character. 2199 stays at 0 while 2200
		// gives 1, and 6199 gives 3 while 6200 gives 4, so each threshold counts from its own
		// value up. Both modes share the same thresholds.
		int[][] cases = { new[] { 2199, 0 }, new[] { 2200, 1 }, new[] { 3100, 2 }, new[] { 6199, 3 }, new[] { 6200, 4 }, new[] { 9000, 5 } };
		foreach (int[] c in cases)
		{
			PlayerPrefs.SetInt(MyGameConstants.XP, c[0]);
			Send("Menus", "playButton_new");
			Assert.Equal(c[1], RobotSelectionHandler.rsh.currentRobot);
			// Backing out between cases lets each new coin amount open a fresh pass through the
			// screen.
			Send("RobotSelection", "BackClicked");
			Send("Menus", "playButton_newHalloween");
			Assert.Equal(c[1], CharacterHalloweenSel.chs.currentRobot);
			Send("CharacterHalloween", "BackClicked");
		}
	}

	[Fact]
	public void HalloweenCharacterIsBoughtSelectedAndShownInItsLevel()
	{
		PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTimeHalloween, 1);
		// 2300 coins cover the 2200 price and leave 100.
		PlayerPrefs.SetInt(MyGameConstants.XP, 2300);
		Menu();
		Send("Menus", "playButton_newHalloween");
		Assert.False(Active("RobotSelection"));
		Assert.Equal("2200", Text("cost"));
		Send("CharacterHalloween", "BuyClicked");
		Send("CharacterHalloween", "YesClicked");
		// The Halloween purchase sets only the Halloween pref; the normal robot1 pref is
		// untouched.
		Assert.Equal(1, Pref(MyGameConstants.robot1halloween));
		Assert.Equal(0, Pref(MyGameConstants.robot1));
		Assert.Equal(100, Pref(MyGameConstants.XP));
		Send("CharacterHalloween", "OkButtonClicked", false);
		Send("CharacterHalloween", "SelectClicked");
		Assert.Equal(1, Pref(MyGameConstants.characterPrefsHalloween));
		// Selecting a Halloween character turns Halloween mode on, which the normal screen turns
		// off.
		Assert.True(MyGameConstants.HalloweenMode);
		Wait(1.2f);
		Assert.True(Active("level_selectionHalloween"));
		Send("Menus", "PlayLevelHalloween", 1);
		Wait(2);
		// Character index 1 appears in the level as Character2, and the default Character1 stays
		// hidden.
		Assert.True(Active("Character2"));
		Assert.False(Active("Character1"));
	}

	[Fact]
	public void HalloweenCharacterTutorialVideoAndUnlockAll()
	{
		Menu();
		Send("Menus", "playButton_newHalloween");
		Assert.True(Active("FreeOfCost"));
		// During the Halloween tutorial the back button stays disabled until the free character is
		// taken.
		Assert.False(Interactable("backButton"));
		Send("CharacterHalloween", "BuyClicked");
		Send("CharacterHalloween", "YesClicked");
		Send("CharacterHalloween", "OkButtonClicked", false);
		Assert.False(Active("FreeOfCost"));
		Assert.True(Interactable("backButton"));
		// A video adds 400 coins to the empty balance.
		Send("CharacterHalloween", "watchVideoToGetCoins");
		Assert.Equal(400, Pref(MyGameConstants.XP));
		Send("CharacterHalloween", "unlockAllButtonClicked");
		Assert.Equal(0, Pref(MyGameConstants.robot1halloween));
		// SKU 17 stands for the Halloween unlock-all payment; it grants robot5halloween and
		// disables store button 13.
		CharacterHalloweenSel.chs.PurchaseSuccessful(Sku(17));
		Assert.Equal(1, Pref(MyGameConstants.robot5halloween));
		Assert.False(Active("unloackAllButton"));
		Assert.False(Interactable("StoreButton13"));
		Send("CharacterHalloween", "BackClicked");
		Assert.True(Active("main_menu_screen"));
	}

	[Fact]
	public void StoreSellsDoubleHealthAndGrenadesForMoreCashThanTheirPrice()
	{
		Menu();
		Send("WeaponSelection", "onStoreClick", true);
		// A fresh store shows 10 cash.
		Assert.Equal("10", Text("cashText"));
		Send("Store", "DoubleHealth");
		Assert.Equal("Dont have Enough Cash: " + Scenes.HealthPrice, Text("WarningText"));
		Assert.True(Active("TextDialogue"));
		Assert.Equal(0, Pref(MyGameConstants.healthFactor));
		// Cash is set to both prices together. After double health is bought, exactly the grenade
		// price is left, and that is refused. The store needs more cash than the price.
		MyGameConstants.SetCash(Scenes.HealthPrice + Scenes.GrenadesPrice);
		Send("Store", "DoubleHealth");
		Assert.Equal(2, Pref(MyGameConstants.healthFactor));
		Assert.False(Active("DoubleHealthBtn"));
		Send("Store", "Buy3Gernades");
		Assert.Equal("Dont have Enough Cash: " + Scenes.GrenadesPrice, Text("WarningText"));
		// One above the price is enough: the player gets 3 grenades and 1 cash is left.
		MyGameConstants.SetCash(Scenes.GrenadesPrice + 1);
		Send("Store", "Buy3Gernades");
		Assert.Equal("3", Text("gernadeText"));
		Assert.Equal("1", Text("cashText"));
		Send("Store", "WarningDialogue", false);
		Assert.False(Active("TextDialogue"));
	}

	[Fact]
	public void StoreVideosBuyButtonsAndPaidItems()
	{
		Menu();
		Send("WeaponSelection", "onStoreClick", true);
		Send("Store", "WatchVideoClickedForCash");
		Send("Store", "WatchVideoClickedForGernades");
		// Together the cash and grenade videos leave 210 cash and 1 grenade.
		Assert.Equal(210, MyGameConstants.getCash());
		Assert.Equal("1", Text("gernadeText"));
		Send("Store", "BuyButtonClicked", 1);
		Assert.Contains("Buy 7500 Cash Cancelled", log.ToString());
		Assert.Equal(210, MyGameConstants.getCash());
		// With the testing switch set, BuyButtonClicked grants its pack without payment: 210
		// becomes 1210.
		Find("Store").GetComponent<StoreHandlerScript>().testing = true;
		Send("Store", "BuyButtonClicked", 2);
		Assert.Equal("1210", Text("cashText"));
		StoreHandlerScript store = Find("Store").GetComponent<StoreHandlerScript>();
		Assert.True(Interactable("unlockEverything"));
		// SKU 0 removes ads and SKU 1 unlocks all levels, but unlock-everything stays on sale
		// until all weapons are owned through SKU 5.
		store.PurchaseSuccessful(Sku(0));
		store.PurchaseSuccessful(Sku(1));
		Assert.False(Interactable("removeAds"));
		Assert.False(Active("RemoveAdsButton"));
		Assert.False(Interactable("unlockAllLevels"));
		Assert.True(Interactable("unlockEverything"));
		store.PurchaseSuccessful(Sku(5));
		Assert.False(Interactable("unlockAllWeapons"));
		Assert.False(Interactable("unlockEverything"));
		store.PurchaseSuccessful(Sku(2));
		store.PurchaseSuccessful(Sku(3));
		store.PurchaseSuccessful(Sku(4));
		// SKUs 2 to 4 add 7500, 17500 and 37500 to the 1210 already held.
		Assert.Equal(1210 + 7500 + 17500 + 37500, MyGameConstants.getCash());
	}

	[Fact]
	public void StoreButtonsOfOwnedItemsAreDisabled()
	{
		// Owning God mode and having all 10 levels unlocked disables store buttons 1 and 3, while
		// the others stay on sale.
		PlayerPrefs.SetInt(MyGameConstants.GodMode, 1);
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 10);
		Menu();
		Assert.False(Interactable("StoreButton1"));
		Assert.True(Interactable("StoreButton2"));
		Assert.False(Interactable("StoreButton3"));
		Assert.True(Interactable("StoreButton4"));
		Assert.True(Interactable("StoreButton12"));
	}

	[Fact]
	public void WeaponsAreBrowsedBoughtAndSelected()
	{
		Menu();
		// The M1911 is the owned default, so it shows the select image.
		Assert.True(Active("M1911"));
		Assert.True(Active("_selectImage"));
		Send("WeaponSelection", "LeftButtonPressed");
		// One step left wraps to the Sniper, which is locked and priced at 15000.
		Assert.True(Active("Sniper"));
		Assert.False(Active("M1911"));
		Assert.Equal("15000", Text("PriceText"));
		Assert.True(Active("_lockedImage"));
		Send("WeaponSelection", "RightButtonPressed");
		Send("WeaponSelection", "RightButtonPressed");
		Assert.True(Active("ShotgunName"));
		Send("WeaponSelection", "BuyWeapon");
		Assert.True(Active("_notEnoughCoins"));
		Assert.False(Active("_dialogue"));
		// 3000 cash buys the shotgun and leaves 500, so its price is 2500. It is stored under
		// weapon index 3.
		MyGameConstants.SetCash(3000);
		Send("WeaponSelection", "BuyWeapon");
		Assert.Equal(1, Pref(MyGameConstants.weaponsPref + 3));
		Assert.Equal("500", Text("TotalCashText"));
		Assert.True(Active("_selectImage"));
		// Selecting a weapon stores it as equipped and loads the gameplay scene.
		Send("WeaponSelection", "SelectButtonPressed");
		Assert.Equal(1, Pref(MyGameConstants.equippedWeapon));
		Assert.Equal("GamePlay", Scene);
	}

	[Fact]
	public void AllWeaponsUnlockAndTheStoreDialogToggles()
	{
		Menu();
		Assert.True(Active("_unlockAllWeapons"));
		// Unlock-all marks every weapon owned, up to index 7, and hides its own button.
		Send("WeaponSelection", "UnlockAllWeapons");
		Assert.Equal(1, Pref(MyGameConstants.weaponsPref + 7));
		Assert.False(Active("_unlockAllWeapons"));
		// Opening the store hides the weapon display, and closing it shows the display again.
		Send("WeaponSelection", "onStoreClick", true);
		Assert.True(Active("Store"));
		Assert.False(Active("WeaponDisplay"));
		Assert.False(Active("_dialogue"));
		Send("WeaponSelection", "onStoreClick", false);
		Assert.False(Active("Store"));
		Assert.True(Active("WeaponDisplay"));
	}

	[Fact]
	public void CoinsAreShown()
	{
		PlayerPrefs.SetInt(MyGameConstants.XP, 700);
		Menu();
		Assert.Equal("700", Text("totalCoinsText"));
		Send("Menus", "playButton_new");
		Send("RobotSelection", "watchVideoToGetCoins");
		Send("RobotSelection", "BackClicked");
		// The 400-coin video raises 700 to 1100, and the menu's coin text shows the new total
		// after Back.
		Assert.Equal("1100", Text("totalCoinsText"));
	}

	[Fact]
	public void SoundVolumesAreSetSavedAndPlayed()
	{
		// The saved effects volume sets the click source at start; music has no saved value here
		// and plays at 0.4.
		PlayerPrefs.SetFloat(MyGameConstants.fxVolume, 0.5f);
		Menu();
		SoundManager_Script sound = SoundManager_Script._instance;
		// The sound manager's children hold the sources: 0 music, 2 click, 3 level end and 4
		// effects.
		AudioSource music = sound.transform.GetChild(0).GetComponent<AudioSource>(), click = sound.transform.GetChild(2).GetComponent<AudioSource>();
		AudioSource end = sound.transform.GetChild(3).GetComponent<AudioSource>(), fx = sound.transform.GetChild(4).GetComponent<AudioSource>();
		Assert.Equal(0.5f, click.volume);
		Assert.Equal(0.4f, music.volume);
		// Moving a slider both saves its pref and sets the volume of the sources it drives: the
		// effects slider covers both effects and level end.
		sound.volumeSilder.value = 0.3f;
		sound.musicSilder.value = 0.1f;
		Assert.Equal(0.3f, PlayerPrefs.GetFloat(MyGameConstants.fxVolume));
		Assert.Equal(0.1f, PlayerPrefs.GetFloat(MyGameConstants.musicVolume));
		Assert.Equal(0.3f, fx.volume);
		Assert.Equal(0.3f, end.volume);
		Assert.Equal(0.1f, music.volume);
		Send("Menus", "aboutUsDialoug", true);
		Assert.Same(sound.buttonClick, click.clip);
		Assert.True(click.isPlaying);
		sound.PlayFX_Death();
		Assert.Same(sound.enemyDeath, fx.clip);
		// After the gameplay scene loads, the sound manager instance is read again before its
		// clips are checked.
		Level(1);
		sound = SoundManager_Script._instance;
		Assert.Same(sound.gpSound, sound.transform.GetChild(0).GetComponent<AudioSource>().clip);
		Game.level_fail_dailoug();
		Assert.Same(sound.levelFail, sound.transform.GetChild(3).GetComponent<AudioSource>().clip);
		// When the level fails, the fail clip plays on the level-end source and the manager's
		// audio listener is disabled.
		Assert.False(sound.GetComponent<AudioListener>().enabled);
	}
}
