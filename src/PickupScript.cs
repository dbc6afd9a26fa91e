/*
 * Handles the player touching a pickup, chosen by the pickup's own tag. A Health pickup adds 20
 * hit points only when that cannot exceed the maximum; otherwise it shows a warning for 3 seconds
 * and stays in the scene. An EnergyDrink adds 5 hit points, capped at the maximum. Both kinds hide
 * their map marker, refresh the health bar, play the pickup sound and, on level index 1, run the
 * health check before deactivating themselves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PickupScript : MonoBehaviour {
	public GameObject WarningTextBox;
	public string[] WarningTexts;
	public bool Once;
	public GameObject SoundManager;
	public Image HealthTextUI;
	void OnTriggerEnter (Collider other)
	{

        if (other.CompareTag("Player") && (gameObject.CompareTag("Health")))
		{
			// Heals only when the player is at least 20 below maximum, so the +20 never
			// overshoots. With a maximum of 100, 80 qualifies and becomes 100, while 85 triggers
			// the warning instead.
			if(Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints <= Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.maximumHitPoints-20)
			{
                gameObject.GetComponent<MapMarker>().hide();
                Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints+=20;
				// Bar fill is current hit points over maximum hit points, read after the heal.
				HealthTextUI.fillAmount=Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints/Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.maximumHitPoints;
				SoundManager.GetComponent<AudioSource>().Play();
				// Only level index 1 ties pickups to a health goal; see CheckHealthNpOtion.
				if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs==1){CheckHealthNpOtion();}
				// Deactivating last stops the same pickup from firing the trigger again.
				gameObject.SetActive(false);
                
            }
			else{
				// A refused pickup is left active, so the player can come back for it after taking
				// damage.
				StartCoroutine(HealthText());
			}
		}
		else if (other.CompareTag("Player") && (gameObject.CompareTag("EnergyDrink")))
		{
            gameObject.GetComponent<MapMarker>().hide();
            // Mathf.Min caps the sum at the maximum: with a maximum of 100, 97 becomes 100 rather
            // than 102.
            Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints=Mathf.Min(Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints+5,Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.maximumHitPoints);
			HealthTextUI.fillAmount=Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints/Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.maximumHitPoints;
			SoundManager.GetComponent<AudioSource>().Play();
			if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs==1){CheckHealthNpOtion();}
			gameObject.SetActive(false);
            
        }
    }
	public IEnumerator HealthText()
	{
		// Only the first warning string is used, so WarningTexts needs at least one entry.
		WarningTextBox.GetComponent<Text>().text = WarningTexts[0];
		WarningTextBox.SetActive(true);
		yield return new WaitForSeconds(3);
		WarningTextBox.SetActive(false);
	}
	public void CheckHealthNpOtion()
	{
		// Reaching 80 or more hit points on this level calls the gameplay handler's
		// AllEnemiesKilled.
		if(Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].GetComponent<LevelModel>().player.hitPoints>=80)
		{
			Gameplay_Script_Handler.gsh.AllEnemiesKilled();
		}
	}
}
