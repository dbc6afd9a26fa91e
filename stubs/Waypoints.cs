// Stand-in for the waypoint movement package (namespace SWS), written from its callers:
// splineMove moves its object along the scene's waypoints in straight segments; navMove walks them until stopped.
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 5;
		public Tweener tween;

		public void StartMove()
		{
			tween = Walk(transform, waypoints, speed);
		}

		// 0 stops the move until Resume; more resumes it after that many seconds.
		public void Pause(float seconds = 0)
		{
			tween.playing = false;
			if (seconds > 0) StartCoroutine(Wait(seconds));
		}

		IEnumerator Wait(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Resume();
		}

		public void Resume()
		{
			tween.playing = true;
		}

		// A tween along the points, duration = path length / speed, facing the way of the segment.
		internal static Tweener Walk(Transform target, Transform[] path, float speed)
		{
			Vector3[] points = path.Select(p => p.position).ToArray();
			float[] lengths = points.Skip(1).Select((p, i) => Vector3.Distance(points[i], p)).ToArray();
			float total = lengths.Sum();
			return new Tweener(total / speed, f =>
			{
				float d = f * total;
				int i = 0;
				while (i < lengths.Length - 1 && d > lengths[i]) d -= lengths[i++];
				Vector3 dir = points[i + 1] - points[i];
				target.position = points[i] + dir * (lengths[i] > 0 ? d / lengths[i] : 0);
				target.eulerAngles = new Vector3(0, (float)(System.Math.Atan2(dir.x, dir.z) * 180 / System.Math.PI), 0);
			});
		}
	}

	public class navMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 1;
		Tweener walk;

		void Start()
		{
			walk = splineMove.Walk(transform, waypoints, speed).SetLoops(-1);
		}

		public void Stop()
		{
			if (walk != null) walk.playing = false;
		}
	}
}
