// Stand-in for Unity (UnityEngine): Transform — parent and children, lookup by path, and the local/world
// position, rotation and scale maths of the object tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = new Vector3(0f, 0f, 0f);
		private Quaternion m_localRotation = new Quaternion(0f, 0f, 0f, 1f);
		private Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			SetParentCore(p, worldPositionStays, true);
		}

		/// <summary>Reparents without running messages (used while an Instantiate copy is being built).</summary>
		internal void SetParentQuiet(Transform p, bool worldPositionStays)
		{
			SetParentCore(p, worldPositionStays, false);
		}

		private void SetParentCore(Transform p, bool worldPositionStays, bool refresh)
		{
			if (ReferenceEquals(p, null) || p.m_destroyed) {
				p = null;
			}
			if (p == m_parent) {
				return;
			}
			for (Transform t = p; t != null; t = t.m_parent) {
				if (t == this) {
					Debug.LogError("SetParent: a transform cannot be the child of itself or of its descendants");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_parent != null) {
				m_parent.m_children.Remove(this);
			}
			m_parent = p;
			if (p != null) {
				p.m_children.Add(this);
				SetAssetFlag(this, p.gameObject.m_isAsset);
			}
			if (worldPositionStays) {
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if (refresh && wasActive != gameObject.activeInHierarchy) {
				gameObject.RefreshActiveState();
			}
		}

		private static void SetAssetFlag(Transform t, bool isAsset)
		{
			t.gameObject.m_isAsset = isAsset;
			foreach (Transform c in t.m_children) {
				SetAssetFlag(c, isAsset);
			}
		}

		internal void DetachForDestroy()
		{
			if (m_parent != null) {
				m_parent.m_children.Remove(this);
				m_parent = null;
			}
		}

		public Transform root
		{
			get {
				Transform t = this;
				while (t.m_parent != null) {
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count) {
				throw new UnityException("Transform child out of bounds");
			}
			return m_children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}

		/// <summary>Finds a descendant by a path of names ("a/b"); a miss on a placeholder tree makes a placeholder.</summary>
		public Transform Find(string name)
		{
			Transform t = FindNoPlaceholder(name);
			if (t == null && !string.IsNullOrEmpty(name)) {
				// The path misses on a placeholder tree, or where it enters one (an instance of a
				// blank prefab under an object the code made): placeholders along the rest of it.
				Transform from = this;
				int at = 0;
				for (int slash = name.IndexOf('/'); slash > at; slash = name.IndexOf('/', at)) {
					Transform next = from.FindNoPlaceholder(name.Substring(at, slash - at));
					if (next == null) {
						break;
					}
					from = next;
					at = slash + 1;
				}
				if ((gameObject.m_placeholder || from.gameObject.m_placeholder) && !Placeholders.EndsNumberedChain(from, name.Substring(at))) {
					// A missed path on a placeholder tree builds placeholder objects in this stub,
					// unlike Unity, whose Transform.Find returns null when no child matches.
					t = Placeholders.ForTransformFind(from, name.Substring(at));
				}
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		internal Transform FindNoPlaceholder(string path)
		{
			if (path == null) {
				return null;
			}
			if (path.Length == 0) {
				return this;
			}
			Transform current = this;
			foreach (string part in path.Split('/')) {
				if (part.Length == 0) {
					continue;
				}
				Transform next = null;
				if (part == "..") {
					next = current.m_parent;
				} else {
					foreach (Transform c in current.m_children) {
						if (c.gameObject.name == part) {
							next = c;
							break;
						}
					}
				}
				if (next == null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? Mul(m_parent.rotation, m_localRotation) : m_localRotation; }
			set { m_localRotation = Normalize(m_parent != null ? Mul(Inverse(m_parent.rotation), value) : value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get {
				if (m_parent == null) {
					return m_localScale;
				}
				Vector3 ps = m_parent.lossyScale;
				// Scale is multiplied per axis up the parent chain, with rotation ignored; Unity
				// derives lossyScale from the world matrix, so a rotated child under a
				// non-uniformly scaled parent gets different values there.
				return new Vector3(ps.x * m_localScale.x, ps.y * m_localScale.y, ps.z * m_localScale.z);
			}
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = Add(Rotate(m_localRotation, Scale(m_localScale, p)), m_localPosition);
			return m_parent != null ? m_parent.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent != null ? m_parent.InverseTransformPoint(p) : p;
			Vector3 v = Rotate(Inverse(m_localRotation), Sub(inParent, m_localPosition));
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return Rotate(rotation, d);
		}

		// ---- movement ----

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) {
				position = Add(position, translation);
			} else {
				position = Add(position, TransformDirection(translation));
			}
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) {
				localRotation = Mul(m_localRotation, q);
			} else {
				rotation = Mul(q, rotation);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		// ---- maths on the leaf structs' fields ----

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		private static Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		private static Vector3 Sub(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		private static Vector3 Scale(Vector3 s, Vector3 v)
		{
			return new Vector3(s.x * v.x, s.y * v.y, s.z * v.z);
		}

		private static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		private static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f) {
				return new Quaternion(0f, 0f, 0f, 1f);
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		private static Quaternion Normalize(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n < 1e-8f) {
				return new Quaternion(0f, 0f, 0f, 1f);
			}
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			// v' = q * v * q^-1 for a unit quaternion
			Vector3 u = new Vector3(q.x, q.y, q.z);
			float s = q.w;
			Vector3 a = new Vector3(u.x * 2f * Dot(u, v), u.y * 2f * Dot(u, v), u.z * 2f * Dot(u, v));
			float k = s * s - Dot(u, u);
			Vector3 b = new Vector3(v.x * k, v.y * k, v.z * k);
			Vector3 c = Cross(u, v);
			c = new Vector3(c.x * 2f * s, c.y * 2f * s, c.z * 2f * s);
			return Add(Add(a, b), c);
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}
}
