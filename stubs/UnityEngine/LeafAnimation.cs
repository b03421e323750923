// Stand-in for Unity (UnityEngine): Animation, AnimationClip, AnimationState, Animator as state holders
// whose playing time runs on the engine's Time (nothing is sampled or drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public class Motion : Object
	{
	}

	public class TrackedReference
	{
	}

	public class AnimationClip : Motion
	{
		/// <summary>Length in seconds (the stand-in has no curves; whoever makes the clip sets it).</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationClip() { }
	}

	/// <summary>The playing state of one clip inside an Animation. Its time advances lazily on Time.time.</summary>
	public class AnimationState : TrackedReference
	{
		internal Animation owner;
		private float m_Time;
		private float m_LastStamp;
		private bool m_Enabled;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
			wrapMode = WrapMode.Default;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float time
		{
			get { Advance(); return m_Time; }
			set { Advance(); m_Time = value; }
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return WrapMode.Once;
			}
		}

		/// <summary>Counts starts and stops, so an end event fires only for the play that scheduled it.</summary>
		internal int plays;

		internal void Start()
		{
			plays++;
			m_LastStamp = Time.time;
			m_Enabled = clip != null;
			weight = 1f;
		}

		internal void Halt()
		{
			plays++;
			m_Enabled = false;
			m_Time = 0f;
		}

		/// <summary>Brings the time up to the engine's clock; a Once/Clamp clip stops at its end.</summary>
		internal void Advance()
		{
			float now = Time.time;
			float dt = now - m_LastStamp;
			m_LastStamp = now;
			if (!m_Enabled || dt <= 0f) return;
			m_Time += dt * speed;
			float l = length;
			WrapMode mode = EffectiveWrapMode;
			if (mode == WrapMode.Once)
			{
				if ((speed >= 0f && m_Time >= l) || (speed < 0f && m_Time <= 0f))
				{
					m_Enabled = false;
					m_Time = 0f;
				}
			}
			else if (mode == WrapMode.ClampForever)
			{
				m_Time = Mathf.Clamp(m_Time, 0f, l);
			}
		}

		/// <summary>Whether the state is playing right now.</summary>
		internal bool IsActive { get { Advance(); return m_Enabled; } }
	}

	/// <summary>Legacy Animation component: a set of named clips, each with its own playing state.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_States = new List<AnimationState>();

		[SerializeField]
		private AnimationClip m_Clip;

		public Animation() { }

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/// <summary>The default clip.</summary>
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null) EnsureState(value, value.name); }
		}

		private AnimationState EnsureState(AnimationClip c, string stateName)
		{
			AnimationState s = Find(stateName);
			if (s == null)
			{
				s = new AnimationState(this, c, stateName);
				m_States.Add(s);
			}
			return s;
		}

		private AnimationState Find(string stateName)
		{
			for (int i = 0; i < m_States.Count; i++)
			{
				if (m_States[i].name == stateName) return m_States[i];
			}
			return null;
		}

		private AnimationState FindOrDefault(string stateName)
		{
			AnimationState s = Find(stateName);
			if (s == null && m_Clip != null && m_Clip.name == stateName) s = EnsureState(m_Clip, stateName);
			return s;
		}

		/// <summary>The state of the named clip. A name with no clip gets an empty state (length 0) that never plays.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = FindOrDefault(name);
				if (s == null)
				{
					s = new AnimationState(this, null, name);
					m_States.Add(s);
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				for (int i = 0; i < m_States.Count; i++)
				{
					if (m_States[i].IsActive) return true;
				}
				return false;
			}
		}

		public bool Play()
		{
			if (m_Clip != null) return Play(m_Clip.name);
			Stop();
			return false;
		}

		/// <summary>Starts the named clip from its start and stops the others. With no such clip nothing
		/// plays afterwards (isPlaying is false) and the answer is false.</summary>
		public bool Play(string animation)
		{
			AnimationState s = FindOrDefault(animation);
			string function;
			if ((s == null || s.clip == null) && Host.ClipEndEvents.TryGetValue(animation, out function))
			{
				// A clip the host knows: it lasts a second and sends its event at the end.
				AnimationClip known = new AnimationClip();
				known.name = animation;
				known.length = 1f;
				m_States.Remove(s);
				s = EnsureState(known, animation);
			}
			if (s == null || s.clip == null)
			{
				Stop();
				return false;
			}
			foreach (AnimationState o in m_States)
			{
				if (o != s) o.Halt();
			}
			s.Start();
			s.time = s.speed < 0f ? s.length : 0f;
			if (Host.ClipEndEvents.TryGetValue(animation, out function))
			{
				int play = s.plays;
				Host.Schedule(s.length, () => { if (s.plays == play && IsAlive(this)) Messages.SendToObject(gameObject, function, null); });
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States) s.Halt();
		}

		/// <summary>The states of the clips, the default clip's among them.</summary>
		public IEnumerator GetEnumerator()
		{
			if (m_Clip != null) EnsureState(m_Clip, m_Clip.name);
			return new List<AnimationState>(m_States).GetEnumerator();
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float m_NormalizedTime;

		public bool IsName(string name)
		{
			if (stateName == null || name == null) return false;
			// Unity accepts the bare state name or "Layer.State".
			return stateName == name || name.EndsWith("." + stateName, StringComparison.Ordinal);
		}
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;

		public AnimationClip clip { get { return m_Clip; } }
	}

	/// <summary>Animator: keeps parameters and, per layer, the last played state and the time it started.
	/// There is no controller asset, so states have no transitions of their own; a state lasts 1 second.</summary>
	public class Animator : Behaviour
	{
		private class LayerState
		{
			public string name;
			public float startTime;
			public float startNormalized;
		}

		private readonly Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private readonly HashSet<string> m_Triggers = new HashSet<string>();
		private float m_Speed = 1f;

		public Animator() { }

		private readonly Dictionary<string, AnimationClip> m_StateClips = new Dictionary<string, AnimationClip>();

		public float speed
		{
			get { return m_Speed; }
			set
			{
				// Keep each layer's progress when the speed changes.
				foreach (KeyValuePair<int, LayerState> kv in m_Layers)
				{
					LayerState l = kv.Value;
					l.startNormalized = Progress(l);
					l.startTime = Time.time;
				}
				m_Speed = value;
			}
		}

		/// <summary>Every state lasts 1 second (no controller asset gives lengths).</summary>
		private float StateLength(string state)
		{
			return 1f;
		}

		private float Progress(LayerState l)
		{
			float len = StateLength(l.name);
			if (len <= 0f) return 1f;
			return l.startNormalized + (Time.time - l.startTime) * m_Speed / len;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int key = layer < 0 ? 0 : layer;
			LayerState l;
			if (!m_Layers.TryGetValue(key, out l))
			{
				l = new LayerState();
				m_Layers[key] = l;
			}
			bool same = l.name == stateName;
			l.name = stateName;
			if (!float.IsNegativeInfinity(normalizedTime)) l.startNormalized = normalizedTime;
			else if (!same) l.startNormalized = 0f;
			else l.startNormalized = Progress(l);
			l.startTime = Time.time;
		}

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			LayerState l;
			if (m_Layers.TryGetValue(layerIndex, out l))
			{
				info.stateName = l.name;
				info.m_NormalizedTime = Progress(l);
			}
			return info;
		}

		/// <summary>The clip of the current state: one entry once a state was played, none before.</summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			LayerState l;
			if (!m_Layers.TryGetValue(layerIndex, out l)) return new AnimatorClipInfo[0];
			AnimationClip clip;
			if (!m_StateClips.TryGetValue(l.name ?? "", out clip))
			{
				clip = new AnimationClip();
				clip.name = l.name;
				m_StateClips[l.name ?? ""] = clip;
			}
			clip.length = StateLength(l.name);
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.m_Clip = clip;
			return new AnimatorClipInfo[] { info };
		}

		/// <summary>A trigger whose transition the host knows enters that state at once.</summary>
		public void SetTrigger(string name)
		{
			string state;
			if (name != null && Host.TriggerStates.TryGetValue(name, out state)) Play(state, 0, 0f);
			else if (name != null) m_Triggers.Add(name);
		}
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
	}
}
