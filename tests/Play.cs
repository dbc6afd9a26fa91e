// Drives the example's scenes as a player would; each test starts from cleared PlayerPrefs and a fresh scene.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected readonly StringWriter log = new StringWriter();

	static Play() { Scenes.Register(); }

	protected Play()
	{
		Engine.Reset();
		MyGameConstants.HalloweenMode = false;
		Console.SetOut(log);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static bool Active(string name) { return GameObject.Find(name) != null; }
	protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	protected static float Fill(string name) { return Find(name).GetComponent<Image>().fillAmount; }
	protected static bool Interactable(string name) { return Find(name).GetComponent<Button>().interactable; }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	protected static Menus_Script_Handler Menus { get { return Menus_Script_Handler.msh; } }
	protected static Gameplay_Script_Handler Game { get { return Gameplay_Script_Handler.gsh; } }
	protected static LevelModel Model { get { return Game.totalLevels[Game.selectedLevel_Prefs].GetComponent<LevelModel>(); } }
	protected static string Sku(int index) { return PELDERIXInAppPurchases.instance.SKUS[index].ID; }

	protected static void Send(string obj, string method, object arg = null)
	{
		Find(obj).SendMessage(method, arg);
		Engine.Frame();
	}

	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Engine.Frame();
	}

	// The menu, past its loading screen.
	protected static void Menu()
	{
		Load("MainMenu");
		Wait(5);
	}

	// From the menu's level selection into level n, past the gameplay's loading screen.
	protected static void Level(int n, bool halloween = false)
	{
		PlayerPrefs.SetInt(halloween ? MyGameConstants.unlockedLevelPrefHalloween : MyGameConstants.unlockedLevelPref, n);
		MyGameConstants.HalloweenMode = halloween;
		Menu();
		Send("Menus", "playButton");
		Wait(1.2f);
		Send("Menus", halloween ? "PlayLevelHalloween" : "PlayLevel", n);
		Wait(2);
	}

	// Objectives read, enemies on, buttons back.
	protected static void Start(int n, bool halloween = false)
	{
		Level(n, halloween);
		Send("Gameplay", "Ok_dailoug_pressed");
		Wait(0.5f);
	}

	protected static void Touch(string obj, string other)
	{
		Engine.Touch(Find(obj), Find(other));
		Engine.Frame();
	}

	// What the enemies' AI reports as each of the level's enemies dies.
	protected static void KillAll()
	{
		for (int i = 0; i < Scenes.Enemies; i++) Model.EnemiesKilled();
		Engine.Frame();
	}
}
