// The host's part of the build's scenes: each scene's objects are made here in code, with the
// objects and values a saved scene would give the scripts. Missing art is a blank named placeholder.
using System;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each registered builder makes a whole scene's objects in code. Fill supplies the public fields
/// that are not set by hand.
/// </summary>
public static class Scenes
{
	// Game data the scenes hold (listed in the README).
	public static readonly int[] LevelRewards = { 0, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600 };
	/// <summary>
	/// The costs are indexed by character, and index 0 costs 0. Their six entries match the six
	/// Character objects and the six stat values that Characters gives each screen.
	/// </summary>
	public static readonly int[] CharacterCosts = { 0, 2200, 3100, 5000, 6200, 7400 };
	/// <summary>
	/// The order is used by index. GamePlay gives Grenade (index 0) 3 ammo and feeds it to the
	/// grenade counter. The menu skips Grenade and Knife. LevelModel's SniperIndex 7 is Sniper and
	/// MGIndex 6 is M4.
	/// </summary>
	public static readonly string[] WeaponNames = { "Grenade", "Knife", "M1911", "Shotgun", "MP5", "AK47", "M4", "Sniper" };
	/// <summary>
	/// Level 1 starts with 55 health and every other level with 100. Only the level-7 timer uses
	/// TimerSeconds.
	/// </summary>
	public const float LevelOneHealth = 55, TimerSeconds = 60;
	/// <summary>
	/// These level numbers are compared with n in Level, which runs from 0 to 10.
	/// </summary>
	public const int Enemies = 3, TimerLevel = 7, CutSceneLevel = 6, SniperLevel = 8, MachineGunLevel = 9, HealthPrice = 50, GrenadesPrice = 20;

	public static void Register()
	{
		Engine.Register("Splash", () => Obj("Splash", true, null).AddComponent<SplashVideo>().vitalSplash = true);
		Engine.Register("MainMenu", MainMenu);
		Engine.Register("GamePlay", () => GamePlay(false));
		Engine.Register("GamePlay Halloween", () => GamePlay(true));
		Engine.Register("Demo", Demo);
	}

