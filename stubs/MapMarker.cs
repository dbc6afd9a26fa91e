// Stand-in for the minimap package's marker, written from its callers.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
	public bool isActive = true;

	// Takes the marker off the minimap.
	public void hide()
	{
		isActive = false;
	}
}
