/*
 * Drives the game's scenes through the stub engine: menus into a level, objectives, kills,
 * pickups, completion and failure, pause, rewarded videos, purchases, the timer and the cutscene
 * level. Tests act by sending messages to named objects, touching colliders and waiting whole
 * frames, then read the outcome from which objects are active, UI text and fill, stored
 * PlayerPrefs, Time.timeScale and the captured log. Helpers such as Level, Start, KillAll, Send
 * and Wait come from the Play base class, and the two static helpers here reach into the player's
 * weapons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : Play
{
	/// <summary>
	/// Follows Model.player's weaponObj to its PlayerWeapons and returns the WeaponBehavior at that
	/// position in weaponOrder, so Weapon(2) is the third entry.
	/// </summary>
	static WeaponBehavior Weapon(int index) { return Model.player.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[index].GetComponent<WeaponBehavior>(); }
	/// <summary>
	/// The weaponOrder index that the player's PlayerWeapons reports as its first weapon.
	/// </summary>
	static int FirstWeapon { get { return Model.player.weaponObj.GetComponent<PlayerWeapons>().firstWeapon; } }

	[Fact]
	public void LevelStartsWithThePlayerItsCharacterAndObjectives()
	{
		// Character 2 is expected to show as Character3, and level 4 must be unlocked for the menu
		// to open it.
		PlayerPrefs.SetInt(MyGameConstants.characterPrefs, 2);
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 4);
		Menu();
		Send("Menus", "playButton");
		Wait(1.2f);
		Send("Menus", "PlayLevel", 4);
		// One frame after PlayLevel the loading screen is up; two seconds later it has given way
		// to the objectives dialogue.
		Engine.Frame();
		Assert.True(Active("loadingScreenObject"));
		Assert.False(Active("objective_dailoug"));
		Wait(2);
		Assert.False(Active("loadingScreenObject"));
		Assert.True(Active("objective_dailoug"));
		// For level 4 the objective text and the second image come from index 3 of their tables.
		Assert.Equal(Game.objectiveTexts[3], Text("objectives"));
		Assert.Same(Game.ImagePart2[3], Find("imageobj2").GetComponent<Image>().sprite);
		Assert.Equal(400, Model.player.transform.position.x);
		Assert.Equal(40, Game.GetYRotation());
		Assert.Equal(100, Model.player.hitPoints);
		Assert.True(Active("Character3"));
		Assert.False(Active("Character1"));
		Assert.True(Weapon(2).haveWeapon);
		Assert.False(Weapon(3).haveWeapon);
		Assert.Equal(2, FirstWeapon);
		Assert.Equal(1f, Fill("GPEnergyBar"));
		Assert.True(Active("GetAmmosButton1"));
		Assert.True(Active("WeaponChangeButton"));
	}

	[Theory]
	[InlineData(7, 5)]
	[InlineData(Scenes.SniperLevel, 7)]
	[InlineData(Scenes.MachineGunLevel, 6)]
	public void FirstWeaponFallsBackToTheBestOwned(int level, int first)
	{
		// Stores weapon 5 as owned before the level loads; level 7 expects it as first weapon,
		// while the sniper and machine-gun levels expect 7 and 6.
		PlayerPrefs.SetInt(MyGameConstants.weaponsPref + 5, 1);
		Level(level);
		Assert.Equal(first, FirstWeapon);
	}

	[Fact]
	public void ButtonsFollowTheLevelAndMode()
	{
		Level(1);
		Assert.False(Active("WeaponChangeButton"));
		Assert.False(Active("CrossHair"));
		Level(2);
		Assert.True(Active("PickupCounter"));
		Level(5);
		Assert.True(Active("GetAmmosButton2"));
		Assert.False(Active("GetAmmosButton1"));
		// The second argument selects halloween mode, where level 1 does show the crosshair and
		// the first ammo button.
		Level(1, true);
		Assert.True(Active("CrossHair"));
		Assert.True(Active("GetAmmosButton1"));
	}

	[Fact]
	public void ObjectivesOkStartsTheLevel()
	{
		Level(3);
		Send("Gameplay", "Ok_dailoug_pressed");
		Assert.False(Active("objective_dailoug"));
		Assert.True(Active("MiniMap"));
		Assert.True(Model.Enemies.activeSelf);
		Assert.False(Active("map"));
		Assert.False(Active("gp_1"));
		// gp_1 stays hidden right after Ok and appears within half a second.
		Wait(0.5f);
		Assert.True(Active("gp_1"));
		Assert.True(Active("gp_3"));
		Send("Gameplay", "showSecondaryObjectives", 2);
		Assert.True(Active("objective_dailoug"));
		Assert.Equal(Game.objectiveTexts[2], Text("objectives"));
	}

	[Fact]
	public void KillsCountThenTheMapCompletesTheLevel()
	{
		Start(3);
		Model.EnemiesKilled();
		// Level 3 has three targets, so one kill reads 1 / 3, with spaces around the slash.
		Assert.Equal("1 / 3", Text("TargetsKilled"));
		KillAll();
		Assert.True(Active("map"));
		Wait(1);
		Assert.Equal("Now collect the Map", Text("LevelTaskDialogue"));
		Assert.False(Active("level_complete"));
		// Touching the map with the player hides its arrow, clears its marker and disables its
		// collider at once; the completion panel follows within two seconds.
		Touch("map", "Player");
		Assert.False(Active("ArrowMap"));
		Assert.False(Find("map").GetComponent<MapMarker>().isActive);
		Assert.False(Find("map").GetComponent<BoxCollider>().enabled);
		Wait(2);
		Assert.True(Active("level_complete"));
	}

	[Theory]
	[InlineData(4, false, "Now Plant a Bomb at their base")]
	[InlineData(5, false, "Collect the Secret Document.Be Aware!")]
	[InlineData(2, true, "Now collect the specific bone")]
	public void LastKillAsksForTheLevelsTask(int level, bool halloween, string task)
	{
		Start(level, halloween);
		KillAll();
		Wait(1);
		Assert.Equal(task, Text("LevelTaskDialogue"));
		Assert.True(Model.PickupItemAfterKillingEnemies.activeSelf);
	}

	[Fact]
	public void LastKillCompletesALevelWithoutTask()
	{
		Start(8);
		KillAll();
		Wait(2);
		Assert.True(Active("level_complete"));
		Assert.False(Active("LevelTaskDialogue"));
	}

	[Fact]
	public void BriefcaseAndBonesEndTheirLevels()
	{
		Start(5);
		KillAll();
		Touch("case", "Player");
		Assert.False(Active("ArrowBrief"));
		Wait(2);
		Assert.True(Active("level_complete"));
		Start(10, true);
		KillAll();
		// A touch by Enemy1 leaves the cutscene off; only the player's touch starts it.
		Touch("BoneCollector", "Enemy1");
		Assert.False(Active("CutsceneSkeleton"));
		Touch("BoneCollector", "Player");
		Assert.True(Active("CutsceneSkeleton"));
		Wait(2);
		// Unlike level 5, halloween level 10 shows no level_complete two seconds after the bones
		// are delivered.
		Assert.False(Active("level_complete"));
	}

	[Fact]
	public void PickupsHealUntilLevelOneIsDoneAtEighty()
	{
		Start(1);
		Assert.Equal(Scenes.LevelOneHealth, Model.player.hitPoints);
		Touch("Health", "Player");
		Assert.Equal(Scenes.LevelOneHealth + 20, Model.player.hitPoints);
		Assert.Equal(0.75f, Fill("HealthBar"));
		Assert.False(Active("Health"));
		Assert.False(Active("level_complete"));
		Touch("EnergyDrink", "Player");
		// The energy drink brings level one's player to 80, which completes that level within two
		// seconds.
		Assert.Equal(80, Model.player.hitPoints);
		Wait(2);
		Assert.True(Active("level_complete"));
	}

	[Fact]
	public void HealthPackAboveMaxLessTwentyOnlyWarns()
	{
		Start(2);
		Touch("Health", "Player");
		// At full health the pack is refused: hit points stay 100, the warning is gone within
		// three seconds and the pickup stays active.
		Assert.Equal(100, Model.player.hitPoints);
		Assert.Equal("Your health is full", Text("WarningTextBox"));
		Wait(3);
		Assert.False(Active("WarningTextBox"));
		Assert.True(Active("Health"));
	}

	[Fact]
	public void EightPropsCompleteLevelTwo()
	{
		Start(2);
		for (int i = 1; i <= 7; i++) Touch("Prop" + i, "Player");
		// The counter reads collected/ 8, with a space only after the slash.
		Assert.Equal("7/ 8", Text("Count"));
		Wait(2);
		Assert.False(Active("level_complete"));
		Touch("Prop8", "Player");
		Assert.Equal(8, Game.Level2CollectionProps);
		Wait(2);
		Assert.True(Active("level_complete"));
	}

	[Fact]
	public void LevelCompleteUnlocksRewardsStopsTimeAndGoesBack()
	{
		Start(8);
		KillAll();
		Wait(2.1f);
		Assert.Equal(9, Pref(MyGameConstants.unlockedLevelPref));
		Assert.Equal(Scenes.LevelRewards[8], Pref(MyGameConstants.XP));
		Assert.Equal(" " + Scenes.LevelRewards[8], Text("Xptext"));
		Assert.False(Active("rate_us_dialoug"));
		Assert.Equal(1, Time.timeScale);
		// Split yields one more piece than there are occurrences, so comparing the counts before
		// and after the wait checks for exactly one more interstitial.
		int ads = log.ToString().Split("interstitial shown").Length;
		Wait(1.7f);
		// About 3.8 s after the kills (2.1 + 1.7), time has all but stopped.
		Assert.True(Time.timeScale < 0.001f);
		Wait(5);
		Assert.Equal(ads + 1, log.ToString().Split("interstitial shown").Length);
		Send("Gameplay", "next_button_pressed");
		Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
		Assert.Equal(0, Pref(MyGameConstants.characterSelection));
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void OnlyTheNewestLevelUnlocksAndLevelThreeAsksForARating()
	{
		Start(3);
		// Set after the level starts: unlocked 5 is already past level 3, so completing it must
		// leave 5 unchanged.
		PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, 5);
		PlayerPrefs.SetInt(MyGameConstants.XP, 2000);
		KillAll();
		Touch("map", "Player");
		Wait(2);
		Assert.Equal(5, Pref(MyGameConstants.unlockedLevelPref));
		Assert.True(Active("rate_us_dialoug"));
		Send("Gameplay", "rateUSButton");
		Assert.Contains("User_Rated_from_Gameplay", log.ToString());
		Send("Gameplay", "not_now_rate");
		Assert.False(Active("rate_us_dialoug"));
		Assert.True(Active("level_complete"));
		Send("Gameplay", "next_button_pressed");
		Assert.Equal(1, Pref(MyGameConstants.characterSelection));
		// A second completion of level 3 must not ask for a rating again.
		Start(3);
		KillAll();
		Touch("map", "Player");
		Wait(2);
		Assert.False(Active("rate_us_dialoug"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CompletingTheLastLevelUnlocksNoLevelBeyondIt(bool halloween)
	{
		Start(10, halloween);
		KillAll();
		if (halloween)
		{
			Touch("BoneCollector", "Player");
			Send("Gameplay", "AllEnemiesKilled");
		}
		Wait(2.1f);
		Assert.True(Active("level_complete"));
		Send("Gameplay", "next_button_pressed");
		Wait(1.2f);
		Assert.Equal(10, Pref(halloween ? MyGameConstants.unlockedLevelPrefHalloween : MyGameConstants.unlockedLevelPref));
		Assert.True(Active(halloween ? "level_selectionHalloween" : "level_selection"));
		// The stub's Debug.LogError prefixes lines with Error:, so this fails on any logged error
		// other than the exact lines cls and hls.
		Assert.DoesNotContain(log.ToString().Split('\n'), l => l.StartsWith("Error:") && l.Trim() != "Error: cls" && l.Trim() != "Error: hls");
	}

	[Fact]
	public void HalloweenCoinThresholdsSkipOwnedCharacters()
	{
		PlayerPrefs.SetInt(MyGameConstants.robot1halloween, 1);
		PlayerPrefs.SetInt(MyGameConstants.XP, 2500);
		Start(8, true);
		KillAll();
		Touch("BoneCollector", "Player");
		Wait(2);
		Send("Gameplay", "next_button_pressed");
		Assert.Equal(0, Pref(MyGameConstants.characterSelectionHalloween));
		Assert.Equal(9, Pref(MyGameConstants.unlockedLevelPrefHalloween));
		// The halloween run advances only the halloween unlock; the normal one stays at 0.
		Assert.Equal(0, Pref(MyGameConstants.unlockedLevelPref));
	}

	[Fact]
	public void DeathFailsTheLevelCostsEnergyAndRestarts()
	{
		PlayerPrefs.SetInt(MyGameConstants.GodMode, 1);
		Start(2);
		Game.PlayerDied();
		Wait(2);
		Assert.True(Active("level_fail"));
		Assert.Contains(Text("FailTextBox"), Game.FailTexts);
		// After the death 4 energy bars are stored, shown as 4 of 6 on the fail screen, a fill of
		// about 0.667.
		Assert.Equal(4, Pref(MyGameConstants.EnergyBars));
		Assert.Equal(4 / 6f, Fill("LevelFailEnergyBar"));
		Assert.False(Model.gameObject.activeSelf);
		Assert.False(Interactable("GodMode"));
		Assert.True(Interactable("DoubleDamage"));
		Gameplay_Script_Handler failed = Game;
		Wait(2);
		Send("Gameplay", "restart_game_play");
		// restart_game_play reloads GamePlay, so Game must return a new handler, not the failed
		// one.
		Assert.NotSame(failed, Game);
		Assert.Equal("GamePlay", Scene);
		Send("Gameplay", "home");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void FailWithoutEnergySendsThePlayerHomeForMore()
	{
		Start(2);
		// With 3 bars a restart is refused: the GoToHome dialogue opens and the scene stays
		// GamePlay.
		PlayerPrefs.SetInt(MyGameConstants.EnergyBars, 3);
		Game.level_fail_dailoug();
		Send("Gameplay", "restart_game_play");
		Assert.True(Active("GoToHomeDialogue"));
		Assert.Equal("GamePlay", Scene);
		Send("Gameplay", "homeTogetEnergy");
		Engine.Frame();
		Assert.True(Active("EnergyFillerDialogue"));
	}

	[Fact]
	public void PauseStopsEnemiesAndTimeUntilResumed()
	{
		Start(4);
		// Clearing spawned on one of them lets the check after resuming show that resume sets it
		// again.
		Model.Enemies.GetComponentsInChildren<AI>()[0].spawned = false;
		log.GetStringBuilder().Clear();
		Engine.Press(KeyCode.Escape);
		Assert.True(Active("pause_dailoug"));
		Assert.Equal(Game.objectiveTexts[3], Text("PauseTextBox"));
		Assert.Contains("big banner hidden", log.ToString());
		Assert.False(Active("gp_1"));
		Assert.All(Model.Enemies.GetComponentsInChildren<AI>(), ai => Assert.False(ai.enabled));
		Wait(1.2f);
		Assert.True(Time.timeScale < 0.001f);
		Send("Gameplay", "resume_game_play");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("pause_dailoug"));
		Assert.True(Active("gp_1"));
		Assert.All(Model.Enemies.GetComponentsInChildren<AI>(), ai => Assert.True(ai.enabled && ai.spawned));
		log.GetStringBuilder().Clear();
		Engine.Press(KeyCode.Escape);
		Engine.Press(KeyCode.Escape);
		// Across two presses the log must name Pause_screen once, counted as pieces minus one.
		Assert.Equal(1, log.ToString().Split("Pause_screen").Length - 1);
		Send("Gameplay", "resume_game_play");
		Game.PlayerDied();
		Wait(2);
		Engine.Press(KeyCode.Escape);
		// After death, Escape no longer opens the pause dialogue.
		Assert.False(Active("pause_dailoug"));
	}

	[Fact]
	public void RewardedVideosGiveAmmoAndDoubleCoins()
	{
		Start(8);
		int ammo = Model.player.WeaponBehaviorComponent.ammo;
		Send("Gameplay", "RewardedVideoShow");
		// RewardedVideoShow adds 30 to the current weapon's ammo.
		Assert.Equal(ammo + 30, Model.player.WeaponBehaviorComponent.ammo);
		KillAll();
		Wait(2.1f);
		Send("Gameplay", "DoubleCoinRewardedVideoShow");
		Assert.Equal(2 * Scenes.LevelRewards[8], Pref(MyGameConstants.XP));
		Assert.Equal(" " + 2 * Scenes.LevelRewards[8], Text("XpNewText"));
	}

	[Fact]
	public void GameplayPurchasesRefusedRunTimeAgainAndPaidOnesGrant()
	{
		Start(4);
		Send("Gameplay", "pause_game_play");
		Wait(1.2f);
		int ammo = Model.player.WeaponBehaviorComponent.ammo;
		foreach (string buy in new[] { "OneFiftyButton", "TwoFiftyButton", "FiveThousandButton", "RFPSFiveFiftyButton", "RFPSFifteenButton", "RFPSthreeThousandButton", "GodModePressed", "DoubleDamagePressed" })
			Game.gameObject.SendMessage(buy);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(ammo, Model.player.WeaponBehaviorComponent.ammo);
		Assert.Equal(8, log.ToString().Split("not paid").Length - 1);
		int[][] packs = { new[] { 14, 150 }, new[] { 15, 250 }, new[] { 16, 5000 }, new[] { 11, 550 }, new[] { 12, 1500 }, new[] { 13, 3000 } };
		foreach (int[] pack in packs)
		{
			// Time is stopped before each grant so the check after it shows that the purchase
			// starts time again.
			Time.timeScale = 0;
			Game.PurchaseSuccessful(Sku(pack[0]));
			// The expected ammo accumulates: after all six packs it is the start plus 150 + 250 +
			// 5000 + 550 + 1500 + 3000 = 10450.
			Assert.Equal(ammo += pack[1], Model.player.WeaponBehaviorComponent.ammo);
			Assert.Equal(1, Time.timeScale);
		}
		Game.PurchaseSuccessful(Sku(2));
		Game.PurchaseSuccessful(Sku(3));
		// The bitwise AND of the two stored flags is 1 only when both are odd, here when both are
		// set to 1.
		Assert.Equal(1, Pref(MyGameConstants.GodMode) & Pref(MyGameConstants.DoubleDamage));
		Assert.False(Game.GodMode.GetComponent<Button>().interactable);
		Assert.False(Game.DoubleDamage.GetComponent<Button>().interactable);
	}

	[Fact]
	public void TimerCountsDownTurnsRedAndFailsTheLevel()
	{
		Level(Scenes.TimerLevel);
		Assert.Equal("00:58", Text("TimerText"));
		// This wait brings the clock to 00:30; one second later it turns red, and the level fails
		// between 28.6 and 29.6 seconds after that.
		Wait(Scenes.TimerSeconds - 32);
		Assert.Equal("00:30", Text("TimerText"));
		Assert.NotEqual(Color.red, Find("TimerText").GetComponent<Text>().color);
		Wait(1);
		Assert.Equal(Color.red, Find("TimerText").GetComponent<Text>().color);
		Wait(28.6f);
		Assert.False(Active("level_fail"));
		Wait(1);
		Assert.True(Active("level_fail"));
	}

	[Fact]
	public void HudShowsGrenadesAndTheSkeletonsProgress()
	{
		Start(3, true);
		Assert.Equal("3", Text("GrenadeCount"));
		// With one grenade left, the count text catches up within a second.
		Weapon(0).ammo = 1;
		Wait(1);
		Assert.Equal("1", Text("GrenadeCount"));
		KillAll();
		Touch("BoneCollector", "Player");
		Wait(2);
		Assert.True(Active("SkeletonPart3"));
		Assert.False(Active("SkeletonPart4"));
		Assert.True(Find("SkeletonPart3").GetComponent<Animation>().isPlaying);
		Assert.False(Find("SkeletonPart2").GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void CutsceneLevelShowsObjectivesOnReachingGround()
	{
		Level(Scenes.CutSceneLevel);
		Assert.True(Active("CutScene"));
		Assert.False(Active("objective_dailoug"));
		// OnReachedGround goes to the object named Level followed by the cutscene level's number.
		Send("Level" + Scenes.CutSceneLevel, "OnReachedGround");
		Assert.False(Active("Landing"));
		Assert.Contains("Screen fades in", log.ToString());
		Assert.True(Active("objective_dailoug"));
	}
}
