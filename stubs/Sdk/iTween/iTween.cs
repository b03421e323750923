// Stand-in for iTween (Pixelplacement): tweens driven by a Hashtable of arguments. Each tween is an iTween
// component on its target that changes the value over time on the engine's clock and calls the named
// onupdate/oncomplete methods with SendMessage, as iTween does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch,
	}

	const float DefaultTime = 1f;
	const EaseType DefaultEase = EaseType.easeOutExpo;

	string type;
	string method;
	string _name;
	EaseType easeType;
	float time;
	float delay;

	Hashtable mArgs;
	bool mStarted;
	bool mIsLocal;
	float mRunningTime;
	float mPercentage;
	float mDelayLeft;
	bool mDisposed;

	// From/to of the tweened quantity: value tweens keep the boxed start/end; transforms use vectors.
	object mValueFrom;
	object mValueTo;
	object mCurrentValue;
	Vector3 mFrom;
	Vector3 mTo;

	#region Public API

	/// <summary>Builds the argument table from name/value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2)
			hashTable.Add(args[i], args[i + 1]);
		return hashTable;
	}

	/// <summary>Sends the value going from "from" to "to" (floats or Vector3s) to the "onupdate" method each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		args["type"] = "value";
		object from = args["from"];
		// Only float and Vector3 start values are accepted here; ints become floats in CleanArgs.
		// iTween's own ValueTo also tweens Vector2, Color and Rect, but this stub logs an error
		// for those and starts no tween.
		if (from is Vector3) args["method"] = "vector3";
		else if (from is float) args["method"] = "float";
		else
		{
			Debug.LogError("iTween Error: ValueTo() interpolates floats, ints and Vector3s here.");
			return;
		}
		if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
		Launch(target, args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "move";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "scale";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "rotate";
		args["method"] = "to";
		Launch(target, args);
	}

	/// <summary>Stops and removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>())
			if (t != null) t.Dispose();
	}

	/// <summary>Stops and removes the tweens on the object that were given that "name".</summary>
	public static void StopByName(GameObject target, string name)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>())
			if (t != null && t._name == name) t.Dispose();
	}

	/// <summary>The point at the given fraction (0..1) along a Catmull-Rom curve through the points.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		// A null or empty path gives Vector3.zero here, and a one-point path gives that point.
		// iTween's own PointOnPath has no such checks and throws on these paths.
		if (path == null || path.Length == 0) return Vector3.zero;
		if (path.Length == 1) return path[0];
		return Interp(PathControlPointGenerator(path), percent);
	}

	#endregion

	#region Path

	static Vector3[] PathControlPointGenerator(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] vector3s = new Vector3[n + 2];
		System.Array.Copy(path, 0, vector3s, 1, n);
		// The ends are extended in the direction of the first and last segments.
		vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
		vector3s[n + 1] = vector3s[n] + (vector3s[n] - vector3s[n - 1]);
		if (vector3s[1].x == vector3s[n].x && vector3s[1].y == vector3s[n].y && vector3s[1].z == vector3s[n].z)
		{
			// A closed path continues round.
			Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
			System.Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
			tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
			tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
			vector3s = tmpLoopSpline;
		}
		return vector3s;
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		if (currPt < 0) currPt = 0;
		float u = t * numSections - currPt;
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
		return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, u), CatmullRom(a.y, b.y, c.y, d.y, u), CatmullRom(a.z, b.z, c.z, d.z, u));
	}

	static float CatmullRom(float a, float b, float c, float d, float u)
	{
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}

	#endregion

	#region Setup

	/// <summary>Numbers given as int or double are made floats and names lower-cased, as iTween does.</summary>
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable cleaned = new Hashtable(args != null ? args.Count : 0);
		if (args == null) return cleaned;
		foreach (DictionaryEntry item in args)
		{
			object v = item.Value;
			if (v is int i) v = (float)i;
			else if (v is double d) v = (float)d;
			string key = item.Key as string;
			cleaned[key != null ? key.ToLowerInvariant() : item.Key] = v;
		}
		return cleaned;
	}

	/// <summary>
	/// This stub never reads keys such as speed, looptype, onstart, ignoretimescale or a MoveTo
	/// path. So a tween always runs once, over "time" seconds of scaled time. iTween itself honours
	/// these keys.
	/// </summary>
	static void Launch(GameObject target, Hashtable args)
	{
		if (target == null) return;
		string type = (string)args["type"];
		string method = (string)args["method"];
		// A new transform tween of the same kind replaces the running one; value tweens run side by side.
		if (type != "value")
		{
			foreach (iTween other in target.GetComponents<iTween>())
				if (other != null && other.type == type && other.method == method && !other.mDisposed) other.Dispose();
		}
		iTween tw = target.AddComponent<iTween>();
		if (tw == null) return;
		tw.mArgs = args;
		tw.type = type;
		tw.method = method;
		tw._name = args.Contains("name") ? (string)args["name"] : "";
		tw.time = args.Contains("time") ? ToFloat(args["time"]) : DefaultTime;
		tw.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		tw.easeType = args.Contains("easetype") ? ToEaseType(args["easetype"]) : DefaultEase;
		tw.mIsLocal = args.Contains("islocal") && (bool)args["islocal"];
		tw.mDelayLeft = tw.delay;
	}

	static float ToFloat(object o)
	{
		if (o is float f) return f;
		return System.Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
	}

	static EaseType ToEaseType(object o)
	{
		if (o is EaseType et) return et;
		if (o is string s) return (EaseType)System.Enum.Parse(typeof(EaseType), s, true);
		return DefaultEase;
	}

	#endregion

	#region Running

	void Update()
	{
		if (mArgs == null || mDisposed) return;
		float dt = Time.deltaTime;

		if (!mStarted)
		{
			if (mDelayLeft > 0f)
			{
				mDelayLeft -= dt;
				if (mDelayLeft > 0f) return;
			}
			mStarted = true;
			GenerateTargets();
			// The first step is taken in the frame the tween starts, as iTween's Update follows its start.
		}

		if (mPercentage < 1f) TweenUpdate(dt);
		else TweenComplete();
	}

	void TweenUpdate(float dt)
	{
		mRunningTime += dt;
		if (mRunningTime > time) mRunningTime = time;
		mPercentage = time > 0f ? mRunningTime / time : 1f;
		Apply(mPercentage);
		CallBack("onupdate");
	}

	void TweenComplete()
	{
		// The end value is applied exactly before oncomplete.
		Apply(1f);
		CallBack("onupdate");
		Dispose();
		CallBack("oncomplete");
	}

	void Dispose()
	{
		if (mDisposed) return;
		mDisposed = true;
		Object.Destroy(this);
	}

	void GenerateTargets()
	{
		Transform t = transform;
		switch (type)
		{
			case "value":
				mValueFrom = mArgs["from"];
				mValueTo = mArgs["to"];
				break;

			case "move":
				mFrom = mIsLocal ? t.localPosition : t.position;
				mTo = mFrom;
				// This stub casts "position" to Vector3, and does the same with "scale" and
				// "rotation" below. iTween itself also accepts a Transform for these keys, but
				// here a Transform fails the cast.
				if (mArgs.Contains("position")) mTo = (Vector3)mArgs["position"];
				ReadAxes();
				break;

			case "scale":
				mFrom = t.localScale;
				mTo = mFrom;
				if (mArgs.Contains("scale")) mTo = (Vector3)mArgs["scale"];
				ReadAxes();
				break;

			case "rotate":
				mFrom = (mIsLocal ? t.localRotation : t.rotation).eulerAngles;
				mTo = mFrom;
				if (mArgs.Contains("rotation")) mTo = (Vector3)mArgs["rotation"];
				ReadAxes();
				break;
		}
	}

	void ReadAxes()
	{
		if (mArgs.Contains("x")) mTo.x = ToFloat(mArgs["x"]);
		if (mArgs.Contains("y")) mTo.y = ToFloat(mArgs["y"]);
		if (mArgs.Contains("z")) mTo.z = ToFloat(mArgs["z"]);
	}

	void Apply(float percentage)
	{
		float e = Ease(easeType, percentage);
		Transform t = transform;
		switch (type)
		{
			case "value":
				if (mValueFrom is float ff && mValueTo is float ft) mCurrentValue = ff + (ft - ff) * e;
				else if (mValueFrom is Vector3 vf && mValueTo is Vector3 vt) mCurrentValue = Lerp(vf, vt, e);
				else mCurrentValue = mValueTo;
				break;

			case "move":
				if (mIsLocal) t.localPosition = Lerp(mFrom, mTo, e);
				else t.position = Lerp(mFrom, mTo, e);
				break;

			case "scale":
				t.localScale = Lerp(mFrom, mTo, e);
				break;

			case "rotate":
			{
				// Angles go the short way round, as iTween's clerp does.
				Quaternion q = Quaternion.Euler(new Vector3(Clerp(mFrom.x, mTo.x, e), Clerp(mFrom.y, mTo.y, e), Clerp(mFrom.z, mTo.z, e)));
				if (mIsLocal) t.localRotation = q;
				else t.rotation = q;
				break;
			}
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e)
	{
		return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
	}

	static float Clerp(float start, float end, float value)
	{
		const float half = 180f;
		if ((end - start) < -half) return start + ((360f - start) + end) * value;
		if ((end - start) > half) return start - ((360f - end) + start) * value;
		return start + (end - start) * value;
	}

	/// <summary>Sends the named callback (onupdate with the current value of a ValueTo, oncomplete with its
	/// "oncompleteparams") to its target object, by default the tweened one.</summary>
	void CallBack(string callbackType)
	{
		string name = mArgs.Contains(callbackType) ? mArgs[callbackType] as string : null;
		if (string.IsNullOrEmpty(name)) return;

		GameObject target = mArgs.Contains(callbackType + "target") ? mArgs[callbackType + "target"] as GameObject : gameObject;
		if (target == null) return;

		object param;
		if (callbackType == "onupdate" && type == "value") param = mCurrentValue;
		else param = mArgs.Contains(callbackType + "params") ? mArgs[callbackType + "params"] : null;

		if (param == null) target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
	}

	#endregion

	#region Easing

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				t *= 2f;
				if (t < 1f) return 0.5f * t * t;
				t--;
				return -0.5f * (t * (t - 2f) - 1f);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInOutCubic:
				t *= 2f;
				if (t < 1f) return 0.5f * t * t * t;
				t -= 2f;
				return 0.5f * (t * t * t + 2f);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: t -= 1f; return -(t * t * t * t - 1f);
			case EaseType.easeInOutQuart:
				t *= 2f;
				if (t < 1f) return 0.5f * t * t * t * t;
				t -= 2f;
				return -0.5f * (t * t * t * t - 2f);
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: t -= 1f; return t * t * t * t * t + 1f;
			case EaseType.easeInOutQuint:
				t *= 2f;
				if (t < 1f) return 0.5f * t * t * t * t * t;
				t -= 2f;
				return 0.5f * (t * t * t * t * t + 2f);
			case EaseType.easeInSine: return 1f - System.MathF.Cos(t * (Mathf.PI * 0.5f));
			case EaseType.easeOutSine: return System.MathF.Sin(t * (Mathf.PI * 0.5f));
			case EaseType.easeInOutSine: return -0.5f * (System.MathF.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - System.MathF.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				t *= 2f;
				if (t < 1f) return 0.5f * System.MathF.Pow(2f, 10f * (t - 1f));
				t--;
				return 0.5f * (2f - System.MathF.Pow(2f, -10f * t));
			case EaseType.easeInCirc: return -(System.MathF.Sqrt(1f - t * t) - 1f);
			case EaseType.easeOutCirc: t -= 1f; return System.MathF.Sqrt(1f - t * t);
			case EaseType.easeInOutCirc:
				t *= 2f;
				if (t < 1f) return -0.5f * (System.MathF.Sqrt(1f - t * t) - 1f);
				t -= 2f;
				return 0.5f * (System.MathF.Sqrt(1f - t * t) + 1f);
			case EaseType.spring:
			{
				float v = Mathf.Clamp01(t);
				v = (System.MathF.Sin(v * Mathf.PI * (0.2f + 2.5f * v * v * v)) * System.MathF.Pow(1f - v, 2.2f) + v) * (1f + (1.2f * (1f - v)));
				return v;
			}
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInOutBounce:
				if (t < 0.5f) return (1f - BounceOut(1f - t * 2f)) * 0.5f;
				return BounceOut(t * 2f - 1f) * 0.5f + 0.5f;
			case EaseType.easeInBack:
			{
				const float s = 1.70158f;
				return t * t * ((s + 1f) * t - s);
			}
			case EaseType.easeOutBack:
			{
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			}
			case EaseType.easeInOutBack:
			{
				float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
			case EaseType.easeInElastic:
			{
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				const float p = 0.3f;
				float s = p / 4f;
				t -= 1f;
				return -(System.MathF.Pow(2f, 10f * t) * System.MathF.Sin((t - s) * (2f * Mathf.PI) / p));
			}
			case EaseType.easeOutElastic:
			{
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				const float p = 0.3f;
				float s = p / 4f;
				return System.MathF.Pow(2f, -10f * t) * System.MathF.Sin((t - s) * (2f * Mathf.PI) / p) + 1f;
			}
			case EaseType.easeInOutElastic:
			{
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				const float p = 0.3f * 1.5f;
				float s = p / 4f;
				t = t * 2f - 1f;
				if (t < 0f) return -0.5f * (System.MathF.Pow(2f, 10f * t) * System.MathF.Sin((t - s) * (2f * Mathf.PI) / p));
				return System.MathF.Pow(2f, -10f * t) * System.MathF.Sin((t - s) * (2f * Mathf.PI) / p) * 0.5f + 1f;
			}
			case EaseType.punch:
			{
				if (t <= 0f || t >= 1f) return 0f;
				const float p = 0.3f;
				const float s = 0f;
				return System.MathF.Pow(2f, -10f * t) * System.MathF.Sin((t - s) * (2f * Mathf.PI) / p);
			}
		}
		return t;
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	#endregion
}
