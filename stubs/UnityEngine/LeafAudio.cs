// Stand-in for Unity (UnityEngine): AudioClip and AudioSource as state holders. No sound is made; a source
// plays its clip for the clip's length (at its pitch) on the engine's unscaled clock, or forever when looping.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>Length in seconds (whoever makes the clip sets it; the stand-in decodes no audio).</summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_LastStamp;
		private float m_OneShotEnd = float.NegativeInfinity;

		public AudioSource() { }

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		private void Advance()
		{
			float now = Time.unscaledTime;
			float dt = now - m_LastStamp;
			m_LastStamp = now;
			if (!m_Playing || m_Paused || dt <= 0f) return;
			m_Time += dt * Math.Abs(pitch);
			float len = clip != null ? clip.length : 0f;
			if (m_Time >= len)
			{
				if (loop && len > 0f)
				{
					m_Time = Mathf.Repeat(m_Time, len);
				}
				else
				{
					m_Playing = false;
					m_Time = 0f;
				}
			}
		}

		/// <summary>Playing its clip, or a one-shot still sounding.</summary>
		public bool isPlaying
		{
			get
			{
				Advance();
				return (m_Playing && !m_Paused) || Time.unscaledTime < m_OneShotEnd;
			}
		}

		/// <summary>Playback position within the clip in seconds.</summary>
		public float time
		{
			get { Advance(); return m_Time; }
			set { Advance(); m_Time = Math.Max(0f, value); }
		}

		public void Play()
		{
			Advance();
			m_Paused = false;
			m_Time = 0f;
			m_LastStamp = Time.unscaledTime;
			// Without a clip nothing plays.
			m_Playing = clip != null && (clip.length > 0f || loop);
		}

		public void Stop()
		{
			Advance();
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_OneShotEnd = float.NegativeInfinity;
		}
	}
}
