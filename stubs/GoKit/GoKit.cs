// Replacement for the GoKit tween asset-store plug-in: the Transform extensions the game calls,
// written from its calls. Tweens run linearly over their duration, one step each frame, on a
// hidden object that the engine updates.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoShakeType
{
	Position
}

public static class GoKitTweenExtensions
{
	public static void positionTo(this Transform self, float duration, Vector3 endValue)
	{
		Vector3 start = self.position;
		GoTweens.Add(self, "position", duration, t => self.position = Vector3.Lerp(start, endValue, t));
	}

	public static void scaleTo(this Transform self, float duration, float endValue)
	{
		self.scaleTo(duration, new Vector3(endValue, endValue, endValue));
	}

	public static void scaleTo(this Transform self, float duration, Vector3 endValue)
	{
		Vector3 start = self.localScale;
		GoTweens.Add(self, "scale", duration, t => self.localScale = Vector3.Lerp(start, endValue, t));
	}

	/// <summary>
	/// Each angle takes the shorter way round: from 0 to 285 goes down through 360.
	/// </summary>
	public static void localRotationTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		Vector3 start = self.localEulerAngles;
		Vector3 end = isRelative ? start + endValue : endValue;
		Vector3 turn = new Vector3(Shorter(end.x - start.x), Shorter(end.y - start.y), Shorter(end.z - start.z));
		GoTweens.Add(self, "rotation", duration, t => self.localEulerAngles = start + turn * t);
	}

	/// <summary>
	/// Jiggles the position by up to the amount on every frameMod-th frame, and puts it back at the end.
	/// </summary>
	public static void shake(this Transform self, float duration, Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod, bool useLocalProperties)
	{
		Vector3 origin = useLocalProperties ? self.localPosition : self.position;
		Action<Vector3> set = p =>
		{
			if (useLocalProperties)
			{
				self.localPosition = p;
			}
			else
			{
				self.position = p;
			}
		};
		int frames = 0;
		GoTweens.Add(self, "shake", duration, t =>
		{
			if (t >= 1)
			{
				set(origin);
			}
			else if (frames++ % Math.Max(frameMod, 1) == 0)
			{
				set(origin + new Vector3(Jiggle(shakeMagnitude.x), Jiggle(shakeMagnitude.y), Jiggle(shakeMagnitude.z)));
			}
		});
	}

	static float Shorter(float degrees)
	{
		degrees %= 360f;
		if (degrees > 180f)
		{
			degrees -= 360f;
		}
		if (degrees < -180f)
		{
			degrees += 360f;
		}
		return degrees;
	}

	static float Jiggle(float amount) => UnityEngine.Random.Range(-amount, amount);
}

/// <summary>
/// The running tweens; a new tween of a transform's property replaces the one running.
/// </summary>
public class GoTweens : MonoBehaviour
{
	static GoTweens runner;

	readonly List<(Transform target, string property, float duration, Action<float> apply)> tweens = new List<(Transform, string, float, Action<float>)>();
	readonly List<float> elapsed = new List<float>();

	internal static void Add(Transform target, string property, float duration, Action<float> apply)
	{
		if (!runner)
		{
			var go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GoTweens>();
		}
		int old = runner.tweens.FindIndex(tw => tw.target == target && tw.property == property);
		if (old >= 0)
		{
			runner.tweens.RemoveAt(old);
			runner.elapsed.RemoveAt(old);
		}
		runner.tweens.Add((target, property, duration, apply));
		runner.elapsed.Add(0);
	}

	void Update()
	{
		for (int i = 0; i < tweens.Count; i++)
		{
			elapsed[i] += Time.deltaTime;
			(Transform target, string _, float duration, Action<float> apply) = tweens[i];
			float t = duration > 0 ? Mathf.Clamp(elapsed[i] / duration, 0, 1) : 1;
			if (target)
			{
				apply(t);
			}
			if (t >= 1 || !target)
			{
				tweens.RemoveAt(i);
				elapsed.RemoveAt(i);
				i--;
			}
		}
	}
}
