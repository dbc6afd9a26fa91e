/*
 * Keeps a splineMove walker paused at the start of its path and resumes it on the Up arrow; while
 * it is stopped, a box at the right edge shows infoText, which ShowInformation can replace.
 */
using UnityEngine;
using DG.Tweening;
using SWS;

public class CameraInputDemo : MonoBehaviour {

	 public string infoText = "Welcome to this customized input example";
	 splineMove myMove;

	void Start () {
		myMove = gameObject.GetComponent<splineMove>();
		// StartMove creates the tween that Update and OnGUI read, and pausing right after leaves
		// the walker waiting.
		myMove.StartMove();
		myMove.Pause(0);
	}
		
	void Update () 
	{
		if (myMove.tween == null || myMove.tween.IsPlaying()) return;
		if (Input.GetKeyDown(KeyCode.UpArrow)) myMove.Resume();
	}

	void OnGUI()
	{
		if (myMove.tween != null && myMove.tween.IsPlaying()) return;
		
		//GUI for displaying text
		GUI.Box(new Rect(Screen.width - 150, Screen.height / 2, 150, 100), string.Empty);
		Rect box = new Rect(Screen.width - 130, Screen.height / 2 + 10, 110, 90);
		GUI.Label(box, infoText);
	}
	
	public void ShowInformation(string text)
	{
		infoText = text;
	}
}
