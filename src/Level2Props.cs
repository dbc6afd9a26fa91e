/*
 * Makes a level pickup that reacts when the player touches it: it raises the shared collection
 * counter, plays a sound and the counter animation, hides its map marker, updates the counter text
 * and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level2Props : MonoBehaviour {

    public GameObject SoundManager;
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{

			Gameplay_Script_Handler.gsh.Level2CollectionProps++;
            Gameplay_Script_Handler.gsh.TotalCountCheck();


            SoundManager.GetComponent<AudioSource>().Play();
			Gameplay_Script_Handler.gsh.PickupCounter.GetComponent<Animation>().Play();
			gameObject.GetComponent<MapMarker>().isActive = false;
			gameObject.GetComponent<MapMarker>().hide();
			// The count is shown against a fixed total of eight, e.g. "3/ 8".
			Gameplay_Script_Handler.gsh.PickupCounter.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =  Gameplay_Script_Handler.gsh.Level2CollectionProps.ToString() + "/ 8";
			gameObject.SetActive(false);		
		}
	}
}
