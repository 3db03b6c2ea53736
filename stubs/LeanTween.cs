// Stand-in for LeanTween, the tweening asset: carries an object's local position or local angles
// to a target over a time, eased, then calls the completion action. Tweens advance with the
// engine's frames (Host.Frame calls update).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// LeanTween itself has many more ease types, such as easeInQuad and easeOutBack; this stub knows
/// only these two.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad }

public class LTDescr
{
	internal GameObject target;
	internal bool rotate, paused;
	internal Vector3 from, to;
	internal float time, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase (LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setOnComplete (Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	internal bool Advance ()
	{
		passed = Math.Min (passed + Time.deltaTime, time);
		float t = time > 0 ? passed / time : 1;
		if (ease == LeanTweenType.easeOutQuad)
			t = -t * (t - 2);
		Vector3 value = Vector3.Lerp (from, to, t);
		if (rotate)
			target.transform.localEulerAngles = value;
		else
			target.transform.localPosition = value;
		return passed >= time;
	}
}

public class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr> ();

	static LTDescr Add (GameObject gameObject, bool rotate, Vector3 to, float time)
	{
		var tween = new LTDescr { target = gameObject, rotate = rotate, to = to, time = time };
		tween.from = rotate ? gameObject.transform.localEulerAngles : gameObject.transform.localPosition;
		tweens.Add (tween);
		return tween;
	}

	public static LTDescr moveLocal (GameObject gameObject, Vector3 to, float time)
	{
		return Add (gameObject, false, to, time);
	}

	public static LTDescr moveLocalX (GameObject gameObject, float to, float time)
	{
		Vector3 position = gameObject.transform.localPosition;
		return Add (gameObject, false, new Vector3 (to, position.y, position.z), time);
	}

	public static LTDescr rotateLocal (GameObject gameObject, Vector3 to, float time)
	{
		return Add (gameObject, true, to, time);
	}

	public static void cancel (GameObject gameObject)
	{
		tweens.RemoveAll (t => t.target == gameObject);
	}

	public static void cancelAll ()
	{
		tweens.Clear ();
	}

	public static void pause (GameObject gameObject)
	{
		tweens.Where (t => t.target == gameObject).ToList ().ForEach (t => t.paused = true);
	}

	public static void resume (GameObject gameObject)
	{
		tweens.Where (t => t.target == gameObject).ToList ().ForEach (t => t.paused = false);
	}

	public static void update ()
	{
		foreach (LTDescr tween in tweens.Where (t => !t.paused).ToList ())
			if (tweens.Contains (tween) && tween.Advance ()) {
				tweens.Remove (tween);
				if (tween.onComplete != null)
					tween.onComplete ();
			}
	}
}
