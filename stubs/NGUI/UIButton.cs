// Stand-in for NGUI (Tasharen Entertainment): UIWidgetContainer, UIButtonColor, UIButton, UIButtonScale, UIEventTrigger and UIPlaySound.
// They react to the UICamera messages (OnHover, OnPress, OnClick) the way NGUI's do; colours, sprites and scales change at once (no tweening).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button behaviour driven by OnHover, OnPress and OnClick messages: UIButtonColor recolours the
/// widget on tweenTarget per state, UIButton adds per-state sprites and click delegates, and the
/// other classes scale, fire delegates or play sounds.
/// </summary>
public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	// Null means "this object", as in NGUI; not serialized, so the engine does not fill it with a placeholder.
	[System.NonSerialized] public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;

	[System.NonSerialized] protected Color mDefaultColor;
	[System.NonSerialized] protected bool mInitDone = false;
	[System.NonSerialized] protected UIWidget mWidget;
	[System.NonSerialized] protected State mState = State.Normal;

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	/// <summary>Takes the widget's colour at the first event as the normal colour.</summary>
	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = NGUITools.Existing<UIWidget>(tweenTarget);
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
	}

	protected virtual void OnEnable()
	{
		if (mInitDone) OnHover(false);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && mState != State.Normal) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		if (mState != State.Pressed) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		Color c;
		switch (mState)
		{
			case State.Hover: c = hover; break;
			case State.Pressed: c = pressed; break;
			case State.Disabled: c = disabledColor; break;
			default: c = mDefaultColor; break;
		}
		if (mWidget != null) mWidget.color = c;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[System.NonSerialized] UISprite mSprite;

	/// <summary>As in NGUI: enabled and its collider enabled (an object with no collider counts as enabled).</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = NGUITools.Existing<Collider>(this);
			if (col != null) return col.enabled;
			return true;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = NGUITools.Existing<Collider>(this);
			if (col != null)
			{
				col.enabled = value;
				SetState(value ? State.Normal : State.Disabled, false);
			}
			else
			{
				enabled = value;
			}
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	protected override void OnEnable()
	{
		if (isEnabled)
		{
			if (mInitDone) OnHover(false);
		}
		else SetState(State.Disabled, true);
	}

	/// <summary>The tap: runs the onClick delegates with UIButton.current set, unless the button is disabled.</summary>
	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		switch (state)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
			case State.Pressed: SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
			case State.Disabled: SetSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite); break;
		}
	}

	void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}

/// <summary>
/// NGUI's UIButtonScale also scales on hover; this stub has no hover scale and reacts only to
/// presses.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	// Null means "this object", as in NGUI; not serialized, so the engine does not fill it with a placeholder.
	[System.NonSerialized] public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mStarted = false;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnDisable()
	{
		if (mStarted && tweenTarget != null) tweenTarget.localScale = mScale;
	}

	bool Usable()
	{
		if (!enabled) return false;
		UIButton btn = NGUITools.Existing<UIButton>(this);
		return btn == null || btn.isEnabled;
	}

	void OnPress(bool isPressed)
	{
		if (!Usable()) return;
		if (!mStarted) Start();
		if (tweenTarget == null) return;
		tweenTarget.localScale = isPressed
			? new Vector3(mScale.x * pressed.x, mScale.y * pressed.y, mScale.z * pressed.z)
			: mScale;
	}
}

/// <summary>
/// Only onClick is kept here, while NGUI's UIEventTrigger also has delegate lists for hover, press,
/// select and other events.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

/// <summary>
/// This stub plays only on click; NGUI's UIPlaySound has a trigger setting that can also choose
/// hover, press or release.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick()
	{
		if (!enabled) return;
		UIButton btn = NGUITools.Existing<UIButton>(this);
		if (btn == null || btn.isEnabled) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
