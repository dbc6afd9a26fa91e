/*
 * Shows the referenced weapon's ammo count in this object's Text and refreshes it once per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GernadeCountHandler : MonoBehaviour {

	public WeaponBehavior Ref;
	Text textComponent;
	int previous;

	// Use this for initialization
	void Start () {
		textComponent = GetComponent<Text>();
		StartCoroutine(UpdateAmmo());

		previous = Ref.ammo;
	}

	IEnumerator UpdateAmmo(){
		yield return new WaitForSeconds(1f);

		if(previous != Ref.ammo){
			previous = Ref.ammo;
		}
		
		textComponent.text = Ref.ammo.ToString();
		// The coroutine restarts itself, so the refresh repeats for as long as the component runs.
		StartCoroutine(UpdateAmmo());
	}
	
}
