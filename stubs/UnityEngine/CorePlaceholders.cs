// Stand-in for Unity (UnityEngine): the engine's serialization at work — blank placeholders standing in for scene
// and prefab content that no file can hold, and the copy of an object tree that Object.Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		private static readonly Dictionary<string, GameObject> s_found = new Dictionary<string, GameObject>();
		private static readonly Dictionary<Type, Object> s_byType = new Dictionary<Type, Object>();
		private static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		internal static void Clear()
		{
			s_found.Clear();
			s_byType.Clear();
			s_prefabs.Clear();
		}

		internal static void ClearScene()
		{
			// Scene placeholders were destroyed with the scene; lookups make new ones.
			foreach (string k in new List<string>(s_found.Keys)) {
				if (!Object.IsAlive(s_found[k])) {
					s_found.Remove(k);
				}
			}
			foreach (Type k in new List<Type>(s_byType.Keys)) {
				if (!Object.IsAlive(s_byType[k])) {
					s_byType.Remove(k);
				}
			}
		}

		private static GameObject NewObject(string name, Transform parent, bool asset)
		{
			GameObject go = new GameObject(name, asset);
			go.m_placeholder = true;
			if (parent != null) {
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		/// <summary>GameObject.Find missed: a kept placeholder at that path.</summary>
		internal static GameObject ForGameObjectFind(string path)
		{
			GameObject go;
			if (s_found.TryGetValue(path, out go) && Object.IsAlive(go)) {
				return go;
			}
			string p = path.TrimStart('/');
			int slash = p.LastIndexOf('/');
			Transform parent = null;
			string name = p;
			if (slash >= 0) {
				GameObject parentObject = GameObject.Find((path.StartsWith("/") ? "/" : "") + p.Substring(0, slash));
				parent = parentObject != null ? parentObject.transform : null;
				name = p.Substring(slash + 1);
			}
			go = NewObject(name, parent, false);
			s_found[path] = go;
			return go;
		}

		/// <summary>Transform.Find missed on a placeholder tree: placeholders along the path.</summary>
		internal static Transform ForTransformFind(Transform from, string path)
		{
			Transform current = from;
			foreach (string part in path.Split('/')) {
				if (part.Length == 0) {
					continue;
				}
				Transform next = current.FindNoPlaceholder(part);
				if (next == null) {
					next = NewObject(part, current, current.gameObject.m_isAsset).transform;
				}
				current = next;
			}
			return current;
		}

		/// <summary>
		/// A chain of numbered children, each under the one before ("_0/_1/_2..."), is walked by
		/// looking up the next number until a miss. A placeholder chain has ten links (0 to 9):
		/// the lookup of number 10 or more under the link before it misses, so such walks end.
		/// </summary>
		internal static bool EndsNumberedChain(Transform from, string name)
		{
			int digits = name.Length;
			while (digits > 0 && char.IsDigit(name[digits - 1])) {
				digits--;
			}
			int n;
			if (digits == name.Length || name.Length - digits > 6 || !int.TryParse(name.Substring(digits), out n) || n < 10) {
				return false;
			}
			return from.gameObject.name == name.Substring(0, digits) + (n - 1);
		}

		/// <summary>FindObjectOfType missed: a kept placeholder object carrying that type.</summary>
		internal static Object ForFindObjectOfType(Type type)
		{
			Object o;
			if (s_byType.TryGetValue(type, out o) && Object.IsAlive(o)) {
				return o;
			}
			if (type == typeof(GameObject)) {
				o = NewObject("GameObject", null, false);
			} else if (typeof(Component).IsAssignableFrom(type)) {
				if (type.IsAbstract || type.IsInterface || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) {
					return null;
				}
				GameObject go = NewObject(type.Name, null, false);
				o = go.AddComponent(type);
			} else {
				o = Blank(type, type.Name);
			}
			if (o != null) {
				s_byType[type] = o;
			}
			return o;
		}

		/// <summary>Resources.Load of something no file holds: a blank prefab (not in the scene) or a blank asset.</summary>
		internal static Object ForResource(string path, Type type)
		{
			string name = path;
			int slash = name.LastIndexOf('/');
			if (slash >= 0) {
				name = name.Substring(slash + 1);
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				GameObject go;
				if (!s_prefabs.TryGetValue(path, out go) || !Object.IsAlive(go)) {
					go = NewObject(name, null, true);
					s_prefabs[path] = go;
					// The components the host says this prefab carries.
					Type[] components;
					if (Host.PrefabComponents.TryGetValue(path, out components)) {
						foreach (Type component in components) {
							go.AddComponent(component);
						}
					}
					string clipName;
					if (Host.PrefabClips.TryGetValue(path, out clipName)) {
						AnimationClip clip = new AnimationClip();
						clip.name = clipName;
						clip.length = 1f;
						go.GetComponent<Animation>().clip = clip;
					}
					Action<GameObject> content;
					if (Host.PrefabContent.TryGetValue(path, out content)) {
						content(go);
					}
				}
				if (typeof(Component).IsAssignableFrom(type)) {
					return go.GetComponent(type);
				}
				return go;
			}
			return Blank(type, name);
		}

		/// <summary>A blank non-scene object (texture, sprite, clip, material...), or null if the type can't be made.</summary>
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || type.IsInterface) {
				return null;
			}
			Object o;
			try {
				o = (Object)Activator.CreateInstance(type, true);
			} catch (Exception) {
				return null;
			}
			o.name = name;
			o.m_placeholder = true;
			return o;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) {
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(object);
		}

		/// <summary>The components whose fields are being filled, innermost last.</summary>
		private static readonly List<Component> s_filling = new List<Component>();

		/// <summary>
		/// Fills the null serialized fields of a component added to a placeholder object: each
		/// reference field gets its own placeholder, a child named after the field, as each field of
		/// a real scene holds its own object (a component of the object's own is its own part).
		/// </summary>
		internal static void FillFields(Component c)
		{
			s_filling.Add(c);
			for (Type t = c.GetType(); t != null && !IsEngineBase(t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// A field hidden from the inspector can't have been set in the editor: it stays unset.
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) {
						continue;
					}
					Type ft = f.FieldType;
					object value;
					try {
						value = f.GetValue(c);
					} catch (Exception) {
						continue;
					}
					if (typeof(Object).IsAssignableFrom(ft)) {
						if (Object.IsAlive((Object)value)) {
							continue;
						}
						Object filled = ForField(ft, c, f.Name);
						if (filled != null) {
							f.SetValue(c, filled);
						}
					} else if (value == null) {
						object empty = EmptyValue(ft);
						int length;
						if (empty is IList && Host.FieldListLengths.TryGetValue(c.GetType().Name + "." + f.Name, out length)) {
							Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
							if (ft.IsArray) {
								empty = Array.CreateInstance(element, length);
							}
							for (int i = 0; i < length; i++) {
								Object item = ForField(element, c, f.Name + i);
								if (ft.IsArray) {
									((Array)empty).SetValue(item, i);
								} else {
									((IList)empty).Add(item);
								}
							}
						}
						if (empty != null) {
							f.SetValue(c, empty);
						}
					}
				}
			}
			s_filling.Remove(c);
		}

		private static object EmptyValue(Type ft)
		{
			if (ft == typeof(string)) {
				return "";
			}
			if (ft.IsArray) {
				return Array.CreateInstance(ft.GetElementType(), 0);
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
				return Activator.CreateInstance(ft);
			}
			if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft)
				&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				try {
					return Activator.CreateInstance(ft, true);
				} catch (Exception) {
					return null;
				}
			}
			return null;
		}

		private static Object ForField(Type ft, Component owner, string fieldName)
		{
			if (ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) {
				return null;
			}
			// A field of the type of a component of its own object refers to that one, as the
			// inspector wires the parts of one object; so does one of the type of a component being
			// filled (no endless chain).
			if (typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform)) {
				Component sibling = owner.gameObject.GetComponentNoAdd(ft);
				if (sibling != null) {
					return sibling;
				}
			}
			for (int i = s_filling.Count - 1; i >= 0; i--) {
				if (ft.IsInstanceOfType(s_filling[i])) {
					return s_filling[i];
				}
			}
			bool asset = owner.gameObject.m_isAsset;
			if (ft == typeof(GameObject)) {
				string prefabName;
				GameObject go = NewObject(Host.PrefabFieldNames.TryGetValue(owner.GetType().Name + "." + fieldName, out prefabName) ? prefabName : fieldName, owner.transform, asset);
				Type[] components;
				if (Host.PrefabFieldComponents.TryGetValue(owner.GetType().Name + "." + fieldName, out components)) {
					foreach (Type component in components) {
						go.AddComponent(component);
					}
					go.m_componentsKnown = true;
				}
				Action<GameObject> content;
				if (Host.PrefabFieldContent.TryGetValue(owner.GetType().Name + "." + fieldName, out content)) {
					content(go);
				}
				return go;
			}
			if (ft == typeof(Transform)) {
				return NewObject(fieldName, owner.transform, asset).transform;
			}
			if (typeof(Component).IsAssignableFrom(ft)) {
				if (ft.IsAbstract || ft.IsInterface) {
					return null;
				}
				return NewObject(fieldName, owner.transform, asset).AddComponent(ft);
			}
			return Blank(ft, fieldName);
		}
	}

	/// <summary>The copy Object.Instantiate makes.</summary>
	internal static class Cloner
	{
		private static readonly MethodInfo s_memberwiseClone =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component) {
				srcRoot = ((Component)original).gameObject;
			}
			if (srcRoot == null) {
				// An object outside any GameObject tree gets a shallow memberwise copy in this
				// stub, so its arrays, lists and other reference fields stay shared with the
				// original. Unity's Instantiate copies the serialized data, so a ScriptableObject
				// clone, for example, gets arrays of its own.
				Object copy = (Object)s_memberwiseClone.Invoke(original, null);
				Object.Reassign(copy);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> made = new List<GameObject>();
			GameObject dstRoot = CopyTree(srcRoot, null, map, pairs, made);
			dstRoot.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) {
				CopyFields(p.Key, p.Value, map);
			}
			Transform tr = dstRoot.transform;
			if (parent != null) {
				tr.SetParentQuiet(parent, worldPositionStays);
			}
			if (position.HasValue) {
				tr.position = position.Value;
			}
			if (rotation.HasValue) {
				tr.rotation = rotation.Value;
			}
			foreach (GameObject go in made) {
				foreach (Component c in go.m_components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) {
						mb.RefreshState();
					}
				}
			}
			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		private static GameObject CopyTree(GameObject src, Transform dstParent, Dictionary<Object, Object> map,
			List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			GameObject dst = new GameObject(src.name, false);
			made.Add(dst);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.SetActiveQuiet(src.activeSelf);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.m_placeholder = src.m_placeholder;
			dst.m_componentsKnown = src.m_componentsKnown;
			dst.hideFlags = src.hideFlags;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (dstParent != null) {
				dst.transform.SetParentQuiet(dstParent, false);
			}
			foreach (Component c in src.m_components) {
				if (c is Transform || !Object.IsAlive(c)) {
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.AttachComponent(nc);
				Behaviour b = c as Behaviour;
				if (b != null) {
					((Behaviour)nc).SetEnabledQuiet(b.enabled);
				}
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transform.m_children) {
				CopyTree(child.gameObject, dst.transform, map, pairs, made);
			}
			return dst;
		}

		private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && !Placeholders.IsEngineBase(t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly) {
						continue;
					}
					// Fields that are not serialized are copied too wherever TryCopyValue can copy
					// them: value types, strings, engine references, arrays and lists. A clone
					// therefore keeps the original's private runtime state. Unity's Instantiate
					// copies only serialized fields and leaves the rest at the clone's own initial
					// values.
					bool serialized = Placeholders.IsSerialized(f);
					object value = f.GetValue(src);
					object copy;
					if (TryCopyValue(value, f.FieldType, serialized, map, 0, out copy)) {
						f.SetValue(dst, copy);
					}
				}
			}
		}

		/// <summary>Copies a field's value for the clone; false = leave the clone's own value.</summary>
		private static bool TryCopyValue(object value, Type declared, bool serialized, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = null;
			if (value == null) {
				if (serialized || typeof(Object).IsAssignableFrom(declared)) {
					return true;
				}
				return false;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				copy = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsValueType || value is string) {
				copy = value;
				return true;
			}
			if (value is Delegate) {
				return false;
			}
			if (depth > 7) {
				copy = value;
				return serialized;
			}
			Array arr = value as Array;
			if (arr != null) {
				if (arr.Rank != 1) {
					copy = arr.Clone();
					return true;
				}
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) {
					object e;
					if (TryCopyValue(arr.GetValue(i), vt.GetElementType(), true, map, depth + 1, out e)) {
						na.SetValue(e, i);
					}
				}
				copy = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)value;
				IList nl = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object item in src) {
					object e;
					if (!TryCopyValue(item, et, true, map, depth + 1, out e)) {
						e = item;
					}
					nl.Add(e);
				}
				copy = nl;
				return true;
			}
			if (!serialized) {
				return false;
			}
			if (vt.Namespace != null && vt.Namespace.StartsWith("System", StringComparison.Ordinal)) {
				return false;
			}
			object clone = s_memberwiseClone.Invoke(value, null);
			CopyFields(value, clone, map);
			copy = clone;
			return true;
		}
	}
}
