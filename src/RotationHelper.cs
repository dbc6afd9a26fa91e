using DG.Tweening;
using UnityEngine;

public class RotationHelper : MonoBehaviour {

	public float duration; //duration of each tween
	public int rotation;   //rotation on x
	
	// Use this for initialization
	void Start () 
	{
	transform.DORotate(new Vector3(rotation, 0, 0), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
	}
}
