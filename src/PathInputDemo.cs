using UnityEngine;
using DG.Tweening;
using SWS;

public class PathInputDemo : MonoBehaviour {
	
		public float progress = 0;
		splineMove move;
		Animator animator;
		public float speedMultiplier = 10.0f;
		
	// Use this for initialization
		void Start () 
		{
		animator = GetComponent<Animator>();
		move = GetComponent<splineMove>();
		//start path before use it
		move.StartMove();
		//pause
		move.Pause(0);
		
		progress = 0;
		}
	
	// Update is called once per frame
		void Update () 
		{
		float speed = speedMultiplier / 100;
		
		//set duration to float
		float duration = move.tween.Duration();
		
		//move forward along the path
		if(Input.GetKey("right"))
		{
			//increase progress by time and speed
			progress += Time.deltaTime*10*speed;
			//clamp between 0 and duration
			progress = Mathf.Clamp(progress, 0, duration);
			
			//update tween position
			move.tween.fullPosition = progress;
		}
		
		//move backward along the path
		if(Input.GetKey("left"))
		{
			progress -= Time.deltaTime*10*speed;
			//clamp between 0 and duration
			progress = Mathf.Clamp(progress, 0, duration);
			
			move.tween.fullPosition = progress;
		}
		
		//update animation values
		//play animation while pressing arrow key
		if ((Input.GetKey("right") || Input.GetKey("left")) && progress != 0 && progress != duration)
			animator.SetFloat("Speed", move.speed);
		else animator.SetFloat("Speed", 0);
		}
		
		//update rotate direction while walking (LateUpdate triggers after SWS)
		void LateUpdate()
		{
		if(Input.GetKey("left"))
		{
		//give new rotation values
		Vector3 local = transform.localEulerAngles;
		local.y += 180;
		transform.localEulerAngles = local;
		}
	}
}
