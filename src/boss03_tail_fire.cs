/*
 * Each frame, eases the local rotation 10% of the way back toward identity.
 */
using UnityEngine;
	
	public class boss03_tail_fire : MonoBehaviour
	{
		void Update()
		{
			transform.localRotation = Quaternion.Lerp( transform.localRotation , Quaternion.identity , 0.1f);
		}
	}
