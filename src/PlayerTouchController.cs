using System;
using UnityEngine;

/// <summary>
/// Turns the player's touches into run actions for Player. Touches arrive as the UICamera touch
/// messages OnPress(bool) and OnDrag(Vector2 delta in screen pixels) on the touch area that
/// carries this component (or are forwarded to it).
/// - A short touch with little movement is a tap: OnJump.
/// - A quick upward swipe is the special attack: OnSpecialAttack.
/// - In Flick control a quick sideways swipe moves one lane: OnFlickMove with +/-FLICK_POWER.
/// - In Liner control a sideways drag moves the player along with the finger: OnLinerMove with
///   the drag distance scaled to the road width.
/// </summary>
public class PlayerTouchController : MonoBehaviour
{
	public enum ControllType
	{
		Flick,
		Liner,
	}

	/// <summary>Sideways move of one flick (one lane).</summary>
	private const float FLICK_POWER = 2.5f;
	/// <summary>Road width in Liner control (-4 to 4) moved by dragging across the whole screen.</summary>
	private const float LINER_SCREEN_WIDTH = 8f;
	/// <summary>Touch movement, as a part of the screen width, under which a touch is a tap.</summary>
	private const float TAP_MOVE_RATE = 0.03f;
	/// <summary>Longest touch in seconds that still counts as a tap or a flick.</summary>
	private const float FLICK_TIME = 0.3f;
	/// <summary>Movement, as a part of the screen width, a flick must reach.</summary>
	private const float FLICK_MOVE_RATE = 0.08f;

	private ControllType controllType = ControllType.Flick;
	private Player player;

	private bool isPressed;
	private float pressTime;
	private Vector2 totalDrag;
	private bool isFlicked;
	// True between a release handled by OnPress and the click that follows it.
	private bool isReleaseHandled;

	public event Action OnJump = () => { };
	public event Action<float> OnFlickMove = (power) => { };
	public event Action<float> OnLinerMove = (power) => { };
	public event Action OnSpecialAttack = () => { };

	public ControllType GetControllType
	{
		get { return controllType; }
	}

	public void SetControllType(ControllType type)
	{
		controllType = type;
	}

	public void SetPlayerObject(Player player)
	{
		this.player = player;
	}

	/// <summary>
	/// Touch down (true) and release (false).
	/// </summary>
	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			isPressed = true;
			isReleaseHandled = false;
			pressTime = Time.realtimeSinceStartup;
			totalDrag = Vector2.zero;
			isFlicked = false;
			return;
		}

		if (!isPressed)
		{
			return;
		}
		isPressed = false;
		isReleaseHandled = true;

		// A touch that moved little is a tap, however long it lasted.
		float tapMove = screenWidth() * TAP_MOVE_RATE;
		if (!isFlicked && Mathf.Abs(totalDrag.x) <= tapMove && Mathf.Abs(totalDrag.y) <= tapMove)
		{
			OnJump();
		}
	}

	/// <summary>
	/// Touch movement since the last message, in screen pixels.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (!isPressed)
		{
			return;
		}
		totalDrag = new Vector2(totalDrag.x + delta.x, totalDrag.y + delta.y);

		if (controllType == ControllType.Liner && delta.x != 0f)
		{
			OnLinerMove(delta.x / screenWidth() * LINER_SCREEN_WIDTH);
		}

		if (isFlicked || Time.realtimeSinceStartup - pressTime > FLICK_TIME)
		{
			return;
		}

		float flickMove = screenWidth() * FLICK_MOVE_RATE;
		if (totalDrag.y >= flickMove && totalDrag.y > Mathf.Abs(totalDrag.x))
		{
			isFlicked = true;
			OnSpecialAttack();
		}
		else if (controllType == ControllType.Flick && Mathf.Abs(totalDrag.x) >= flickMove && Mathf.Abs(totalDrag.x) > Mathf.Abs(totalDrag.y))
		{
			isFlicked = true;
			OnFlickMove(totalDrag.x > 0f ? FLICK_POWER : -FLICK_POWER);
		}
	}

	/// <summary>
	/// A click that came without press messages is a tap.
	/// </summary>
	public void OnClick()
	{
		if (isReleaseHandled)
		{
			isReleaseHandled = false;
			return;
		}
		if (!isPressed)
		{
			OnJump();
		}
	}

	private void OnDisable()
	{
		isPressed = false;
	}

	private static float screenWidth()
	{
		return Mathf.Max(1f, (float)Screen.width);
	}
}
