// Stand-in for NGUI (Tasharen Entertainment): UICamera, the event router. Without a screen there is no
// raycast; the host hands a tap on a known object to SimulateClick, which routes it as UICamera would.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of one touch, as NGUI hands it to the handlers.</summary>
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
		public float pressTime;
	}

	public static List<UICamera> list = new List<UICamera>();

	public static UICamera current = null;
	public static int currentTouchID = -100;
	public static MouseOrTouch currentTouch = null;
	public static GameObject fallThrough;

	static GameObject mSelected;

	public LayerMask eventReceiverMask;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	/// <summary>The selected object gets OnSelect(false) when it loses the selection and OnSelect(true) when it gets it.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = null;
			if (old != null) Notify(old, "OnSelect", false);
			mSelected = value;
			if (mSelected != null) Notify(mSelected, "OnSelect", true);
		}
	}

	void Awake()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	/// <summary>Sends the message to the object, as UICamera.Notify does (inactive objects get nothing).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Whether one of the object's components declares a method of that name (any access).</summary>
	static bool HasHandler(GameObject go, string funcName)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(flags))
					if (mi.Name == funcName) return true;
			}
		}
		return false;
	}

	/// <summary>Whether a tap would reach the object: it must be active, and a collider on it must be enabled
	/// (objects without any collider are let through, as the scene files that would give them one are absent).</summary>
	static bool IsHittable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider[] cols = go.GetComponents<Collider>();
		if (cols.Length == 0) return true;
		foreach (Collider c in cols)
			if (c != null && c.enabled) return true;
		return false;
	}

	/// <summary>
	/// Stand-in only: what UICamera does for a tap (press, release, click) on the object.
	/// An inactive object or one whose colliders are disabled (as a disabled UIButton leaves it) is not hit, and
	/// an object none of whose components handles OnClick does not take the tap: either way the events go to
	/// UICamera.fallThrough. While they are delivered, UICamera.current, currentTouch and
	/// selectedObject are set as UICamera sets them. Returns the object that received the events (null if none).
	/// </summary>
	public static GameObject SimulateClick(GameObject go)
	{
		GameObject target = go;
		if (!IsHittable(target) || !HasHandler(target, "OnClick")) target = fallThrough;
		if (target != null && !target.activeInHierarchy) target = null;

		UICamera prevCurrent = current;
		MouseOrTouch prevTouch = currentTouch;
		int prevID = currentTouchID;

		current = null;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].enabled && list[i].gameObject.activeInHierarchy)
			{
				current = list[i];
				break;
			}
		}
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = target;
		touch.pressed = target;
		touch.pressTime = Time.realtimeSinceStartup;
		currentTouch = touch;
		currentTouchID = 0;

		try
		{
			if (target == null) return null;

			Notify(target, "OnPress", true);
			selectedObject = target;

			// Release over the same object: OnPress(false), then OnClick.
			Notify(target, "OnPress", false);
			if (target.activeInHierarchy) Notify(target, "OnClick", null);
			touch.pressed = null;
			return target;
		}
		finally
		{
			current = prevCurrent;
			currentTouch = prevTouch;
			currentTouchID = prevID;
		}
	}
}
