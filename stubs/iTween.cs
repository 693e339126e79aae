// Replacement for the iTween tweening script (an outside asset-store script), written for this
// project: only the calls the game makes. Each tween is a component on the tweened object that runs
// in its Update over "time" after "delay", eased, and sends "OnComplete" when it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce, easeOutElastic, linear }

	Hashtable args;
	float delay, time, elapsed;
	bool begun;
	Func<Action<float>> begin;
	Action<float> apply;

	/// <summary>Keys are read in any case: callers write both "EaseType" and "easetype".</summary>
	public static Hashtable Hash (params object[] pairs)
	{
		Hashtable h = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			h [pairs [i]] = pairs [i + 1];
		return h;
	}

	static float Get (Hashtable args, string key, float otherwise = 0)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
	}

	static bool Local (Hashtable args)
	{
		return args.ContainsKey ("islocal") && (bool)args ["islocal"];
	}

	static void Launch (GameObject go, Hashtable args, Func<Action<float>> begin)
	{
		iTween t = go.AddComponent<iTween> ();
		t.args = args;
		t.delay = Get (args, "delay");
		t.time = Get (args, "time", 1);
		t.begin = begin;
	}

	/// <summary>Turns by "y" degrees from where the object stands when the tween begins.</summary>
	public static void RotateAdd (GameObject go, Hashtable args)
	{
		Launch (go, args, () => {
			Vector3 from = go.transform.localEulerAngles;
			return e => go.transform.localRotation = Quaternion.Euler (from + new Vector3 (0, Get (args, "y") * e, 0));
		});
	}

	/// <summary>Turns by "y" whole turns, in local or world space ("isLocal").</summary>
	public static void RotateBy (GameObject go, Hashtable args)
	{
		bool local = Local (args);
		Launch (go, args, () => {
			Vector3 from = local ? go.transform.localEulerAngles : go.transform.eulerAngles;
			return e => {
				Quaternion q = Quaternion.Euler (from + new Vector3 (0, Get (args, "y") * 360 * e, 0));
				if (local)
					go.transform.localRotation = q;
				else
					go.transform.rotation = q;
			};
		});
	}

	public static void ScaleTo (GameObject go, Hashtable args)
	{
		Launch (go, args, () => Scale (go, go.transform.localScale, (Vector3)args ["scale"]));
	}

	/// <summary>Jumps to "scale" at once and grows back to the scale it had.</summary>
	public static void ScaleFrom (GameObject go, Hashtable args)
	{
		Vector3 to = go.transform.localScale;
		go.transform.localScale = (Vector3)args ["scale"];
		Launch (go, args, () => Scale (go, (Vector3)args ["scale"], to));
	}

	static Action<float> Scale (GameObject go, Vector3 from, Vector3 to)
	{
		return e => go.transform.localScale = from + (to - from) * e;
	}

	public static void MoveTo (GameObject go, Hashtable args)
	{
		Launch (go, args, () => MoveX (go, args, X (go, args), Get (args, "x")));
	}

	/// <summary>Jumps to "x" at once and moves back to where it was.</summary>
	public static void MoveFrom (GameObject go, Hashtable args)
	{
		float to = X (go, args);
		MoveX (go, args, Get (args, "x"), to) (0);
		Launch (go, args, () => MoveX (go, args, Get (args, "x"), to));
	}

	static float X (GameObject go, Hashtable args)
	{
		return Local (args) ? go.transform.localPosition.x : go.transform.position.x;
	}

	static Action<float> MoveX (GameObject go, Hashtable args, float from, float to)
	{
		return e => {
			bool local = Local (args);
			Vector3 p = local ? go.transform.localPosition : go.transform.position;
			p.x = from + (to - from) * e;
			if (local)
				go.transform.localPosition = p;
			else
				go.transform.position = p;
		};
	}

	/// <summary>Sends "onupdate" with the value to "onupdatetarget" each frame.</summary>
	public static void ValueTo (GameObject go, Hashtable args)
	{
		GameObject target = args ["onupdatetarget"] as GameObject ?? go;
		Launch (go, args, () => e => target.SendMessage ((string)args ["onupdate"], Get (args, "from") + (Get (args, "to") - Get (args, "from")) * e));
	}

	/// <summary>The renderer's material alpha jumps to "alpha" and fades back to its own.</summary>
	public static void FadeFrom (GameObject go, Hashtable args)
	{
		Material m = go.renderer.material;
		float to = m.color.a;
		Launch (go, args, () => e => m.color.a = Get (args, "alpha") + (to - Get (args, "alpha")) * e);
		m.color.a = Get (args, "alpha");
	}

	/// <summary>Plays "audioclip" once: here it prints the clip's name.</summary>
	public static void Stab (GameObject go, Hashtable args)
	{
		AudioClip clip = args ["audioclip"] as AudioClip;
		print ("sound: " + (clip ? clip.name : "none"));
	}

	/// <summary>Ends every tween, without its OnComplete.</summary>
	public static void Stop ()
	{
		foreach (iTween t in FindObjectsOfType (typeof(iTween)))
			DestroyImmediate (t);
	}

	public static void Stop (GameObject go)
	{
		for (iTween t = go.GetComponent<iTween> (); t; t = go.GetComponent<iTween> ())
			DestroyImmediate (t);
	}

	void Update ()
	{
		bool real = args.ContainsKey ("ignoretimescale") && (bool)args ["ignoretimescale"];
		elapsed += real ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!begun) {
			begun = true;
			apply = begin ();
		}
		float t = time > 0 ? Math.Min ((elapsed - delay) / time, 1) : 1;
		apply (Ease (t));
		if (t < 1)
			return;
		DestroyImmediate (this);
		if (args.ContainsKey ("oncomplete")) {
			GameObject target = args ["oncompletetarget"] as GameObject ?? gameObject;
			if (args.ContainsKey ("oncompleteparams"))
				target.SendMessage ((string)args ["oncomplete"], args ["oncompleteparams"]);
			else
				target.SendMessage ((string)args ["oncomplete"]);
		}
	}

	float Ease (float t)
	{
		if (t >= 1)
			return 1;
		switch ((args ["easetype"] ?? "easeOutExpo").ToString ().ToLowerInvariant ()) {
		case "linear":
			return t;
		case "easeinquad":
			return t * t;
		case "easeoutquad":
			return 1 - (1 - t) * (1 - t);
		case "easeinoutquad":
			return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		case "easeoutelastic":
			return 1 + MathF.Pow (2, -10 * t) * MathF.Sin ((t - 0.075f) * 2 * MathF.PI / 0.3f);
		case "easeoutbounce":
			if (t < 1 / 2.75f)
				return 7.5625f * t * t;
			if (t < 2 / 2.75f)
				return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f)
				return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		default:
			return 1 - MathF.Pow (2, -10 * t);
		}
	}
}
