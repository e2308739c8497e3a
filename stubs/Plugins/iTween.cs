// Stand-in for the iTween plug-in (not its code): each tween is an iTween component on the tweened object
// that interpolates over "time" seconds after "delay" (scaled time) and removes itself when done. Keys are
// case-insensitive, numbers may be int/float/double, the Hashtable is copied at call time and each tween reads
// only its own keys. "onupdate"/"oncomplete" are sent with SendMessage to "*target" (default: the object).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		/// <summary>
		/// Only eight ease types exist in this stub, unlike iTween, which also has the cubic-in,
		/// bounce, elastic, spring and other curves.
		/// </summary>
		linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutCubic, easeInOutSine, easeOutBack, easeOutExpo
	}

	enum Kind { Move, Rotate, Scale, Fade, Look, Value, Punch }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	bool started, finished, local;
	Vector3 from, to;
	float fromValue, toValue;
	Action<float> fade;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }
	public static void LookTo(GameObject target, Hashtable args) { Launch(target, Kind.Look, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, Hash("amount", amount, "time", time)); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

	// Jumps to "scale" at once and tweens back to the current scale.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.Scale, args);
		Vector3 scale = target.transform.localScale;
		target.transform.localScale = (Vector3)tween.args["scale"];
		tween.args["scale"] = scale;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	public static int Count(GameObject target)
	{
		return Array.FindAll(target.GetComponents<iTween>(), tween => !tween.finished).Length;
	}

	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		return PointOnPath(Array.ConvertAll(path, node => node.position), percent);
	}

	// Catmull-Rom spline through the points, the ends extended by mirroring their neighbours.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 1)
		{
			return path[0];
		}
		Vector3[] points = new Vector3[path.Length + 2];
		Array.Copy(path, 0, points, 1, path.Length);
		points[0] = path[0] + (path[0] - path[1]);
		points[points.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
		int sections = path.Length - 1;
		float position = Math.Clamp(percent, 0f, 1f) * sections;
		int i = Math.Min((int)position, sections - 1);
		float u = position - i;
		Vector3 a = points[i], b = points[i + 1], c = points[i + 2], d = points[i + 3];
		return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u)) * 0.5f;
	}

	/// <summary>
	/// This stub draws nothing, unlike iTween, which draws the curved path with Gizmos when called
	/// from OnDrawGizmos.
	/// </summary>
	public static void DrawPath(Vector3[] path, Color color)
	{
	}

	static iTween Launch(GameObject target, Kind kind, Hashtable source)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry entry in source)
		{
			args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
		tween.local = args["islocal"] is bool islocal && islocal;
		object ease = args["easetype"];
		tween.ease = ease is EaseType type ? type : ease is string text && Enum.TryParse(text, true, out EaseType named) ? named : EaseType.easeOutExpo;
		return tween;
	}

	float Number(string key, float otherwise)
	{
		return args[key] != null ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		if (finished)
		{
			return;
		}
		float step = Time.deltaTime;
		if (!started)
		{
			delay -= step;
			if (delay > 0f)
			{
				return;
			}
			step = -delay;
			Begin();
		}
		elapsed += step;
		float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		float value = Apply(t);
		Callback("onupdate", kind == Kind.Value ? value : args["onupdateparams"]);
		if (t >= 1f && !finished)
		{
			Finish();
			Callback("oncomplete", args["oncompleteparams"]);
		}
	}

	// Captures the start values; a running tween of the same kind on this object gives way.
	void Begin()
	{
		started = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.started && !other.finished && other.kind == kind)
			{
				other.Finish();
			}
		}
		switch (kind)
		{
			case Kind.Move:
				from = local ? transform.localPosition : transform.position;
				to = (Vector3)args["position"];
				break;
			case Kind.Rotate:
				from = local ? transform.localEulerAngles : transform.rotation.eulerAngles;
				to = (Vector3)args["rotation"];
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.Punch:
				from = transform.localScale;
				to = (Vector3)args["amount"];
				break;
			case Kind.Look:
				object look = args["looktarget"];
				from = transform.rotation.eulerAngles;
				to = Quaternion.LookRotation((look is Transform target ? target.position : (Vector3)look) - transform.position).eulerAngles;
				break;
			case Kind.Value:
				fromValue = Number("from", 0f);
				toValue = Number("to", 0f);
				break;
			case Kind.Fade:
				toValue = Number("alpha", 0f);
				foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
				{
					AddFade(() => renderer.material.color, color => renderer.material.color = color);
				}
				// tk2dSprite colours are faded here as well, which iTween itself, knowing nothing
				// of that plug-in, does not do.
				foreach (tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>())
				{
					AddFade(() => sprite.color, color => sprite.color = color);
				}
				foreach (TextMesh text in GetComponentsInChildren<TextMesh>())
				{
					AddFade(() => text.color, color => text.color = color);
				}
				break;
		}
	}

	void Finish()
	{
		finished = true;
		Destroy(this);
	}

	void AddFade(Func<Color> get, Action<Color> set)
	{
		float start = get().a;
		fade += e => { Color color = get(); color.a = start + (toValue - start) * e; set(color); };
	}

	float Apply(float t)
	{
		float e = Ease(ease, t);
		switch (kind)
		{
			case Kind.Move:
				Vector3 position = from + (to - from) * e;
				if (local) transform.localPosition = position; else transform.position = position;
				break;
			case Kind.Rotate:
			case Kind.Look:
				Vector3 euler = new Vector3(from.x + Turn(from.x, to.x) * e, from.y + Turn(from.y, to.y) * e, from.z + Turn(from.z, to.z) * e);
				if (local && kind == Kind.Rotate) transform.localEulerAngles = euler; else transform.rotation = Quaternion.Euler(euler);
				break;
			case Kind.Scale:
				transform.localScale = from + (to - from) * e;
				break;
			case Kind.Punch:
				// A decaying wobble that ends back at the start scale; the ease type is not used.
				transform.localScale = from + to * (t >= 1f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin(t * 2f * MathF.PI / 0.3f));
				break;
			case Kind.Fade:
				fade?.Invoke(e);
				break;
			case Kind.Value:
				return fromValue + (toValue - fromValue) * e;
		}
		return e;
	}

	// The shortest signed turn from one angle to another, in degrees.
	static float Turn(float from, float to)
	{
		return ((to - from) % 360f + 540f) % 360f - 180f;
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(MathF.PI * t)) / 2f;
			case EaseType.easeOutBack: return (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f;
			default: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
		}
	}

	void Callback(string key, object value)
	{
		GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
		if (args[key] is string method && receiver != null)
		{
			receiver.SendMessage(method, value);
		}
	}
}
