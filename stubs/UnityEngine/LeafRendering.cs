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

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A texture that keeps its pixels in memory.</summary>
	public class Texture2D : Texture
	{
		private Color[] m_Pixels;
		private int m_Width;
		private int m_Height;
		private byte[] m_Encoded;

		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Pixels = new Color[m_Width * m_Height];
		}

		public override int width { get { return m_Width; } set { Resize(value, m_Height); } }
		public override int height { get { return m_Height; } set { Resize(m_Width, value); } }

		public bool Resize(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Pixels = new Color[m_Width * m_Height];
			return true;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void Apply() { }

		/// <summary>Reads the size from PNG or JPEG data (pixels are not decoded); keeps the bytes for EncodeToPNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			int w, h;
			if (TryPngSize(data, out w, out h) || TryJpegSize(data, out w, out h))
			{
				Resize(w, h);
				m_Encoded = (byte[])data.Clone();
				return true;
			}
			return false;
		}

		public byte[] EncodeToPNG()
		{
			return m_Encoded != null ? (byte[])m_Encoded.Clone() : new byte[0];
		}

		private static bool TryPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d[0] != 0x89 || d[1] != 0x50 || d[2] != 0x4E || d[3] != 0x47) return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return w > 0 && h > 0;
		}

		private static bool TryJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d[0] != 0xFF || d[1] != 0xD8) return false;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte marker = d[i + 1];
				int len = (d[i + 2] << 8) | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return w > 0 && h > 0;
				}
				i += 2 + len;
			}
			return false;
		}

	}

	/// <summary>A material: a shader name and a table of named properties.</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private int m_RenderQueue = -1;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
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

		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
			set { m_RenderQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>True for a property that this material holds (set on it or copied from its source).</summary>
		public bool HasProperty(string propertyName)
		{
			if (propertyName == null) return false;
			return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
	}

	public class Renderer : Component
	{
		private Material[] m_Shared = new Material[0];
		private bool m_Instanced;

		public Renderer() { }

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		/// <summary>Rendered by some camera: here, enabled on an active object.</summary>
		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		/// <summary>World bounds: the object's position with its scale as size (there is no mesh).</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				return t != null ? new Bounds(t.position, t.lossyScale) : new Bounds(Vector3.zero, Vector3.zero);
			}
		}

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

		public Material[] sharedMaterials
		{
			get { Placeholder(); return (Material[])m_Shared.Clone(); }
			set { m_Shared = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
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

		public Material[] materials
		{
			get { Instance(); return (Material[])m_Shared.Clone(); }
			set { m_Shared = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = true; }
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

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) return;
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index)
		{
			return index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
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
		private bool m_Started;

		public ParticleSystem() { }

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;

		/// <summary>Emission settings (enabled and rate), a view on this system as in Unity.</summary>
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		public struct EmissionModule
		{
			private readonly ParticleSystem m_Owner;
			internal EmissionModule(ParticleSystem owner) { m_Owner = owner; }
			public bool enabled { get { return m_Owner.enableEmission; } set { m_Owner.enableEmission = value; } }
			public float rateOverTimeMultiplier { get { return m_Owner.emissionRate; } set { m_Owner.emissionRate = value; } }
		}

		public struct MainModule
		{
			private readonly ParticleSystem m_Owner;
			internal MainModule(ParticleSystem owner) { m_Owner = owner; }
			public float duration { get { return m_Owner.duration; } set { m_Owner.duration = value; } }
			public bool loop { get { return m_Owner.loop; } set { m_Owner.loop = value; } }
			public Color startColor { get { return m_Owner.startColor; } set { m_Owner.startColor = value; } }
			public float startSizeMultiplier { get { return m_Owner.startSize; } set { m_Owner.startSize = value; } }
			public float simulationSpeed { get { return m_Owner.playbackSpeed; } set { m_Owner.playbackSpeed = value; } }
			public bool playOnAwake { get { return m_Owner.playOnAwake; } set { m_Owner.playOnAwake = value; } }
		}

		private void Advance()
		{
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

		public bool isPlaying { get { Advance(); return m_Playing && !m_Paused; } }
		public bool isPaused { get { Advance(); return m_Playing && m_Paused; } }
		public bool isStopped { get { Advance(); return !m_Playing; } }
		public bool isEmitting { get { return isPlaying && enableEmission && m_Time < startDelay + duration; } }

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
			m_Started = true;
			m_LastStamp = Time.time;
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) { p.Advance(); p.m_Playing = false; p.m_Paused = false; p.m_Time = 0f; }
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) { p.Advance(); if (p.m_Playing) p.m_Paused = true; }
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) if (p.isPlaying) return true;
			return false;
		}
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.Advance();
				if (restart) p.m_Time = 0f;
				p.m_Time += t;
				p.m_Playing = true;
				p.m_Paused = true;
				p.m_LastStamp = Time.time;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	/// <summary>A camera: viewing parameters and the point mappings between world, viewport and screen.</summary>
	public class Camera : Behaviour
	{
		private static Camera s_Placeholder;

		public Camera() { }

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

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
		public void ResetAspect() { m_Aspect = -1f; }

		private bool Usable { get { return IsAlive(this) && enabled && gameObject != null && gameObject.activeInHierarchy; } }

		/// <summary>The enabled camera tagged MainCamera, else the first enabled camera, else a kept placeholder camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if ((object)c == (object)s_Placeholder || !c.Usable) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				if (first != null) return first;
				if (!IsAlive(s_Placeholder))
				{
					GameObject go = new GameObject("Main Camera");
					s_Placeholder = go.AddComponent<Camera>();
					Object.DontDestroyOnLoad(go);
				}
				return s_Placeholder;
			}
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
