// Stand-in for the iTween plug-in: each tween is a component on its target that changes the
// transform (or the camera fade's amount) over "time" after "delay", loops when asked, and sends
// the "onStart"/"onComplete" messages by name.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component to its target; Update waits out the delay, Begin captures
/// the start and end values through Current (position, Euler angles or the fade's amount in x), and
/// each frame then eases between them until a loop type repeats the tween or onComplete is sent and
/// the component is removed.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>The fade object's cover: 0 clear, 1 black.</summary>
	public class CameraFade : MonoBehaviour { public float amount; }

	static GameObject fade;
	string kind;
	Hashtable args;
	Vector3 from, to;
	float delay, time, t;
	bool running, back;
	Func<float, float> ease;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd last argument is dropped silently here, whereas iTween's own Hash logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static GameObject CameraFadeAdd()
	{
		if (fade == null)
		{
			fade = new GameObject("iTween Camera Fade");
			fade.AddComponent<CameraFade>();
		}
		return fade;
	}
	public static void CameraFadeTo(Hashtable args) { Launch(CameraFadeAdd(), "fadeTo", args); }
	public static void CameraFadeFrom(Hashtable args) { Launch(CameraFadeAdd(), "fadeFrom", args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveTo", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, "moveTo", Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
	}
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveBy", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotateBy", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (target == null) return;
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		tw.delay = Num(args, "delay", 0);
		tw.time = Num(args, "time", 1);
		tw.ease = Ease(args["easeType"] as string);
	}

	static float Num(Hashtable args, string key, float dflt) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : dflt; }

	static Func<float, float> Ease(string name)
	{
		switch (name)
		{
			case "linear": return t => t;
			case "easeInOutExpo": return t => t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
			case "easeInOutBack":
				const double c = 1.70158 * 1.525;
				return t => (float)(t < 0.5 ? Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c) / 2 : (Math.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2);
			default: return t => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}

	Vector3 Current
	{
		get
		{
			if (kind.StartsWith("fade")) { float a = gameObject.GetComponent<CameraFade>().amount; return new Vector3(a, 0, 0); }
			return kind == "moveTo" || kind == "moveBy" ? transform.position : transform.eulerAngles;
		}
		set
		{
			if (kind.StartsWith("fade")) gameObject.GetComponent<CameraFade>().amount = value.x;
			else if (kind == "moveTo" || kind == "moveBy") transform.position = value;
			else transform.eulerAngles = value;
		}
	}

	Vector3 Amounts(float scale)
	{
		return new Vector3(Num(args, "x", 0) * scale, Num(args, "y", 0) * scale, Num(args, "z", 0) * scale);
	}

	void Begin()
	{
		running = true;
		from = Current;
		switch (kind)
		{
			case "moveTo": to = new Vector3(Num(args, "x", from.x), Num(args, "y", from.y), Num(args, "z", from.z)); break;
			case "moveBy": to = from + Amounts(1); break;
			case "rotateBy": to = from + Amounts(360); break;
			case "shake": to = from; break;
			case "fadeTo": to = new Vector3(Num(args, "amount", 1), 0, 0); break;
			case "fadeFrom": to = from; from = new Vector3(Num(args, "amount", 1), 0, 0); break;
		}
		Message("onStart");
	}

	void Message(string key)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "Target"] as GameObject ?? gameObject;
		if (target != null) target.SendMessage(method);
	}

	void Update()
	{
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			Begin();
		}
		t += Time.deltaTime;
		float p = time <= 0 ? 1 : Math.Min(1, t / time);
		if (kind == "shake")
		{
			Vector3 amount = Amounts(1) * (1 - p);
			Current = p >= 1 ? from : from + new Vector3(amount.x * UnityEngine.Random.Range(-1f, 1f), amount.y * UnityEngine.Random.Range(-1f, 1f), amount.z * UnityEngine.Random.Range(-1f, 1f));
		}
		else
		{
			float e = ease(back ? 1 - p : p);
			Current = from + (to - from) * e;
		}
		if (p < 1) return;
		t = 0;
		string loop = args["loopType"] as string;
		if (loop == "pingPong") { back = !back; return; }
		if (loop == "loop") return;
		Message("onComplete");
		Destroy(this);
	}
}
