/*
 * Hides the big banner ad each time this object becomes enabled.
 */
using UnityEngine;

public class HideBigbanner : MonoBehaviour {
	
	void OnEnable(){
		AdsUtility.hideBigBanner ();
	}
}
