// Stand-in for Unity (UnityEngine): colliders, Rigidbody and Physics. Colliders are boxes/spheres in world space;
// Physics.Raycast tests a ray against the bounds of the live, enabled colliders (no simulation runs).
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	public class Collider : Component
	{
		public Collider() { }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Bounds WorldBounds()
		{
			Transform t = transform;
			return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
		}

		/// <summary>The nearest hit of the ray within maxDistance, tested against the collider's world bounds.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			// Unlike Unity, which tests the collider's real shape, this stub tests the ray against
			// the axis-aligned world box, so a ray passing a sphere's box corner or a rotated
			// box's enlarged bounds counts as a hit.
			if (!WorldBounds().IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo = new RaycastHit(this, ray.GetPoint(d), d);
			return true;
		}

		// The axis-aligned box around a local box (centre, size) after the object's transform.
		internal Bounds LocalBoxToWorld(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			if (t == null) return new Bounds(localCenter, localSize);
			Vector3 c = t.TransformPoint(localCenter);
			Vector3 half = Vector3.Scale(localSize * 0.5f, t.lossyScale);
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(c, ext * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public BoxCollider() { }

		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds() { return LocalBoxToWorld(center, size); }
	}

	public class SphereCollider : Collider
	{
		public SphereCollider() { }

		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override Bounds WorldBounds()
		{
			Transform t = transform;
			if (t == null) return new Bounds(center, Vector3.one * radius * 2f);
			Vector3 s = t.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(t.TransformPoint(center), Vector3.one * r * 2f);
		}
	}

	/// <summary>A rigidbody's state. Forces change the velocity as Unity's modes say; nothing integrates positions.</summary>
	public class Rigidbody : Component
	{
		public Rigidbody() { }

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		private static Vector3 Change(Vector3 amount, ForceMode mode, float mass)
		{
			float dt = Time.fixedDeltaTime;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return amount * (dt / m);
				case ForceMode.Acceleration: return amount * dt;
				case ForceMode.Impulse: return amount / m;
				default: return amount;
			}
		}
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// In this stub the velocity changes at once, whereas Unity applies an added force at
			// the next physics step.
			velocity += Change(force, mode, mass);
		}
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			// This stub scales torque by mass, as it does a force, whereas Unity scales it by the
			// inertia tensor.
			angularVelocity += Change(torque, mode, mass);
		}
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
	}

	public struct RaycastHit
	{
		private Collider m_Collider;
		private Vector3 m_Point;
		private float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Distance = distance;
		}
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool queriesHitTriggers { get; set; } = true;

		private static bool Candidate(Collider c, int layerMask)
		{
			if (!Object.IsAlive(c) || !c.enabled) return false;
			GameObject go = c.gameObject;
			if (go == null || !go.activeInHierarchy) return false;
			if ((layerMask & (1 << go.layer)) == 0) return false;
			return !c.isTrigger || queriesHitTriggers;
		}

		/// <summary>The nearest hit of the ray within maxDistance against the bounds of the live, enabled colliders
		/// on the mask's layers (triggers too while queriesHitTriggers, as in Unity).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude < 1E-12f) return false;
			Ray ray = new Ray(origin, direction);
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!Candidate(c, layerMask)) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}
	}
}
