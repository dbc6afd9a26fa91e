// Stand-in for the first-person shooter player package, written from its callers: the player's
// health, weapons and enemies' AI switch. Its character controller, damage and enemy AI are not
// rebuilt: the host calls the game's own entry points where they would.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float hitPoints = 100;
	public float maximumHitPoints = 100;
	public GameObject weaponObj;
	public GameObject levelLoadFadeObj;

	// The weapon in hand: the first weapon of the player's weapons.
	public WeaponBehavior WeaponBehaviorComponent
	{
		get
		{
			PlayerWeapons weapons = weaponObj.GetComponent<PlayerWeapons>();
			return weapons.weaponOrder[weapons.firstWeapon].GetComponent<WeaponBehavior>();
		}
	}
}

public class WeaponBehavior : MonoBehaviour
{
	public int ammo;
	public bool haveWeapon;
}

public class PlayerWeapons : MonoBehaviour
{
	public int maxWeapons;
	public GameObject[] weaponOrder;
	public int firstWeapon;
}

public class AI : MonoBehaviour
{
	public bool spawned;
}

// A screen fade is drawn by the renderer: this one prints it.
public class LevelLoadFade : MonoBehaviour
{
	public void FadeAndLoadLevel(Color fadeColor, float fadeLength, bool fadeIn)
	{
		Debug.Log("Screen fades " + (fadeIn ? "in" : "out") + " over " + fadeLength + " s");
	}
}
