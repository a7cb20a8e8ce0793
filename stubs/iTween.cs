// Stand-in for the iTween library (not iTween): a small working replacement with the calls and ease
// types the scripts use. Each tween is a component on its object; it removes itself when done, and
// destroying it stops the tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	/// <summary>
	/// Only these four ease types exist here; iTween offers many more.
	/// </summary>
	public enum EaseType { linear, easeInQuart, easeInCirc, easeOutBounce }

	Hashtable args;
	string kind;
	bool reverse, running;
	float elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", false); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", true); }

	// A From tween puts the object at the given values at once and brings it back to where it was.
	static void Launch(GameObject target, Hashtable args, string kind, bool reverse) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.kind = kind;
		tween.reverse = reverse;
		if (reverse) {
			tween.to = tween.Get();
			tween.from = tween.Given(tween.to);
			tween.Set(tween.from);
		}
	}

	float Number(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

	Vector3 Given(Vector3 v) { return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z)); }

	bool local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	Vector3 Get() {
		if (kind == "scale") return transform.localScale;
		return local ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v) {
		if (kind == "scale") transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
	}

	public void Update() {
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0);
		if (elapsed < delay) return;
		if (!running) {
			running = true;
			if (kind == "value") { from = new Vector3(Number("from", 0), 0, 0); to = new Vector3(Number("to", 0), 0, 0); }
			else if (!reverse) { from = Get(); to = Given(from); }
		}
		float time = Number("time", 1);
		float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
		// When no easetype is given, the tween runs linearly; iTween's own default ease is
		// easeOutExpo.
		Vector3 value = from + (to - from) * Ease(args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear, t);
		if (kind != "value") Set(value);
		else if (args.ContainsKey("onupdate")) gameObject.SendMessage((string)args["onupdate"], value.x, SendMessageOptions.DontRequireReceiver);
		if (t >= 1) Destroy(this);
	}

	static float Ease(EaseType ease, float t) {
		switch (ease) {
		case EaseType.easeInQuart: return t * t * t * t;
		case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
		case EaseType.easeOutBounce:
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default: return t;
		}
	}
}
