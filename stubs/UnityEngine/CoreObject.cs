// Stand-in for Unity (UnityEngine): Object — the base of every engine object: name, instance id, null-ness of
// destroyed objects, Instantiate (deep copy of a GameObject tree), Destroy, DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61,
	}

	public class Object
	{
		private static int s_nextId;

		private int m_instanceId;
		private string m_name = "";
		internal bool m_destroyed;
		/// <summary>Blank placeholder made by the stand-in for content no file can hold.</summary>
		internal bool m_placeholder;

		public Object()
		{
			m_instanceId = ++s_nextId;
		}

		/// <summary>Gives a memberwise copy its own identity.</summary>
		internal static void Reassign(Object copy)
		{
			copy.m_instanceId = ++s_nextId;
			copy.m_destroyed = false;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = IsAlive(a), bAlive = IsAlive(b);
			if (!aAlive && !bAlive) {
				return true;
			}
			if (!aAlive || !bAlive) {
				// A destroyed object equals null, but not another destroyed object's live peer.
				return false;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null) {
				return !IsAlive(this);
			}
			Object o = other as Object;
			if (ReferenceEquals(o, null)) {
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, position, rotation);
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) {
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Host.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsAlive(obj)) {
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (!IsAlive(target)) {
				return;
			}
			GameObject go = target as GameObject;
			if (go == null && target is Component) {
				go = ((Component)target).gameObject;
			}
			if (go != null) {
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object found = FindFirst(type);
			if (found != null) {
				return found;
			}
			// When no active object carries the type, this stub returns a placeholder that
			// Placeholders makes and keeps. It gives null only for types Placeholders can't make,
			// such as abstract ones. Unity returns null here.
			return Placeholders.ForFindObjectOfType(type);
		}

		internal static Object FindFirst(Type type)
		{
			foreach (GameObject go in Host.AllGameObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type == typeof(GameObject)) {
					return go;
				}
				foreach (Component c in go.m_components) {
					if (type.IsInstanceOfType(c) && IsAlive(c)) {
						return c;
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) {
				result[i] = (T)all[i];
			}
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Host.AllGameObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					list.Add(go);
					continue;
				}
				foreach (Component c in go.m_components) {
					if (type.IsInstanceOfType(c) && IsAlive(c)) {
						list.Add(c);
					}
				}
			}
			return list.ToArray();
		}
	}

	// ---- attributes ----

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}
}
