// Stand-in for NGUI (Tasharen Entertainment): UIScrollView, SpringPanel, UIDragScrollView and UICenterOnChild.
// The scroll view moves its panel and the panel's clip offset the opposite way, as NGUI does; there is no drag input.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	// Most scroll views have no bars: not serialized, so the engine does not put placeholder bars into the content.
	[System.NonSerialized] public UIProgressBar horizontalScrollBar;
	[System.NonSerialized] public UIProgressBar verticalScrollBar;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	[System.NonSerialized] internal UICenterOnChild centerOnChild = null;

	UIPanel mPanel;
	bool mPressed = false;
	bool mDragStarted = false;
	bool mCalculatedBounds = false;
	bool mIgnoreCallbacks = false;
	Bounds mBounds;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(transform);
			}
			return mPanel;
		}
	}

	public bool isDragging
	{
		get { return mPressed && mDragStarted; }
	}

	/// <summary>The box around the content's widgets in the scroll view's own space (kept until invalidated).</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	internal bool canMoveHorizontally
	{
		get
		{
			// Custom never counts as movable here; NGUI also allows an axis under Custom when that
			// axis of its customMovement vector is not zero.
			return movement == Movement.Horizontal || movement == Movement.Unrestricted;
		}
	}

	internal bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted;
		}
	}

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (!mIgnoreCallbacks)
		{
			mIgnoreCallbacks = true;
			try
			{
				float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
				float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
				SetDragAmount(x, y, false);
			}
			finally
			{
				mIgnoreCallbacks = false;
			}
		}
	}

	public void InvalidateBounds()
	{
		mCalculatedBounds = false;
	}

	void DisableSpring()
	{
		SpringPanel sp = NGUITools.Existing<SpringPanel>(this);
		if (sp != null) sp.enabled = false;
	}

	bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
		// Both axes of the offset are used even when the view cannot move on one of them; NGUI
		// zeroes the x or y offset for an axis that the movement does not allow.
		if (constraint.sqrMagnitude > 0.1f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				Vector3 pos = transform.localPosition + constraint;
				pos.x = Mathf.RoundToInt(pos.x);
				pos.y = Mathf.RoundToInt(pos.y);
				SpringPanel.Begin(mPanel.gameObject, pos, 8f);
			}
			else
			{
				MoveRelative(constraint);
			}
			return true;
		}
		return false;
	}

	/// <summary>Moves the view so that x (0 left, 1 right) and y (0 top, 1 bottom) of the content are in view.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		DisableSpring();

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= mPanel.clipSoftness.x;
			right += mPanel.clipSoftness.x;
			bottom -= mPanel.clipSoftness.y;
			top += mPanel.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		Vector3 pos = transform.localPosition;
		Vector2 offset = mPanel.clipOffset;
		if (canMoveHorizontally)
		{
			pos.x += clip.x - ox;
			offset.x += ox - clip.x;
		}
		if (canMoveVertically)
		{
			pos.y += clip.y - oy;
			offset.y += oy - clip.y;
		}
		transform.localPosition = pos;
		mPanel.clipOffset = offset;

		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Shows the content from its pivot corner (top-left by default).</summary>
	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		mCalculatedBounds = false;
		Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>Moves the view to where the scroll bars say.</summary>
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		mIgnoreCallbacks = true;
		try
		{
			mCalculatedBounds = false;
			Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
			float x = horizontalScrollBar != null ? horizontalScrollBar.value : pv.x;
			float y = verticalScrollBar != null ? verticalScrollBar.value : 1f - pv.y;
			SetDragAmount(x, y, false);
			UpdateScrollbars(true);
		}
		finally
		{
			mIgnoreCallbacks = false;
		}
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	/// <summary>Sets the scroll bars' value (and bar size) from where the view is over the content.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null) return;
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		if (recalculateBounds) mCalculatedBounds = false;

		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;

		bool before = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		try
		{
			// Only each bar's value is set here; NGUI also sets a UIScrollBar's barSize to the
			// share of the content that is in view.
			if (horizontalScrollBar != null && b.max.x > b.min.x)
			{
				UpdateBar(horizontalScrollBar, b.min.x, b.max.x, clip.x - hx, clip.x + hx, false);
			}
			if (verticalScrollBar != null && b.max.y > b.min.y)
			{
				UpdateBar(verticalScrollBar, b.min.y, b.max.y, clip.y - hy, clip.y + hy, true);
			}
		}
		finally
		{
			mIgnoreCallbacks = before;
		}
	}

	static void UpdateBar(UIProgressBar bar, float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
	{
		float contentSize = contentMax - contentMin;
		float viewSize = viewMax - viewMin;
		float contentPadding = Mathf.Max(0f, contentSize - viewSize);
		float value;
		if (contentPadding <= 0f) value = 0f;
		else if (inverted) value = Mathf.Clamp01((contentMax - viewMax) / contentPadding);
		else value = Mathf.Clamp01((viewMin - contentMin) / contentPadding);

		bar.value = value;
	}

	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			mPanel.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	internal void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (!pressed)
		{
			mDragStarted = false;
			if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds(false);
			if (centerOnChild != null) centerOnChild.Recenter();
		}
		else
		{
			DisableSpring();
		}
	}

	internal void Drag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
		}
		// The delta is used as a local offset just as it comes; NGUI instead casts the touch into
		// the panel's plane, turns that world movement into local space and keeps momentum for
		// after release.
		Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		MoveRelative(move);
		if (restrictWithinPanel && dragEffect == DragEffect.None) RestrictWithinBounds(true);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	UIScrollView mDrag;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		mDrag = NGUITools.Existing<UIScrollView>(this);
	}

	void Update()
	{
		AdvanceTowardsPosition();
	}

	void AdvanceTowardsPosition()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		if (mDrag == null) mDrag = NGUITools.Existing<UIScrollView>(this);

		float delta = RealTime.deltaTime;
		bool trigger = false;
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);

		// Snaps once the squared distance to the target is under 0.01; NGUI derives its threshold
		// from the squared distance at the start of the spring rather than using a fixed one.
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			trigger = true;
		}
		transform.localPosition = after;

		Vector3 offset = after - before;
		if (mPanel != null)
		{
			Vector2 cr = mPanel.clipOffset;
			cr.x -= offset.x;
			cr.y -= offset.y;
			mPanel.clipOffset = cr;
		}
		if (mDrag != null) mDrag.UpdateScrollbars(false);

		if (trigger && onFinished != null)
		{
			onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	// Null means "the scroll view above", as in NGUI; not serialized, so the engine does not fill it with a placeholder.
	[System.NonSerialized] public UIScrollView scrollView;

	void OnEnable()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
	}

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag(delta);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void Start()
	{
		Recenter();
	}

	void OnEnable()
	{
		if (mScrollView != null)
		{
			mScrollView.centerOnChild = this;
			Recenter();
		}
	}

	void OnDisable()
	{
		if (mScrollView != null && mScrollView.centerOnChild == this) mScrollView.centerOnChild = null;
	}

	bool CacheScrollView()
	{
		if (mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (mScrollView == null) return false;
			mScrollView.centerOnChild = this;
		}
		return mScrollView.panel != null;
	}

	/// <summary>Centres the active child closest to the middle of the clip area.</summary>
	public void Recenter()
	{
		if (!CacheScrollView()) return;
		UIPanel panel = mScrollView.panel;
		Vector4 clip = panel.finalClipRegion;
		Vector3 center = new Vector3(clip.x, clip.y, 0f);

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			// Children are compared in the panel's space with no regard to drag momentum; NGUI
			// compares world positions and also weighs momentum, so a quick flick can move on to a
			// neighbouring child.
			Vector3 p = NGUIMath.PositionIn(t, panel.transform);
			float dx = p.x - center.x, dy = p.y - center.y;
			float sqr = dx * dx + dy * dy;
			if (sqr < min)
			{
				min = sqr;
				closest = t;
			}
		}
		CenterOn(closest, center);
	}

	public void CenterOn(Transform target)
	{
		if (!CacheScrollView()) return;
		Vector4 clip = mScrollView.panel.finalClipRegion;
		CenterOn(target, new Vector3(clip.x, clip.y, 0f));
	}

	void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null)
		{
			Transform panelTrans = mScrollView.panel.transform;
			mCenteredObject = target.gameObject;

			Vector3 cp = NGUIMath.PositionIn(target, panelTrans);
			Vector3 localOffset = cp - panelCenter;
			if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
			if (!mScrollView.canMoveVertically) localOffset.y = 0f;
			localOffset.z = 0f;

			SpringPanel.Begin(panelTrans.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
		}
		else mCenteredObject = null;

	}
}
