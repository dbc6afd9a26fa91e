using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

namespace SWS
{
/// <summary>
/// Trigger Collider/Collision events for the game object this script is attached to
/// </summary>
public class EventCollisionTrigger : MonoBehaviour 
{
	public UnityEvent myEvent;           //the collider/collision event (editor)
	public bool onTrigger = true;	     //turn this script on/off
	public bool onCollision = true;      //turn this script on/off

	//calls the assigned function from "myEvent", used for colliders ("Trigger" must be enabled)
	void OnTriggerEnter(Collider other)
	{
		if(!onTrigger) return;
		myEvent.Invoke(); 
	}
	
	//calls the assigned function from "myEvent", used for collisions
	void OnCollisionEnter(Collision other)
	{
		if(!onCollision) return;
		myEvent.Invoke(); 
	}
	
	//apply explosion/physics force on colliders nearby, including enemies
	public void ApplyForce(int power)
	{
		Vector3 sphere = transform.position;
		float radius = 5; //area of the force
		Collider[] nearby = Physics.OverlapSphere(sphere, radius);
		
		foreach(Collider obj in nearby)
		{
            //execute only for enemies
            navMove enemy = obj.GetComponent<navMove>();
            if (enemy != null)
            {
                enemy.Stop();
                obj.GetComponent<NavMeshAgent>().enabled = false;
                obj.isTrigger = false;
            }
			
			//explosion force
			Rigidbody r = obj.GetComponent<Rigidbody>();
            if (r != null) r.AddExplosionForce(power, sphere, radius, 100f);
		}	
	}
}
}
