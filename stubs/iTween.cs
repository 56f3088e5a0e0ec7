// Stand-in for the iTween tweening library: MoveTo, FadeTo and PunchScale change the object over "time" (1 s unless
// given) after "delay", through the engine's frames. Only the named axes move; every easing runs linear.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	string kind;
	Hashtable args;
	float elapsed;
	Vector3 from;
	float fromAlpha;
	bool begun;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch (target, "move", args);
	}

	public static void FadeTo (GameObject target, Hashtable args)
	{
		Launch (target, "fade", args);
	}

	public static void PunchScale (GameObject target, Hashtable args)
	{
		Launch (target, "punch", args);
	}

	// A new tween of a kind takes over from the one of that kind already running on the object.
	static void Launch (GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.components.OfType<iTween> ().Where (t => t.kind == kind).ToArray ()) {
			old.enabled = false;
			target.components.Remove (old);
		}
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
	}

	float Get (string key, float otherwise)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		if (elapsed < Get ("delay", 0))
			return;
		GUITexture texture = GetComponent<GUITexture> ();
		if (!begun) {
			begun = true;
			from = kind == "punch" ? transform.localScale : transform.position;
			fromAlpha = texture == null ? 0 : texture.color.a;
		}
		float time = Get ("time", 1), t = time > 0 ? Math.Min (1, (elapsed - Get ("delay", 0)) / time) : 1;
		if (kind == "move") {
			transform.position = new Vector3 (Lerp ("x", from.x, t), Lerp ("y", from.y, t), Lerp ("z", from.z, t));
		} else if (kind == "fade" && texture != null) {
			Color c = texture.color;
			c.a = Lerp ("alpha", fromAlpha, t);
			texture.color = c;
		} else if (kind == "punch") {
			float shake = (float)(Math.Sin (t * Math.PI * 4) * (1 - t));
			transform.localScale = new Vector3 (from.x + Get ("x", 0) * shake, from.y + Get ("y", 0) * shake, from.z + Get ("z", 0) * shake);
		}
		if (t >= 1)
			gameObject.components.Remove (this);
	}

	float Lerp (string key, float start, float t)
	{
		return start * (1 - t) + Get (key, start) * t;
	}
}
