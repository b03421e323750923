// Stand-in for Unity (UnityEngine): GameObject, Component, Behaviour and SendMessageOptions — the object tree,
// active state, layers, tags, components and messages sent by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		private bool m_activeSelf = true;
		private string m_tag = "Untagged";
		internal bool m_dontDestroyOnLoad;
		/// <summary>A prefab asset (from Resources): not part of the scene, gets no messages.</summary>
		internal bool m_isAsset;
		/// <summary>A placeholder whose components the host declared: lookups of others miss.</summary>
		internal bool m_componentsKnown;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null) {
				foreach (Type t in components) {
					AddComponent(t);
				}
			}
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Host.Register(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		/// <summary>
		/// Any int is stored here; Unity takes only layers 0 to 31 and reports an error for others.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_tag; }
			// Any string is stored, and null gives Untagged; Unity throws when a tag that is not
			// defined in its tag list is assigned.
			set { m_tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			// This is a plain string comparison, so a tag that is not defined simply gives false,
			// where Unity also logs an error.
			return m_tag == tag;
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get {
				if (m_destroyed || m_isAsset || !m_activeSelf) {
					return false;
				}
				Transform p = m_transform.m_parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Active along the parent chain, ignoring whether the tree is a prefab asset.</summary>
		internal bool ActiveInTree
		{
			get {
				if (m_destroyed || !m_activeSelf) {
					return false;
				}
				Transform p = m_transform.m_parent;
				return p == null || p.gameObject.ActiveInTree;
			}
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value) {
				return;
			}
			m_activeSelf = value;
			RefreshActiveState();
		}

		internal void SetActiveQuiet(bool value)
		{
			m_activeSelf = value;
		}

		/// <summary>Runs Awake/OnEnable/OnDisable for every behaviour of the subtree whose state changed.</summary>
		internal void RefreshActiveState()
		{
			foreach (Component c in m_components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					mb.RefreshState();
				}
			}
			foreach (Transform child in m_transform.m_children.ToArray()) {
				child.gameObject.RefreshActiveState();
			}
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) {
				return null;
			}
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
				Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
				return null;
			}
			if (componentType == typeof(Transform)) {
				return m_transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
					if (t != null && GetComponentNoAdd(t) == null && !t.IsAbstract) {
						AddComponent(t);
					}
				}
			}
			Component c;
			try {
				c = (Component)Activator.CreateInstance(componentType, true);
			} catch (TargetInvocationException e) {
				Host.ReportException(e.InnerException ?? e);
				return null;
			}
			AttachComponent(c);
			if (m_placeholder) {
				Placeholders.FillFields(c);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				mb.RefreshState();
			}
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Host.RegisterBehaviour(mb);
			}
		}

		internal Component GetComponentNoAdd(Type type)
		{
			foreach (Component c in m_components) {
				if (type.IsInstanceOfType(c) && IsAlive(c)) {
					return c;
				}
			}
			return null;
		}

		internal bool CanAddPlaceholderComponent(Type type)
		{
			return m_placeholder && !m_componentsKnown && !m_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component c = GetComponentNoAdd(type);
			// Unlike Unity, which returns null on a miss, a placeholder object that has not
			// declared its components gets the missing component added and returned.
			if (c == null && CanAddPlaceholderComponent(type)) {
				c = AddComponent(type);
			}
			return c;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components) {
				if (IsAlive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) {
					return c;
				}
			}
			Type named = Host.FindType(type);
			// Also unlike Unity, a name that matches no attached component is resolved with
			// Host.FindType, and on a placeholder that component is added.
			return named != null && CanAddPlaceholderComponent(named) ? AddComponent(named) : null;
		}

		public T[] GetComponents<T>()
		{
			return ComponentQuery.Cast<T>(GetComponents(typeof(T)));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components) {
				if (type.IsInstanceOfType(c) && IsAlive(c)) {
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component c = ComponentQuery.InChildren(this, type, includeInactive);
			// A miss adds the component to this object when it is a placeholder, where Unity
			// returns null.
			if (c == null && CanAddPlaceholderComponent(type)) {
				c = AddComponent(type);
			}
			return c;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent) {
				if (!t.gameObject.ActiveInTree && t.gameObject != this) {
					continue;
				}
				Component c = t.gameObject.GetComponentNoAdd(type);
				if (c != null) {
					return c;
				}
			}
			// Again, when neither this object nor any ancestor has the component, a placeholder
			// gets it added, where Unity returns null.
			if (CanAddPlaceholderComponent(type)) {
				return AddComponent(type);
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return ComponentQuery.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			ComponentQuery.AllInChildren(this, type, includeInactive, list);
			return list.ToArray();
		}

		// ---- find ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) {
				return null;
			}
			GameObject found = FindInScene(name);
			// Where Unity returns null on a miss, this stub passes the name to
			// Placeholders.ForGameObjectFind, unless the path's first part names a scene root.
			if (found != null || Host.IsSceneRoot(name.TrimStart('/').Split('/')[0])) {
				return found;
			}
			return Placeholders.ForGameObjectFind(name);
		}

		internal static GameObject FindInScene(string path)
		{
			bool fromRoot = path.StartsWith("/");
			string p = path.TrimStart('/');
			int slash = p.IndexOf('/');
			if (slash < 0) {
				foreach (GameObject go in Host.AllGameObjects()) {
					if (go.name == p && go.activeInHierarchy && (!fromRoot || go.m_transform.m_parent == null)) {
						return go;
					}
				}
				return null;
			}
			string first = p.Substring(0, slash);
			string rest = p.Substring(slash + 1);
			foreach (GameObject go in Host.AllGameObjects()) {
				if (go.name != first || !go.activeInHierarchy) {
					continue;
				}
				if (fromRoot && go.m_transform.m_parent != null) {
					continue;
				}
				Transform t = go.m_transform.FindNoPlaceholder(rest);
				if (t != null && t.gameObject.activeInHierarchy) {
					return t.gameObject;
				}
			}
			return null;
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) {
				return false;
			}
			bool received = Messages.SendToObject(go, methodName, parameter);
			foreach (Transform child in go.m_transform.m_children.ToArray()) {
				received |= Broadcast(child.gameObject, methodName, parameter);
			}
			return received;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject != null ? m_gameObject.m_transform : null; }
		}

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set {
				if (m_gameObject != null) {
					m_gameObject.name = value;
				} else {
					base.name = value;
				}
			}
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return m_gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, options);
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set {
				if (m_enabled == value) {
					return;
				}
				m_enabled = value;
				OnEnabledChanged();
			}
		}

		internal void SetEnabledQuiet(bool value)
		{
			m_enabled = value;
		}

		internal virtual void OnEnabledChanged()
		{
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy && IsAlive(this); }
		}
	}

	internal static class ComponentQuery
	{
		internal static T[] Cast<T>(Component[] comps)
		{
			T[] result = new T[comps.Length];
			for (int i = 0; i < comps.Length; i++) {
				result[i] = (T)(object)comps[i];
			}
			return result;
		}

		internal static Component InChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.ActiveInTree) {
				return null;
			}
			Component c = go.GetComponentNoAdd(type);
			if (c != null) {
				return c;
			}
			foreach (Transform child in go.m_transform.m_children) {
				c = InChildren(child.gameObject, type, includeInactive);
				if (c != null) {
					return c;
				}
			}
			return null;
		}

		internal static void AllInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.ActiveInTree) {
				return;
			}
			list.AddRange(go.GetComponents(type));
			foreach (Transform child in go.m_transform.m_children) {
				AllInChildren(child.gameObject, type, includeInactive, list);
			}
		}
	}
}
