/*
 * Plays an in animation, holds for dispSecond, plays an out animation, then destroys its object.
 */
using UnityEngine;

public class ThroughMarkController : MonoBehaviour {

	private Animation markAnimation;
	[SerializeField]
	private float dispSecond = 2f;
	
	private enum Phase {
		In,
		Disp,
		Out,
	};
	
	private Phase phase;
	
	void Start () {
		markAnimation = GetComponent<Animation>();
		markAnimation.Play("ThroughMark_In");
	}
	
	void Update () {
		switch (phase)
		{
		case Phase.In:
			if (!markAnimation.isPlaying)
			{
				// Advancing by ++ relies on the enum order In, Disp, Out.
				++phase;
			}
			break;
			
		case Phase.Disp:
			// The serialized field is counted down in place, so each instance uses its own copy.
			dispSecond -= Time.deltaTime;
			if (dispSecond <= 0f)
			{
				++phase;
				markAnimation.Play("ThroughMark_Out");
			}
			break;
			
		case Phase.Out:
			if (!markAnimation.isPlaying)
			{
				Destroy(gameObject);
			}
			break;
		}
	}
}
