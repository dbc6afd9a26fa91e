using UnityEngine;

public class SkeletonImageHandler : MonoBehaviour 
{
	public GameObject[] SkeletonParts;

	void Start () 
	{
		int temp = 0;
		while(temp<Gameplay_Script_Handler.gsh.selectedLevel_Prefs)
		{
			SkeletonParts[temp].SetActive(true);
			if(temp==Gameplay_Script_Handler.gsh.selectedLevel_Prefs-1)
			{
				SkeletonParts[temp].GetComponent<Animation>().Play();
				if(Gameplay_Script_Handler.gsh.selectedLevel_Prefs>9)
				{
					SkeletonParts[temp].transform.GetChild(0).GetComponent<Animation>().Play();
				}
			}
			temp++;
		}
	}
}
