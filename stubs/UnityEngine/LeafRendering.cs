// Stand-in for Unity (UnityEngine): Camera, renderers, Material/Shader/Texture, ParticleSystem and RenderSettings
// as state holders. Nothing is drawn; cameras map points with plain projection maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }

	}

	public class Texture : Object
	{
		public Texture() { }
	}

	/// <summary>A texture; nothing reads its size or pixels, so none are kept.</summary>
	public class Texture2D : Texture
	{
		public Texture2D() { }
	}

	/// <summary>A material: a shader name and a table of named properties.</summary>
	public class Material : Object
	{
		/// <summary>
		/// Unlike Unity, where the shader declares a material's properties and their defaults,
		/// these tables hold only values set on this material or copied from a source material, so
		/// GetColor of any other name gives a fully transparent black.
		/// </summary>
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private int m_RenderQueue = -1;

		public Material() { }
		public Material(Material source)
		{
			if ((object)source == null) return;
			name = source.name;
			shader = source.shader;
			m_RenderQueue = source.m_RenderQueue;
			foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>True for a property that this material holds (set on it or copied from its source).</summary>
		public bool HasProperty(string propertyName)
		{
			if (propertyName == null) return false;
			return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
	}

	public class Renderer : Component
	{
		private Material[] m_Shared = new Material[0];
		private bool m_Instanced;

		public Renderer() { }

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { Placeholder(); return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set
			{
				if (m_Shared.Length == 0) m_Shared = new Material[1];
				m_Shared[0] = value;
				m_Instanced = false;
			}
		}

		/// <summary>The renderer's own copy of its materials, made on first use as in Unity.</summary>
		public Material material
		{
			get
			{
				Placeholder();
				if (m_Shared.Length == 0 || (object)m_Shared[0] == null) return null;
				Instance();
				return m_Shared[0];
			}
			set
			{
				if (m_Shared.Length == 0) m_Shared = new Material[1];
				m_Shared[0] = value;
				m_Instanced = true;
			}
		}

		/// <summary>A renderer of placeholder content has the blank material its scene or prefab gave it.</summary>
		private void Placeholder()
		{
			if (m_Shared.Length == 0 && (object)gameObject != null && gameObject.m_placeholder)
			{
				m_Shared = new Material[] { (Material)Placeholders.Blank(typeof(Material), gameObject.name) };
			}
		}

		private void Instance()
		{
			Placeholder();
			if (m_Instanced) return;
			for (int i = 0; i < m_Shared.Length; i++)
			{
				Material m = m_Shared[i];
				if ((object)m == null) continue;
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				m_Shared[i] = copy;
			}
			m_Instanced = true;
		}
	}

	public class MeshRenderer : Renderer
	{
		public MeshRenderer() { }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinnedMeshRenderer() { }
	}

	/// <summary>Keeps the line's points, widths and colours.</summary>
	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];

		public LineRenderer() { }

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) return;
			m_Positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
		public TrailRenderer() { }

	}

	/// <summary>A particle system as a state holder: it plays for its duration on the engine's clock (longer while looping).</summary>
	public class ParticleSystem : Component
	{
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_LastStamp;

		public ParticleSystem() { }

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;

		private void Advance()
		{
			// Unlike Unity, where a playing system is simulated every frame, nothing runs between
			// calls and no particles exist: the clock moves on only here, when time is read or set
			// or Play is called, by the Time.time elapsed since the previous call times
			// playbackSpeed.
			float now = Time.time;
			float dt = now - m_LastStamp;
			m_LastStamp = now;
			if (!m_Playing || m_Paused || dt <= 0f) return;
			m_Time += dt * playbackSpeed;
			float total = startDelay + duration;
			if (loop)
			{
				if (duration > 0f && m_Time > total) m_Time = startDelay + Mathf.Repeat(m_Time - startDelay, duration);
			}
			else if (m_Time >= total + startLifetime)
			{
				// Emission ends at the duration; the last particles live out their lifetime.
				m_Playing = false;
				m_Time = total;
			}
		}

		/// <summary>Playback position in seconds within the duration.</summary>
		public float time
		{
			get { Advance(); return Math.Min(m_Time, startDelay + duration); }
			set { Advance(); m_Time = Math.Max(0f, value); }
		}

		private IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			if (withChildren && gameObject != null)
			{
				foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>()) yield return p;
			}
			else
			{
				yield return this;
			}
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) p.PlaySelf();
		}
		private void PlaySelf()
		{
			Advance();
			if (m_Paused) { m_Paused = false; return; }
			if (!m_Playing) m_Time = 0f;
			m_Playing = true;
			m_LastStamp = Time.time;
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	/// <summary>A camera: viewing parameters and the point mappings between world, viewport and screen.</summary>
	public class Camera : Behaviour
	{
		public Camera() { }

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		private float m_Aspect = -1f;
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_Aspect = value; }
		}

		// Camera space: x right, y up, z forward (depth).
		private Vector3 ToLocal(Vector3 world)
		{
			Transform t = transform;
			if (t == null) return world;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		private Vector3 ToWorld(Vector3 local)
		{
			Transform t = transform;
			if (t == null) return local;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			if (orthographic)
			{
				float hh = orthographicSize, hw = orthographicSize * aspect;
				return new Vector3((l.x / hw + 1f) * 0.5f, (l.y / hh + 1f) * 0.5f, l.z);
			}
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(l.z) < 1E-06f ? 1E-06f : l.z;
			return new Vector3((l.x / (z * tan * aspect) + 1f) * 0.5f, (l.y / (z * tan) + 1f) * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			Vector3 l;
			if (orthographic)
			{
				l = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
			}
			else
			{
				float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				l = new Vector3(nx * position.z * tan * aspect, ny * position.z * tan, position.z);
			}
			return ToWorld(l);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

	}
}
