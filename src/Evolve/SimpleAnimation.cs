/*
 * Flip-book animation that cycles a sprite through a list of names at a fixed frame rate, driven
 * by global time. Start clamps the rate to at least 1 and derives the seconds per frame.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Evolve
{
	public class SimpleAnimation : MonoBehaviour
	{
		public SimpleAnimation() : base()
		{
		}

		[SerializeField]
		private List<string> m_TargetNames = null;

		private float SecondsPerFrame { get; set; }

		[SerializeField]
		private int m_FrameRate = 60;

		private float FrameRate
		{
			get
			{
				return this.m_FrameRate;
			}
			set
			{
				this.m_FrameRate = (int)value;
			}
		}

		private List<string> TargetNames
		{
			get
			{
				return this.m_TargetNames;
			}
		}

		[SerializeField]
		private UISprite m_TargetSprite;

		private UISprite TargetSprite
		{
			get
			{
				return this.m_TargetSprite;
			}
		}

		private void Start()
		{
			if (FrameRate < 1f)
			{
				FrameRate = 1f;
			}
			SecondsPerFrame = 1f / FrameRate;
		}

		private void Update()
		{
			// The time within one loop picks the frame: at 10 fps with 4 names, t=1.25 leaves
			// 0.05, which goes non-positive after one subtraction, so name 0 shows.
			float time = Time.time % (SecondsPerFrame * TargetNames.Count);

			for (int i = 0; i < TargetNames.Count; ++i)
			{
				time -= SecondsPerFrame;

				if (time <= 0f)
				{
					TargetSprite.spriteName = TargetNames[i];
					break;
				}
			}
		}
	}
}
