// Stand-in for NGUI (Tasharen Entertainment): UIWidget, a rectangle with colour, depth, size and pivot (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// As in NGUI, changing the pivot keeps the widget where it is on screen.
			Vector2 before = pivotOffset;
			mPivot = value;
			Vector2 after = pivotOffset;
			Vector3 pos = transform.localPosition;
			pos.x += (after.x - before.x) * mWidth;
			pos.y += (after.y - before.y) * mHeight;
			transform.localPosition = pos;
		}
	}

	/// <summary>The pivot as fractions: x 0 left to 1 right, y 0 bottom to 1 top.</summary>
	internal Vector2 pivotOffset
	{
		get { return GetPivotOffset(mPivot); }
	}

	internal static Vector2 GetPivotOffset(Pivot pv)
	{
		float x = 0.5f, y = 0.5f;
		if (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) x = 0f;
		else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) x = 1f;
		if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) y = 1f;
		else if (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) y = 0f;
		return new Vector2(x, y);
	}

	const int minWidth = 2;
	const int minHeight = 2;

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(minWidth, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(minHeight, value); }
	}

	public int depth
	{
		get { return mDepth; }
		// Only stores the value; in NGUI a change also takes the widget out of its panel and adds
		// it back, so the drawing order follows the new depth.
		set { mDepth = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	internal Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	internal override Vector4 GetSidesIn(Transform relativeTo)
	{
		Vector3 p = RelativePosition(transform, relativeTo);
		// Only this widget's own localScale is applied, not parent scale or any rotation; NGUI's
		// GetSides transforms the widget's four world corners into the other transform's space.
		Vector3 s = transform.localScale;
		Vector2 po = pivotOffset;
		float left = p.x - po.x * mWidth * s.x;
		float bottom = p.y - po.y * mHeight * s.y;
		return new Vector4(left, bottom, left + mWidth * s.x, bottom + mHeight * s.y);
	}

	protected override void OnAnchor()
	{
		Vector2 po = pivotOffset;
		Vector3 pos = transform.localPosition;
		float left = pos.x - po.x * mWidth;
		float bottom = pos.y - po.y * mHeight;
		float right = left + mWidth;
		float top = bottom + mHeight;

		if (leftAnchor.target != null) { Vector4 s = GetTargetSides(leftAnchor); left = Mathf.Lerp(s.x, s.z, leftAnchor.relative) + leftAnchor.absolute; }
		if (rightAnchor.target != null) { Vector4 s = GetTargetSides(rightAnchor); right = Mathf.Lerp(s.x, s.z, rightAnchor.relative) + rightAnchor.absolute; }
		if (bottomAnchor.target != null) { Vector4 s = GetTargetSides(bottomAnchor); bottom = Mathf.Lerp(s.y, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
		if (topAnchor.target != null) { Vector4 s = GetTargetSides(topAnchor); top = Mathf.Lerp(s.y, s.w, topAnchor.relative) + topAnchor.absolute; }

		int w = Mathf.Max(minWidth, Mathf.RoundToInt(right - left));
		int h = Mathf.Max(minHeight, Mathf.RoundToInt(top - bottom));
		mWidth = w;
		mHeight = h;
		pos.x = left + po.x * w;
		pos.y = bottom + po.y * h;
		transform.localPosition = pos;
	}

	/// <summary>Snaps position to whole pixels and scale to whole units, as NGUI does for a plain widget.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		transform.localPosition = pos;
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3((ls.x < 0f ? -1f : 1f), (ls.y < 0f ? -1f : 1f), 1f);
	}
}
