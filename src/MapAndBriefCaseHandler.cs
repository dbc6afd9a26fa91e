/*
 * Handles the player touching an objective pickup. In both modes it hides the pickup's map marker,
 * collider and mesh, and hides a guide arrow chosen by object name. In Halloween mode, the last
 * level in totalLevels shows that level's CutsceneSkeleton, while other levels call
 * AllEnemiesKilled. Outside Halloween mode it always calls AllEnemiesKilled.
 */
using UnityEngine;

public class MapAndBriefCaseHandler : MonoBehaviour {

    public GameObject ArrowBrief;
	public GameObject ArrowMap;
	void OnTriggerEnter(Collider other)
	{
        if (Gameplay_Script_Handler.gsh.HalloweenMode && other.gameObject.tag.Equals("Player"))
        {
            if (gameObject.name.Equals("BoneCollector"))
            {
                ArrowMap.SetActive(false);
                
            }

            GetComponent<MapMarker>().isActive = false;
            GetComponent<MapMarker>().hide();
            // Disabling the collider stops the trigger from firing again.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<MeshRenderer>().enabled = false;
            // The last level is index totalLevels.Length - 1, e.g. 4 when there are five levels.
            if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == Gameplay_Script_Handler.gsh.totalLevels.Length-1)
            {
                Gameplay_Script_Handler.gsh.totalLevels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs]
                    .GetComponent<LevelModel>()
                    .CutsceneSkeleton
                    .SetActive(true);
            }
            else
            {
                Gameplay_Script_Handler.gsh.AllEnemiesKilled();
            }

        }
        else if(other.gameObject.tag.Equals("Player"))
		{
			
			// The arrow is chosen by exact object name, and any other name hides no arrow.
			if(gameObject.name.Equals("case")){
	 
				ArrowBrief.SetActive(false);
					
			}else if(gameObject.name.Equals("map")){
				
				ArrowMap.SetActive(false);
	
			}

			GetComponent<MapMarker>().isActive = false;
			GetComponent<MapMarker>().hide();
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			
			Gameplay_Script_Handler.gsh.AllEnemiesKilled();
			
		}
	}
}
