// Stand-in for the Orthello 2D plug-in: sprites are components whose position is the transform's
// x/y; clicks and hover come from the engine stand-in; tweens change a named member over time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class OTObject : MonoBehaviour
{
	public delegate void ObjectDelegate(OTObject owner);
	public ObjectDelegate onInput;
	public ObjectDelegate onMouseExitOT;
	public bool registerInput = true;
	public int depth;
	public Vector2 size = new Vector2(1, 1);
	public Vector2 position
	{
		get { return new Vector2(transform.position.x, transform.position.y); }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}
	public float rotation
	{
		get { return transform.eulerAngles.z; }
		set { Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; }
	}
	/// <summary>A sprite is its GameObject: destroying the sprite removes the object.</summary>
	void OnDestroy() { Destroy(gameObject); }
	protected override void OnPlayerClick() { if (registerInput && onInput != null) onInput(this); }
	protected override void OnPlayerExit() { if (onMouseExitOT != null) onMouseExitOT(this); }
}

public class OTSprite : OTObject
{
	/// <summary>
	/// In Orthello, alpha sets how transparent the sprite is drawn; here it is only a stored number
	/// that nothing draws.
	/// </summary>
	public float alpha = 1f;
	public int frameIndex;
	public string frameName;
	public bool flipHorizontal;
}

public class OTAnimatingSprite : OTSprite
{
	/// <summary>The animation last started, and whether it runs backward (its frames are art, and missing).</summary>
	public string animation;
	public bool backward;
	public void Play(string animationFrameset) { animation = animationFrameset; backward = false; }
	public void PlayOnceBackward(string animationFrameset) { animation = animationFrameset; backward = true; }
}

public class OTTextSprite : OTSprite
{
	public string text = "";
}

public class OTView : MonoBehaviour
{
	/// <summary>
	/// Moving the view moves only this object's transform, whereas Orthello's view moves the camera
	/// it drives.
	/// </summary>
	public Vector2 position
	{
		get { return new Vector2(transform.position.x, transform.position.y); }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}
}

public static class OT
{
	static readonly Dictionary<string, GameObject> prototypes = new Dictionary<string, GameObject>();
	static int created;

	/// <summary>Registers a prototype asset under its name (for the start, as Orthello's prototype list).</summary>
	public static void RegisterPrototype(GameObject asset) { prototypes[asset.name] = asset; }

	public static bool Over(OTObject o) { return o != null && Engine.Hovered == o.gameObject; }

	public static OTSprite CreateSpriteAt(string prototype, Vector2 position)
	{
		GameObject proto, go;
		Vector3 at = new Vector3(position.x, position.y, 0);
		if (prototypes.TryGetValue(prototype, out proto) && proto != null)
			go = (GameObject)UnityEngine.Object.Instantiate(proto, at, Quaternion.identity);
		else
		{
			go = new GameObject(prototype);
			go.transform.position = at;
			go.AddComponent<OTSprite>();
		}
		go.name = prototype + "-" + (++created);
		return go.GetComponent<OTSprite>();
	}
}

public abstract class OTEase
{
	public abstract float Ease(float t);
}

public static class OTEasing
{
	class Fn : OTEase
	{
		readonly Func<float, float> f;
		public Fn(Func<float, float> f) { this.f = f; }
		public override float Ease(float t) { return f(t); }
	}
	public static OTEase Linear { get { return new Fn(t => t); } }
	public static OTEase SineIn { get { return new Fn(t => 1 - (float)Math.Cos(t * Math.PI / 2)); } }
	public static OTEase SineOut { get { return new Fn(t => (float)Math.Sin(t * Math.PI / 2)); } }
}

public class OTTween
{
	public delegate void TweenDelegate(OTTween tween);

	class Var { public MemberInfo member; public object from, to; public OTEase ease; }
	static readonly List<OTTween> running = new List<OTTween>();
	static bool hooked;

	readonly object owner;
	readonly float duration;
	readonly List<string> names = new List<string>();
	readonly List<Var> vars = new List<Var>();
	readonly List<TweenDelegate> finish = new List<TweenDelegate>();
	float wait, t;
	bool started, pingPong, loop, back;

	public OTTween(object owner, float duration, OTEase easing)
	{
		this.owner = owner;
		this.duration = duration;
		if (!hooked) { hooked = true; Engine.FrameHooks += StepAll; }
		running.Add(this);
	}

	public OTTween Tween(string var, object toValue, OTEase easing)
	{
		Type type = owner.GetType();
		MemberInfo m = (MemberInfo)type.GetProperty(var) ?? type.GetField(var);
		if (m != null) vars.Add(new Var { member = m, to = toValue, ease = easing });
		return this;
	}
	public OTTween Wait(float wait) { this.wait = wait; return this; }
	public OTTween OnFinish(TweenDelegate onFinish) { finish.Add(onFinish); return this; }
	public OTTween PingPong() { pingPong = true; return this; }
	public OTTween Loop() { loop = true; return this; }

	static void StepAll()
	{
		foreach (OTTween tw in running.ToArray()) if (!tw.Step(Time.deltaTime)) running.Remove(tw);
	}

	object Get(Var v) { return v.member is PropertyInfo ? ((PropertyInfo)v.member).GetValue(owner) : ((FieldInfo)v.member).GetValue(owner); }
	void Set(Var v, object value)
	{
		if (v.member is PropertyInfo) ((PropertyInfo)v.member).SetValue(owner, value); else ((FieldInfo)v.member).SetValue(owner, value);
	}

	bool Step(float dt)
	{
		UnityEngine.Object o = owner as UnityEngine.Object;
		if (!ReferenceEquals(o, null) && o == null) return false;
		if (wait > 0) { wait -= dt; return true; }
		if (!started)
		{
			started = true;
			foreach (Var v in vars) v.from = Get(v);
		}
		t += dt;
		float p = duration <= 0 ? 1 : Math.Min(1, t / duration);
		foreach (Var v in vars)
		{
			float e = v.ease.Ease(back ? 1 - p : p);
			object a = v.from, b = v.to;
			if (a is Vector2)
			{
				Vector2 va = (Vector2)a, vb = (Vector2)b;
				Set(v, new Vector2(va.x + (vb.x - va.x) * e, va.y + (vb.y - va.y) * e));
			}
			else
			{
				float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
				Set(v, Convert.ChangeType(fa + (fb - fa) * e, a.GetType()));
			}
		}
		if (p < 1) return true;
		t = 0;
		if (pingPong && !back) { back = true; return true; }
		if (loop) { back = false; return true; }
		foreach (TweenDelegate d in finish) d(this);
		return false;
	}
}
