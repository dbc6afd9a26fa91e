// Stand-in for the DOTween tweening package (namespace DG.Tweening), written from its callers:
// tweens advance every frame by Time.deltaTime, driven by one updater script on a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear }
	public enum RotateMode { LocalAxisAdd }

	public class Tween
	{
		internal float duration, position;
		internal int loops = 1;
		internal bool playing = true;
		internal Action<float> apply;

		public bool IsPlaying() { return playing; }
		public float Duration() { return duration; }
		// Setting it puts the target at that point of the tween.
		public float fullPosition { get { return position; } set { position = value; apply(duration > 0 ? position / duration : 1); } }

		internal void Advance(float deltaTime)
		{
			if (!playing) return;
			position += deltaTime;
			if (position >= duration)
			{
				if (loops < 0 && duration > 0) position %= duration;
				else { position = duration; playing = false; }
			}
			fullPosition = position;
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(float duration, Action<float> apply)
		{
			this.duration = duration;
			this.apply = apply;
			TweenUpdater.Add(this);
			apply(0);
		}
	}

	public static class ShortcutExtensions
	{
		// LocalAxisAdd: adds the rotation to the local Euler angles over the duration.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 start = target.localEulerAngles;
			return new Tweener(duration, f => target.localEulerAngles = start + endValue * f);
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
	}

	class TweenUpdater : MonoBehaviour
	{
		static TweenUpdater updater;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (updater == null)
			{
				GameObject hidden = new GameObject("[DOTween]");
				hidden.hideFlags = HideFlags.HideInHierarchy;
				updater = hidden.AddComponent<TweenUpdater>();
			}
			updater.tweens.Add(t);
		}

		void Update()
		{
			foreach (Tween t in tweens.ToArray()) t.Advance(Time.deltaTime);
		}

		void OnDestroy()
		{
			if (updater == this) updater = null;
		}
	}
}
