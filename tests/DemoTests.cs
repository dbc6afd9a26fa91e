/*
 * Loads the Demo scene before each test, as xUnit builds a new instance for every test, then
 * checks its scripts through frames, held keys and touches: a camera that waits for the up arrow,
 * a walker that moves both ways along its path, a rotator that keeps turning, and a trigger that
 * stops and pushes the enemies near it.
 */
using SWS;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DemoTests : Play
{
	public DemoTests()
	{
		Load("Demo");
	}

	[Fact]
	public void CameraWaitsAtItsStartUntilUpArrow()
	{
		Wait(1);
		Assert.Equal(new Vector3(0, 5, -10), Find("PathCamera").transform.position);
		Assert.Contains(Engine.gui, g => g.EndsWith("Welcome to this customized input example"));
		Find("PathCamera").GetComponent<CameraInputDemo>().ShowInformation("Press up");
		Engine.Frame();
		Assert.Contains(Engine.gui, g => g.EndsWith("Press up"));
		Engine.Press(KeyCode.UpArrow);
		Wait(1);
		Assert.InRange(Find("PathCamera").transform.position.x, 4.9f, 5.2f);
		Assert.Empty(Engine.gui);
	}

	[Fact]
	public void WalkerMovesBothWaysWithinThePath()
	{
		GameObject walker = Find("Walker");
		// One second of right arrow moves the walker 2 along z, so ten more seconds would reach
		// 22, but it stops at 10, the end of the path, where the Speed parameter falls to 0.
		Engine.Hold(KeyCode.RightArrow, 1);
		Assert.Equal(2, walker.transform.position.z, 3);
		Assert.Equal(walker.GetComponent<splineMove>().speed, walker.GetComponent<Animator>().GetFloat("Speed"));
		Engine.Hold(KeyCode.RightArrow, 10);
		Assert.Equal(10, walker.transform.position.z, 3);
		Assert.Equal(0, walker.GetComponent<Animator>().GetFloat("Speed"));
		Engine.Hold(KeyCode.LeftArrow, 1);
		Assert.Equal(8, walker.transform.position.z, 3);
		Assert.Equal(180, walker.transform.eulerAngles.y);
		Engine.Hold(KeyCode.LeftArrow, 10);
		Assert.Equal(0, walker.transform.position.z, 3);
	}

	[Fact]
	public void RotatorTurnsWithoutEnd()
	{
		Wait(1);
		Assert.InRange(Find("Rotator").transform.localEulerAngles.x, 89, 93);
		Wait(4);
		Assert.InRange(Find("Rotator").transform.localEulerAngles.x, 89, 93);
	}

	[Fact]
	public void TriggerStopsAndPushesTheEnemiesNearIt()
	{
		Wait(0.5f);
		EventCollisionTrigger trigger = Find("Trigger").GetComponent<EventCollisionTrigger>();
		// With onTrigger off the touch only makes Enemy1's collider a trigger; switched back on,
		// the next touch stops Enemy1 and pushes it harder than Enemy3, while Enemy4 waits for the
		// crate.
		trigger.onTrigger = false;
		Touch("Trigger", "Ball");
		Assert.True(Find("Enemy1").GetComponent<Collider>().isTrigger);
		trigger.onTrigger = true;
		Touch("Trigger", "Ball");
		Vector3 stopped = Find("Enemy1").transform.position;
		Wait(1);
		Assert.Equal(stopped, Find("Enemy1").transform.position);
		Assert.False(Find("Enemy1").GetComponent<NavMeshAgent>().enabled);
		Assert.False(Find("Enemy1").GetComponent<Collider>().isTrigger);
		Assert.True(Find("Enemy1").GetComponent<Rigidbody>().velocity.x > Find("Enemy3").GetComponent<Rigidbody>().velocity.x);
		Assert.True(Find("Enemy3").GetComponent<Rigidbody>().velocity.x > 0);
		Assert.Equal(new Vector3(), Find("Enemy4").GetComponent<Rigidbody>().velocity);
		Assert.True(Find("Enemy4").GetComponent<NavMeshAgent>().enabled);
		Touch("Crate", "Ball");
		Assert.False(Find("Enemy4").GetComponent<NavMeshAgent>().enabled);
		Assert.True(Find("Enemy4").GetComponent<Rigidbody>().velocity.x < 0);
	}
}
