/*
 * Holds a serializable min/max pair for tuning components; GetRandomValue draws a float between
 * the two bounds through Unity's Random.Range.
 */
using System;
using UnityEngine;
using Network.Api.DataModel;

public class BossAdjustmentBase : MonoBehaviour
{
	[Serializable]
	public class RangeValue
	{
		public float min;

		public float max;

		public RangeValue ()
		{
			this.min = 0f;
			this.max = 0f;
		}

		public RangeValue (float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public float GetRandomValue ()
		{
			return UnityEngine.Random.Range (this.min, this.max);
		}
	}
}
