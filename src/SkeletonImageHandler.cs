/*
 * Shows one skeleton part for each level up to the selected level index and plays the animation of
 * the newest part. Past index 9 it also animates that part's first child, so SkeletonParts needs
 * at least as many entries as the selected index.
 */
using UnityEngine;

public class SkeletonImageHandler : MonoBehaviour 
{
	public GameObject[] SkeletonParts;

	void Start () 
	{
		int part = 0;
		while(part<Gameplay_Script_Handler.gsh.selectedLevel_Prefs)
		{
			SkeletonParts[part].SetActive(true);
			if(part==Gameplay_Script_Handler.gsh.selectedLevel_Prefs-1)
			{
				SkeletonParts[part].GetComponent<Animation>().Play();
				if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs>9)
				{
					SkeletonParts[part].transform.GetChild(0).GetComponent<Animation>().Play();
				}
			}
			part++;
		}
	}
}
