// Stand-in for NGUI (Tasharen Entertainment): EventDelegate, a callback stored either as a delegate or as target + method name.
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		internal Type expectedType = typeof(void);

		/// <summary>The value handed to the method: obj, converted between GameObject and component as needed.</summary>
		internal object value
		{
			// NGUI's Parameter can also read a named field or property of obj, or carry a direct
			// value; this stub has neither, so it always hands over obj itself or its converted
			// GameObject or component.
			get
			{
				if ((object)obj == null) return null;
				// A component parameter given a GameObject (or the reverse) is converted the way NGUI does.
				if (expectedType != null && expectedType != typeof(void) && !expectedType.IsInstanceOfType(obj))
				{
					if (obj is UnityEngine.Component comp)
					{
						if (expectedType == typeof(UnityEngine.GameObject)) return comp.gameObject;
					}
					else if (obj is UnityEngine.GameObject go && typeof(UnityEngine.Component).IsAssignableFrom(expectedType))
					{
						return go.GetComponent(expectedType);
					}
				}
				return obj;
			}
		}
	}

	[UnityEngine.SerializeField] UnityEngine.MonoBehaviour mTarget;
	[UnityEngine.SerializeField] string mMethodName;
	[UnityEngine.SerializeField] Parameter[] mParameters;

	public bool oneShot = false;

	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] bool mRawDelegate;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(UnityEngine.MonoBehaviour target, string methodName) { Set(target, methodName); }

	/// <summary>One Parameter per argument of the named method, to be filled by the caller.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null) Cache();
			return mParameters;
		}
	}

	bool isValid
	{
		get
		{
			if (mRawDelegate && mCachedCallback != null) return (object)mTarget == null || mTarget != null;
			return (object)mTarget != null && mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	static MethodInfo FindMethod(Type t, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type cur = t; cur != null; cur = cur.BaseType)
		{
			foreach (MethodInfo mi in cur.GetMethods(flags))
			{
				if (mi.Name == name) return mi;
			}
		}
		return null;
	}

	void Cache()
	{
		if (mRawDelegate || mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		if (mMethod == null) mMethod = FindMethod(mTarget.GetType(), mMethodName);
		if (mMethod == null)
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		if (infos.Length == 0)
		{
			if (mMethod.ReturnType == typeof(void))
				mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod, false);
			if (mParameters == null || mParameters.Length != 0) mParameters = new Parameter[0];
			return;
		}
		if (mParameters == null || mParameters.Length != infos.Length)
		{
			mParameters = new Parameter[infos.Length];
			for (int i = 0; i < infos.Length; i++) mParameters[i] = new Parameter();
		}
		for (int i = 0; i < infos.Length; i++) mParameters[i].expectedType = infos[i].ParameterType;
	}

	void Set(Callback call)
	{
		Clear();
		if (call == null) return;
		if (call.Target is UnityEngine.MonoBehaviour mb && call.GetInvocationList().Length == 1)
		{
			// Kept as the delegate itself (so lambdas and private methods work) but with the
			// target and name NGUI would record, so Remove/Equals can match by them.
			mTarget = mb;
			mMethodName = call.Method.Name;
		}
		mCachedCallback = call;
		mRawDelegate = true;
	}

	void Set(UnityEngine.MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mRawDelegate = false;
		mCachedCallback = null;
		mParameters = null;
		mMethod = null;
	}

	bool Execute()
	{
		if (mRawDelegate && mCachedCallback != null && (object)mTarget != null
			&& mCachedCallback.Target is UnityEngine.MonoBehaviour && !ReferenceEquals(mCachedCallback.Target, mTarget))
		{
			// A copy made by Instantiate points its target at the copied component: run by name on that one.
			mRawDelegate = false;
			mCachedCallback = null;
			mMethod = null;
		}
		if (mRawDelegate && mCachedCallback != null)
		{
			if ((object)mTarget != null && mTarget == null) return false;
			mCachedCallback();
			return true;
		}
		// A copy (Instantiate) keeps the target and method name but not the delegate: it runs by name, as in NGUI.
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		mRawDelegate = false;
		Cache();
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mMethod == null)
		{
			UnityEngine.Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			object v = (mParameters != null && i < mParameters.Length) ? mParameters[i].value : null;
			if (v is UnityEngine.Object uo && uo == null) v = null;
			if (v == null && infos[i].ParameterType.IsValueType) v = Activator.CreateInstance(infos[i].ParameterType);
			args[i] = v;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback cb)
		{
			if (mRawDelegate && mCachedCallback != null && mCachedCallback.Equals(cb)) return true;
			if (cb.Target is UnityEngine.MonoBehaviour mb)
				return (object)mTarget == mb && string.Equals(mMethodName, cb.Method.Name);
			return false;
		}
		if (obj is EventDelegate del)
		{
			if (ReferenceEquals(del, this)) return true;
			if (mRawDelegate || del.mRawDelegate)
				return mCachedCallback != null && del.mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback);
			return (object)mTarget == (object)del.mTarget && string.Equals(mMethodName, del.mMethodName);
		}
		return false;
	}

	public override int GetHashCode() { return 0; }

	/// <summary>Runs every delegate in the list; one-shot ones are removed after they run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list)
			if (del != null && del.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(callback)) return existing;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		// This stub adds the given instance itself. NGUI instead adds a new EventDelegate copied
		// from a named-method delegate, and routes a raw delegate through the callback overload.
		if (list == null || ev == null) return;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
