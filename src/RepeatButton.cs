/*
 * Repeats OnClick on this object every interval seconds of real time while it is held, starting
 * one interval after the press.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour
{
	public float interval = 0.25f;
	
	bool mIsPressed = false;
	float mNextClick = 0f;

	
	void OnPress (bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + interval;
	}
	

	void Update ()
	{
		if (mIsPressed && Time.realtimeSinceStartup > mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + interval;
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