	/// <summary>
	/// Components are added at creation, before the parent and the active state are set.
	/// </summary>
	static GameObject Obj(string name, bool active, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Names are numbered from 1: Many("Level", 10, ...) makes Level1 to Level10.
	/// </summary>
	static GameObject[] Many(string name, int count, bool active, GameObject parent, params Type[] components)
	{
		return Enumerable.Range(1, count).Select(i => Obj(name + i, active, parent, components)).ToArray();
	}

	// Fills every unset public object field of a script with a new child named after the field: the
	// GameObjects named in "active" start active and each carries the given components; an engine
	// component field gets a child with that component; a sprite or clip a blank named placeholder.
	static T Fill<T>(T script, string active, params Type[] carry) where T : MonoBehaviour
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(script) != null || t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")) continue;
			if (t == typeof(GameObject)) f.SetValue(script, Obj(f.Name, active.Split(' ').Contains(f.Name), script.gameObject, carry));
			else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(script, Obj(f.Name, true, script.gameObject).AddComponent(t));
			else if (t == typeof(Sprite) || t == typeof(AudioClip)) f.SetValue(script, Blank(t, f.Name));
		}
		return script;
	}

	/// <summary>
	/// The placeholder is named after the field, so Show prints that name as the sprite.
	/// </summary>
	static UnityEngine.Object Blank(Type type, string name)
	{
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type);
		o.name = name;
		return o;
	}

	static void MainMenu()
	{
		// The listener and the five audio-source children are made before Fill. Fill then gives
		// the script's own fields new children named after those fields.
		GameObject sound = Obj("SoundManager", true, null, typeof(AudioListener));
		foreach (string source in new[] { "Music", "Ambience", "Click", "LevelEnd", "FX" }) Obj(source, true, sound, typeof(AudioSource));
		// An empty active list means every GameObject field Fill creates here starts inactive.
		SoundManager_Script sm = Fill(sound.AddComponent<SoundManager_Script>(), "");
		// The listeners can be wired only after Fill, because Fill is what creates the two
		// sliders.
		sm.volumeSilder.onValueChanged.AddListener(sm.changeVolume);
		sm.musicSilder.onValueChanged.AddListener(sm.changeMusic_Vol);

		GameObject inApps = Obj("InAppsPreferences", true, null);
		inApps.AddComponent<InAppsPreferencesHandler>().StoreButtons = Many("StoreButton", 13, true, inApps, typeof(Button));

		Menus_Script_Handler menus = Obj("Menus", true, null).AddComponent<Menus_Script_Handler>();
		GameObject m = menus.gameObject;
		menus.level_selection = Obj("level_selection", false, m);
		menus.level = Many("Level", 10, true, menus.level_selection);
		menus.level_selectionHalloween = Obj("level_selectionHalloween", false, m);
		menus.levelHalloween = Many("LevelHalloween", 10, true, menus.level_selectionHalloween);
		// Every level button in both modes gets its own "Lock" child.
		foreach (GameObject level in menus.level.Concat(menus.levelHalloween)) Obj("Lock", true, level);
		menus.aboutUsDialoug_InteractiveButtons = Many("SocialButton", 4, true, m);
		menus.aboutUs_text = "A first-person shooter: clear each level's objectives, in the normal and the Halloween mode.";
		menus.fb_Link = "https://www.facebook.com/";
		menus.youTube_Link = "https://www.youtube.com/";
		menus.twitterLink = "https://twitter.com/";
		menus.gPlus_Link = "https://plus.google.com/";
		menus.currentPrivacyLink = "https://www.example.com/privacy";
		// ToArray gives the menu its own copy, indexed by level 0 to 10, so a change to it leaves
		// LevelRewards unchanged.
		menus.LevelCompleteReward = LevelRewards.ToArray();
		// Both character screens take the same setup, since Characters sets the fields by name.
		menus.robotSelection = Characters(Obj("RobotSelection", true, m).AddComponent<RobotSelectionHandler>());
		menus.robotSelectionHaloloween = Characters(Obj("CharacterHalloween", true, m).AddComponent<CharacterHalloweenSel>());

		WeaponSelectionScript weapons = Obj("WeaponSelection", true, m).AddComponent<WeaponSelectionScript>();
		GameObject display = Obj("WeaponDisplay", false, weapons.gameObject);
		// Skip(2) leaves six weapons, M1911 to Sniper, under an inactive display, each with a
		// matching name object.
		weapons._weapons = WeaponNames.Skip(2).Select(w => Obj(w, true, display)).ToArray();
		weapons._weaponNames = WeaponNames.Skip(2).Select(w => Obj(w + "Name", true, weapons.gameObject)).ToArray();
		weapons.menuScript = menus;
		menus.WeaponSelection = weapons.gameObject;

		StoreHandlerScript store = Obj("Store", false, m).AddComponent<StoreHandlerScript>();
		store.priceOfHealth = HealthPrice;
		store.priceOfGernades = GrenadesPrice;
		store.menuScript = menus;
		// One store object serves both as the menu's in-app sheet and as the weapon screen's store
		// dialogue.
		menus.inAppSheet = weapons._storeDialogue = store.gameObject;
		// Fill runs after the fields set by hand, which it skips because they are no longer null.
		// Only DoubleHealthBtn starts active with a Button.
		Fill(store, "DoubleHealthBtn", typeof(Button));
		Fill(weapons, "_unlockAllWeapons");
		// The listed fields start active with a Button, and the other GameObject fields start
		// inactive.
		Fill(menus, "PlayButton main_menu_screen unlockAllButton unlockAllButtonHalloween rewardedAdsButton rewardedAdsButtonHalloween restore privacyButton aboutUsButton LockImageMode", typeof(Button));
		// This has to follow Fill(menus), because main_menu_screen exists only once Fill has made
		// it.
		Fill(Obj("TotalCoins", true, menus.main_menu_screen).AddComponent<TotalCoinsHandler>(), "");
	}

	/// <summary>
	/// The two screen classes share these field names but no common type, so dynamic binds them at
	/// run time. A field missing on one would throw when it is set.
	/// </summary>
	static GameObject Characters(MonoBehaviour screen)
	{
		dynamic s = screen;
		// There are six values per bar, one per character: character 5 has every bar full.
		s.staminaDetails = new[] { 0.3f, 0.4f, 0.5f, 0.6f, 0.8f, 1f };
		s.healthDetails = new[] { 0.4f, 0.5f, 0.5f, 0.7f, 0.8f, 1f };
		s.energyDetails = new[] { 0.3f, 0.5f, 0.6f, 0.6f, 0.9f, 1f };
		s.powerDetails = new[] { 0.2f, 0.4f, 0.6f, 0.7f, 0.8f, 1f };
		s.costDetails = CharacterCosts.ToArray();
		// All six characters start hidden, and the screen's OnEnable shows one.
		s.robotSprites = Many("Character", 6, false, screen.gameObject);
		// The listed buttons carry a Button for SetButtonInteractAbles, an Image whose sprite the
		// tutorial swaps, and an Animation it plays. Unlisted objects such as the dialogues and
		// selectedImage start inactive.
		Fill(screen, "selectButton buyButton unloackAllButton rightArrow leftArrow backButton watchVideoButton yesButton noButton okButton", typeof(Button), typeof(Image), typeof(Animation));
		// The texts can be set only after Fill has created the Text children.
		s.ConfirmationText.text = "You want to buy this character?";
		s.PurchaseText.text = "Character Purchased!";
		return screen.gameObject;
	}

	static void GamePlay(bool halloween)
	{
		// The player starts inactive and is found by its "Player" tag.
		GameObject player = Obj("Player", false, null, typeof(BoxCollider));
		player.tag = "Player";
		FPSPlayer fps = player.AddComponent<FPSPlayer>();
		fps.weaponObj = Obj("Weapons", true, player);
		PlayerWeapons weapons = fps.weaponObj.AddComponent<PlayerWeapons>();
		weapons.maxWeapons = WeaponNames.Length;
		weapons.weaponOrder = WeaponNames.Select(w => Obj(w, true, fps.weaponObj, typeof(WeaponBehavior))).ToArray();
		// Index 0, the grenade, gets 3 ammo, and every other weapon gets 30.
		foreach (GameObject w in weapons.weaponOrder) w.GetComponent<WeaponBehavior>().ammo = w == weapons.weaponOrder[0] ? 3 : 30;
		fps.levelLoadFadeObj = Obj("Fade", true, player, typeof(LevelLoadFade));
		// These six hidden characters are shared by every level.
		GameObject[] characters = Many("Character", 6, false, player);

		Gameplay_Script_Handler g = Obj("Gameplay", true, null).AddComponent<Gameplay_Script_Handler>();
		GameObject hud = g.gameObject;
		g.HalloweenMode = halloween;
		string mode = halloween ? "Collect the bone of the skeleton" : "Clear the area";
		g.objectiveTexts = Enumerable.Range(1, 10).Select(n => "Level " + n + ": kill all " + Enemies + " enemies").ToArray();
		g.objectiveTextsPart2 = Enumerable.Range(1, 10).Select(n => mode).ToArray();
		g.ImagePart1 = Enumerable.Range(1, 10).Select(n => (Sprite)Blank(typeof(Sprite), "Objective" + n)).ToArray();
		// Both objective parts use the same sprite array.
		g.ImagePart2 = g.ImagePart1;
		g.FailTexts = new[] { "You died", "Mission failed", "Try again", "Out of time", "The enemy won" };
		g.PickupCounter = Obj("PickupCounter", false, hud, typeof(Animation));
		Obj("Count", true, Obj("Panel", true, g.PickupCounter), typeof(Text));
		g.pause_dailoug = Obj("pause_dailoug", false, hud, typeof(HideBigbanner));
		g.level_complete = Obj("level_complete", false, hud);
		if (halloween)
		{
			SkeletonImageHandler skeleton = g.level_complete.AddComponent<SkeletonImageHandler>();
			skeleton.SkeletonParts = Many("SkeletonPart", 10, false, g.level_complete, typeof(Animation));
			// The tenth skeleton part gets a Head child of its own.
			Obj("Head", true, skeleton.SkeletonParts[9], typeof(Animation));
		}
		g.InappLevelFail = Obj("InappLevelFail", false, hud);
		g.GodMode = Obj("GodMode", true, g.InappLevelFail, typeof(Button));
		g.DoubleDamage = Obj("DoubleDamage", true, g.InappLevelFail, typeof(Button));
		Fill(g, "gp_1 gp_2 gp_3 WeaponChangeButton CrossHair", typeof(Button), typeof(Text));
		GameObject grenades = Obj("GrenadeCount", true, hud, typeof(Text));
		// The grenade counter reads the grenade's WeaponBehavior directly.
		grenades.AddComponent<GernadeCountHandler>().Ref = weapons.weaponOrder[0].GetComponent<WeaponBehavior>();
		Image healthBar = Obj("HealthBar", true, hud).AddComponent<Image>();
		// This makes eleven levels, 0 to 10, all sharing one player, one character set and one
		// health bar.
		g.totalLevels = Enumerable.Range(0, 11).Select(n => Level(n, halloween, fps, characters, healthBar)).ToArray();
	}

	static GameObject Level(int n, bool halloween, FPSPlayer player, GameObject[] characters, Image healthBar)
	{
		GameObject level = Obj("Level" + n, false, null);
		LevelModel lm = level.AddComponent<LevelModel>();
		lm.player = player;
		lm.MainFPS = player.gameObject;
		lm.charachters = characters;
		lm.initialHealth = n == 1 ? LevelOneHealth : 100;
		lm.playerPos = Obj("PlayerStart", true, level);
		// The starts are spread along x. For example, level 3 starts at (300, 0, 0), turned 30
		// degrees.
		lm.playerPos.transform.position = new Vector3(n * 100, 0, 0);
		lm.playerPos.transform.eulerAngles = new Vector3(0, n * 10, 0);
		lm.Environment = Obj("Environment", false, level);
		lm.Enemies = Obj("Enemies", false, level);
		Many("Enemy", Enemies, true, lm.Enemies, typeof(AI), typeof(BoxCollider));
		lm.TotalNoEnemies = Enemies;
		// This clamps n - 1 to the range 0 to 6. Levels 0 and 1 give 0, level 5 gives 4, and
		// levels 7 to 10 give 6.
		lm.FirstWeapon = (LevelModel.Weapons)Math.Max(0, Math.Min(n - 1, 6));
		lm.isSniperlevel = n == SniperLevel;
		lm.SniperIndex = 7;
		lm.haveMachiingun = n == MachineGunLevel;
		lm.MGIndex = 6;
		lm.hasCutScene = n == CutSceneLevel;
		lm.cutSceneObj = Obj("CutScene", false, level);
		lm.LandSceneObj = Obj("Landing", true, level);
		GameObject arrowMap = Obj("ArrowMap", true, level), arrowBrief = Obj("ArrowBrief", true, level);
		// In Halloween mode every level gets a BoneCollector. In normal mode only levels 3, 4 and
		// 5 get an item.
		string item = halloween ? "BoneCollector" : n == 3 ? "map" : n == 4 ? "BombSite" : n == 5 ? "case" : null;
		if (item != null)
		{
			// The item starts inactive, as a trigger with a renderer and a minimap marker. It
			// carries arrows to point at it.
			lm.PickupItemAfterKillingEnemies = Trigger(item, false, level, typeof(MeshRenderer), typeof(MapMarker));
			MapAndBriefCaseHandler handler = lm.PickupItemAfterKillingEnemies.AddComponent<MapAndBriefCaseHandler>();
			handler.ArrowMap = arrowMap;
			handler.ArrowBrief = arrowBrief;
		}
		if (halloween && n == 10) lm.CutsceneSkeleton = Obj("CutsceneSkeleton", false, level);
		// Only normal levels 1 and 2 get a Health and an EnergyDrink pickup. Each is tagged with
		// its own name and reports to the shared health bar.
		if (!halloween && (n == 1 || n == 2))
		{
			foreach (string pickup in new[] { "Health", "EnergyDrink" })
			{
				PickupScript p = Trigger(pickup, true, level, typeof(MapMarker)).AddComponent<PickupScript>();
				p.tag = pickup;
				p.WarningTexts = new[] { "Your health is full" };
				p.HealthTextUI = healthBar;
				Fill(p, "", typeof(Text), typeof(AudioSource));
			}
		}
		if (!halloween && n == 2)
		{
			foreach (GameObject prop in Enumerable.Range(1, 8).Select(i => Trigger("Prop" + i, true, level, typeof(MapMarker)))) Fill(prop.AddComponent<Level2Props>(), "", typeof(AudioSource));
		}
		// The timer is added at level 7 in both modes.
		if (n == TimerLevel)
		{
			TimeScript timer = Obj("Timer", true, level).AddComponent<TimeScript>();
			timer.TimerVal = TimerSeconds;
			timer.mm_ss = true;
			Fill(timer, "");
		}
		return level;
	}

	// An object with a trigger collider, and the other components given.
	static GameObject Trigger(string name, bool active, GameObject parent, params Type[] components)
	{
		GameObject go = Obj(name, active, parent, components.Append(typeof(BoxCollider)).ToArray());
		go.GetComponent<Collider>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// Every point becomes a new root "Waypoint" object, so each path adds objects to the scene.
	/// </summary>
	static Transform[] Path(params Vector3[] points)
	{
		return points.Select(p => { GameObject w = Obj("Waypoint", true, null); w.transform.position = p; return w.transform; }).ToArray();
	}

	// An event object at x whose event pushes the enemies near it: the trigger near Enemy1..3, and a
	// solid crate near Enemy4 for the collision path.
	static void ForceEvent(GameObject source, float x)
	{
		source.transform.position = new Vector3(x, 0, 0);
		EventCollisionTrigger events = source.AddComponent<EventCollisionTrigger>();
		events.myEvent = new UnityEvent();
		// The listener captures this event object, so invoking the event makes the same object
		// apply a force of 10.
		events.myEvent.AddListener(() => events.ApplyForce(10));
	}

	static void Demo()
	{
		GameObject camera = Obj("PathCamera", true, null);
		camera.AddComponent<splineMove>().waypoints = Path(new Vector3(0, 5, -10), new Vector3(10, 5, -10), new Vector3(10, 5, 0));
		camera.AddComponent<CameraInputDemo>();
		GameObject walker = Obj("Walker", true, null, typeof(Animator));
		splineMove walk = walker.AddComponent<splineMove>();
		walk.waypoints = Path(new Vector3(0, 0, 0), new Vector3(0, 0, 10));
		walk.speed = 2;
		walker.AddComponent<PathInputDemo>();
		RotationHelper rotator = Obj("Rotator", true, null).AddComponent<RotationHelper>();
		rotator.duration = 4;
		rotator.rotation = 360;
		ForceEvent(Trigger("Trigger", true, null), 20);
		ForceEvent(Obj("Crate", true, null, typeof(BoxCollider)), 42);
		// The ball sits 5 units above the trigger at x = 20.
		Obj("Ball", true, null, typeof(BoxCollider)).transform.position = new Vector3(20, 5, 0);
		for (int i = 1; i <= 4; i++)
		{
			GameObject enemy = Trigger("Enemy" + i, true, null, typeof(NavMeshAgent), typeof(Rigidbody));
			// Enemies 1 to 3 go to x = 21, 22 and 23 near the trigger. Enemy 4 goes to x = 40,
			// near the crate at 42.
			enemy.transform.position = new Vector3(20 + i * (i < 4 ? 1 : 5), 0, 0);
			navMove move = enemy.AddComponent<navMove>();
			// Each enemy's path runs from its own spot to 3 units along z.
			move.waypoints = Path(enemy.transform.position, enemy.transform.position + new Vector3(0, 0, 3));
		}
	}
}
