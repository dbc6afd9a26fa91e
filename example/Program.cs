// The start: does the engine's part for the game. Loads build scene 0 as the player does, then
// takes a player's typed commands, one a line, until the input ends (the README lists them).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line, acts on the loaded scene, and advances the engine where a command
/// needs its effects to show.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// The scene builders are registered before the first load, so LoadScene(0) and any later
		// "load" can find a builder.
		Scenes.Register();
		SceneManager.LoadScene(0);
		// Two frames run before the first command, so the first scene's scripts have been stepped
		// before input is read.
		Engine.Frame();
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most four words come out, and the fourth keeps the rest of the line, spaces
			// included. For example, "send Menus Foo a b" gives send, Menus, Foo and "a b".
			string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			// Any failure is printed and the loop goes on with the next line. This covers a
			// missing word, a bad number, an unknown key name or an object that is not found.
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
		}
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so naming an inactive one fails here.
	/// </summary>
	static GameObject Named(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		return go;
	}

	/// <summary>
	/// It parses with the invariant culture, so "0.5" reads the same in any locale. "slide" also
	/// uses it to parse a slider value.
	/// </summary>
	static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The word is tried as an int, then a float, then a bool, and is otherwise kept as a string.
	/// For example, "3" gives 3, "3.5" gives 3.5f, "true" gives true and "Level2" stays text.
	/// </summary>
	static object Arg(string s)
	{
		int i; float f; bool b;
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(s, out b)) return b;
		return s;
	}

	static void Run(string[] w)
	{
		// This check runs before the switch for every "send". It means those two purchase handlers
		// cannot be invoked by a typed message. A "send" with fewer than three words fails on w[2]
		// and is reported by Main.
		if (w[0] == "send" && (w[2] == "PurchaseSuccessful" || w[2] == "UnlockAllWeapons")) throw new ArgumentException("a purchase is paid only through the billing service");
		switch (w[0])
		{
			case "wait": Engine.Run(Seconds(w[1])); break;
			// With no fourth word the method gets a null argument. One frame then runs so that the
			// effects show.
			case "send": Named(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null); Engine.Frame(); break;
			// Enum.Parse is case-sensitive, so "space" fails where "Space" works.
			case "key": Engine.Press(Enum.Parse<KeyCode>(w[1])); break;
			case "hold": Engine.Hold(Enum.Parse<KeyCode>(w[1]), Seconds(w[2])); break;
			case "touch": Engine.Touch(Named(w[1]), Named(w[2])); Engine.Frame(); break;
			case "slide": Named(w[1]).GetComponent<Slider>().value = Seconds(w[2]); Engine.Frame(); break;
			// The words after "load" are joined again with single spaces. For example, "load
			// GamePlay Halloween" gives the scene name "GamePlay Halloween".
			case "load": SceneManager.LoadScene(string.Join(" ", w.Skip(1))); Engine.Frame(); break;
			case "prefs": foreach (var p in Engine.Prefs.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value); break;
			// With no object named, every root object that is itself active and has no hide flags
			// is shown. This leaves out hidden helpers such as the tween updater.
			case "show": Show(w.Length > 1 ? new[] { Named(w[1]) } : Engine.All().Where(g => g.transform.parent == null && g.activeSelf && g.hideFlags == HideFlags.None).ToArray()); break;
			default: Console.WriteLine("Commands: wait S, send OBJECT METHOD [ARG], key NAME, hold NAME S, touch OBJECT OTHER, slide OBJECT VALUE, show [OBJECT], prefs, load SCENE"); break;
		}
	}

	/// <summary>
	/// Up to two decimals are printed, with trailing zeros dropped: 0.5 gives "0.5", 1 gives "1"
	/// and 0.333 gives "0.33".
	/// </summary>
	static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

	static void Show(GameObject[] tops)
	{
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + " (" + SceneManager.GetActiveScene().buildIndex + "), time scale " + Time.timeScale);
		foreach (GameObject top in tops)
			foreach (GameObject g in Engine.Tree(top, true))
			{
				string s = "";
				// Each step up to the top object adds two spaces of indent, so the top itself has
				// none.
				for (Transform t = g.transform; t != top.transform; t = t.parent) s += "  ";
				s += g.name;
				// A position or angle is printed only when it is nonzero, so an object at the
				// origin shows just its name.
				if (g.transform.position.magnitude > 0) s += " at " + g.transform.position;
				if (g.transform.eulerAngles.magnitude > 0) s += " turned " + g.transform.eulerAngles;
				foreach (Component c in g.GetComponents<Component>())
				{
					if (c is Text text) s += " text \"" + text.text + "\"" + (text.color == Color.red ? " (red)" : "");
					if (c is Image image) s += " fill " + Number(image.fillAmount) + (image.sprite != null ? " sprite " + image.sprite.name : "");
					if (c is Button button && !button.interactable) s += " not interactable";
					if (c is WeaponBehavior weapon) s += " ammo " + weapon.ammo;
					if (c is Slider slider) s += " value " + Number(slider.value);
					if (c is AudioSource audio && audio.isPlaying) s += " plays " + (audio.clip != null ? audio.clip.name : "") + " at volume " + Number(audio.volume);
					if (c is Animation animation && animation.isPlaying) s += " animating";
					if (c is Animator animator) s += string.Concat(animator.floats.Select(f => " " + f.Key + " " + Number(f.Value)));
					if (c is Rigidbody body && body.velocity.magnitude > 0) s += " pushed " + body.velocity;
					if (c is MapMarker marker && !marker.isActive) s += " off the minimap";
					// Any disabled Behaviour is named by its type, for example " TimeScript off".
					if (c is Behaviour behaviour && !behaviour.enabled) s += " " + c.GetType().Name + " off";
				}
				Console.WriteLine(s);
			}
		// GUI lines print once, after every listed object.
		foreach (string drawn in Engine.gui) Console.WriteLine("GUI " + drawn);
	}
}
