// Stand-in for the iTween animation plug-in, lets the project's code run here.
// Each tween is an iTween component on the moved object: its Update advances by Time.deltaTime
// in the frame loop, sets position/scale/rotation, and at the end sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" (default: the moved object). pingPong loops run back
// and forth until stopped. Hash keys are read without regard to case, as the scripts spell them
// both ways ("oncompleteTarget", "EaseType").
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutElastic,
		easeOutCubic,
		easeOutQuart,
		easeInCirc
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	private enum Kind { Move, Scale, Rotate }

	private Kind mKind;
	private Dictionary<string, object> mArgs;
	private bool mLocal;
	private bool mAdd;
	private Vector3 mFrom;
	private Vector3 mTo;
	private float mTime;
	private float mDelay;
	private float mElapsed;
	private EaseType mEase;
	private LoopType mLoop;
	private bool mStarted;
	private bool mForward = true;
	private bool mDone;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: odd number of arguments");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// "position" or "x"/"y"/"z"; "islocal" moves localPosition, else position.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }

	// "scale": localScale.
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }

	// Jumps to scale, then goes back to the scale the object had.
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Hashtable args = Hash("scale", scale, "time", time);
		iTween tween = Launch(target, Kind.Scale, args, false);
		tween.mStarted = true;
		tween.mFrom = scale;
		tween.mTo = target.transform.localScale;
		target.transform.localScale = scale;
	}

	// "rotation": Euler angles, reached the short way round.
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }

	// "amount": Euler angles added to the current ones.
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, true); }

	// Ends every tween on the object without calling oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish();
	}

	private static iTween Launch(GameObject target, Kind kind, Hashtable args, bool add)
	{
		// A new tween of the same kind replaces the one running.
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (!running.mDone && running.mKind == kind) running.Finish();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mAdd = add;
		tween.mArgs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) tween.mArgs[e.Key.ToString()] = e.Value;
		tween.mLocal = tween.mArgs.ContainsKey("islocal") && Convert.ToBoolean(tween.mArgs["islocal"]);
		tween.mTime = tween.mArgs.ContainsKey("time") ? Convert.ToSingle(tween.mArgs["time"]) : 1f;
		tween.mDelay = tween.mArgs.ContainsKey("delay") ? Convert.ToSingle(tween.mArgs["delay"]) : 0f;
		tween.mEase = ParseEnum(tween.Arg("easetype"), EaseType.linear);
		tween.mLoop = ParseEnum(tween.Arg("looptype"), LoopType.none);
		return tween;
	}

	private object Arg(string key)
	{
		object value;
		return mArgs.TryGetValue(key, out value) ? value : null;
	}

	private static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		if (value != null && Enum.TryParse(value.ToString(), true, out parsed)) return parsed;
		return fallback;
	}

	void Update()
	{
		if (mDone) return;
		float dt = Time.deltaTime;
		if (mDelay > 0f)
		{
			mDelay -= dt;
			if (mDelay > 0f) return;
			dt = -mDelay;
			mDelay = 0f;
		}
		if (!mStarted)
		{
			Begin();
			mStarted = true;
		}
		mElapsed += dt;
		// (a small margin so that time steps adding up to mTime end it on that frame)
		float p = mTime <= 0f ? 1f : Mathf.Clamp01(mElapsed / mTime);
		if (p < 0.9999f)
		{
			Apply(Ease(mEase, mForward ? p : 1f - p));
			return;
		}
		Apply(mForward ? 1f : 0f);
		if (mLoop == LoopType.none)
		{
			Finish();
		}
		else
		{
			mElapsed = 0f;
			mForward = !mForward;
		}
		CallComplete();
	}

	// Start and end values are read when the tween starts (after its delay).
	private void Begin()
	{
		mFrom = Current();
		mTo = mFrom;
		object value;
		switch (mKind)
		{
			case Kind.Move:
				value = Arg("position");
				if (value is Vector3) mTo = (Vector3)value;
				if (Arg("x") != null) mTo.x = Convert.ToSingle(Arg("x"));
				if (Arg("y") != null) mTo.y = Convert.ToSingle(Arg("y"));
				if (Arg("z") != null) mTo.z = Convert.ToSingle(Arg("z"));
				break;
			case Kind.Scale:
				value = Arg("scale");
				if (value is Vector3) mTo = (Vector3)value;
				break;
			case Kind.Rotate:
				if (mAdd)
				{
					value = Arg("amount");
					if (value is Vector3) mTo = mFrom + (Vector3)value;
				}
				else
				{
					value = Arg("rotation");
					if (value is Vector3)
					{
						Vector3 r = (Vector3)value;
						mTo = new Vector3(mFrom.x + DeltaAngle(mFrom.x, r.x), mFrom.y + DeltaAngle(mFrom.y, r.y),
							mFrom.z + DeltaAngle(mFrom.z, r.z));
					}
				}
				break;
		}
	}

	private static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	private Vector3 Current()
	{
		Transform t = transform;
		switch (mKind)
		{
			case Kind.Move: return mLocal ? t.localPosition : t.position;
			case Kind.Scale: return t.localScale;
			default: return mLocal ? t.localEulerAngles : t.eulerAngles;
		}
	}

	private void Apply(float e)
	{
		Vector3 v = new Vector3(mFrom.x + (mTo.x - mFrom.x) * e, mFrom.y + (mTo.y - mFrom.y) * e,
			mFrom.z + (mTo.z - mFrom.z) * e);
		Transform t = transform;
		switch (mKind)
		{
			case Kind.Move:
				if (mLocal) t.localPosition = v; else t.position = v;
				break;
			case Kind.Scale:
				t.localScale = v;
				break;
			case Kind.Rotate:
				if (mLocal) t.localEulerAngles = v; else t.eulerAngles = v;
				break;
		}
	}

	private void Finish()
	{
		mDone = true;
		Destroy(this);
	}

	private void CallComplete()
	{
		string method = Arg("oncomplete") as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = Arg("oncompletetarget") as GameObject;
		if (target == null) target = gameObject;
		object param = Arg("oncompleteparams");
		if (param == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	// Ease curves: t in 0..1 to progress (back and elastic overshoot).
	private static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
				float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
			case EaseType.easeOutCubic:
				t -= 1f;
				return t * t * t + 1f;
			case EaseType.easeOutQuart:
				t -= 1f;
				return 1f - t * t * t * t;
			case EaseType.easeInCirc:
				return 1f - Mathf.Sqrt(1f - t * t);
			default:
				return t;
		}
	}
}
