/*
 * Shows the stored XP value, read from player prefs on each enable, in a text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalCoinsHandler : MonoBehaviour {
	private int totalCoins;
	public Text totalCoinsText;
	// Use this for initialization
	void OnEnable () {
		totalCoins = PlayerPrefs.GetInt(MyGameConstants.XP,0);
		totalCoinsText.text = totalCoins.ToString();
	}

}
