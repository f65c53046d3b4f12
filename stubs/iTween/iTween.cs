// Stand-in for the iTween library: ScaleTo/ScaleFrom tween transform.localScale over "time" seconds with an ease type.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutElastic }

	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	EaseType easeType;
	bool ignoreTimeScale;
	bool done;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Begin(target, args, target.transform.localScale, (Vector3)args["scale"]);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Begin(target, args, (Vector3)args["scale"], current);
	}

	// A new tween on a target replaces the one still running there.
	static void Begin(GameObject target, Hashtable args, Vector3 from, Vector3 to)
	{
		var tween = target.GetComponent<iTween>();
		if (tween == null || tween.done)
			tween = target.AddComponent<iTween>();
		tween.from = from;
		tween.to = to;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		// Without an easetype this stub tweens linearly; iTween itself defaults to easeOutExpo.
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.elapsed = 0f;
	}

	void Update()
	{
		if (done)
			return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		transform.localScale = from + (to - from) * Ease(t);
		if (t >= 1f)
		{
			done = true;
			Destroy(this);
		}
	}

	float Ease(float t)
	{
		switch (easeType)
		{
		case EaseType.easeInSine:
			return 1f - (float)Math.Cos(t * Math.PI / 2);
		case EaseType.easeOutSine:
			return (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeInOutElastic:
			if (t <= 0f || t >= 1f)
				return t;
			double p = 0.45, s = p / 4, u = t * 2 - 1;
			if (u < 0)
				return (float)(-0.5 * Math.Pow(2, 10 * u) * Math.Sin((u - s) * 2 * Math.PI / p));
			return (float)(0.5 * Math.Pow(2, -10 * u) * Math.Sin((u - s) * 2 * Math.PI / p) + 1);
		default:
			return t;
		}
	}
}
