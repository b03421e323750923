// Stand-in for the touch-gesture plugin's Gesture class: a static event raised when a touch begins anywhere on the screen.
using System;
using UnityEngine;

public class Gesture
{
	public static event Action<Vector2> onTouchDownE;

	/// <summary>
	/// Called by the input side (the host or the engine stand-in) when a finger goes down, with
	/// the screen position of the touch.
	/// </summary>
	public static void TouchDown(Vector2 position)
	{
		Action<Vector2> handler = onTouchDownE;
		if (handler != null)
			handler(position);
	}
}
