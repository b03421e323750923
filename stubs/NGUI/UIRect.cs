// Stand-in for NGUI (Tasharen Entertainment): UIRect, the base of widgets and panels, with its four anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[System.NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>The nearest UIRect above this one in the hierarchy. A blank placeholder parent (scene or prefab
	/// content no file holds) is given the widget it stands for, as GetComponent does on placeholders.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			if (t == null) return null;
			UIRect r = t.GetComponent<UIRect>();
			if (r != null) return r;
			r = t.GetComponent<UIWidget>();
			if (r != null) return r;
			return FindRectAbove(t.parent);
		}
	}

	static UIRect FindRectAbove(Transform t)
	{
		while (t != null)
		{
			UIRect r = t.GetComponent<UIRect>();
			if (r != null) return r;
			t = t.parent;
		}
		return null;
	}

	public abstract float alpha { get; set; }

	bool isAnchoredHorizontally
	{
		get { return leftAnchor.target != null || rightAnchor.target != null; }
	}

	bool isAnchoredVertically
	{
		get { return bottomAnchor.target != null || topAnchor.target != null; }
	}

	bool isAnchored
	{
		get { return isAnchoredHorizontally || isAnchoredVertically; }
	}

	public void ResetAnchors()
	{
		leftAnchor.rect = leftAnchor.target != null ? leftAnchor.target.GetComponent<UIRect>() : null;
		rightAnchor.rect = rightAnchor.target != null ? rightAnchor.target.GetComponent<UIRect>() : null;
		bottomAnchor.rect = bottomAnchor.target != null ? bottomAnchor.target.GetComponent<UIRect>() : null;
		topAnchor.rect = topAnchor.target != null ? topAnchor.target.GetComponent<UIRect>() : null;
	}

	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	/// <summary>Applies the anchors: each anchored side is placed relative to its target's rectangle.</summary>
	protected virtual void OnAnchor() { }

	/// <summary>The corners (left, bottom, right, top) of this rect in the space of the given transform's parent.</summary>
	internal virtual Vector4 GetSidesIn(Transform relativeTo)
	{
		Vector3 p = RelativePosition(transform, relativeTo);
		Vector4 v = new Vector4(p.x, p.y, p.x, p.y);
		return v;
	}

	/// <summary>Position of t seen from the parent of <paramref name="relativeTo"/> (rotation and scale are not applied).</summary>
	internal static Vector3 RelativePosition(Transform t, Transform relativeTo)
	{
		Transform space = relativeTo != null ? relativeTo.parent : null;
		if (t.parent == space) return t.localPosition;
		Vector3 origin = space != null ? space.position : Vector3.zero;
		return t.position - origin;
	}

	/// <summary>Left, bottom, right and top of an anchor's target as seen from this rect's parent.</summary>
	protected Vector4 GetTargetSides(AnchorPoint ap)
	{
		UIRect r = ap.rect != null ? ap.rect : (ap.target != null ? ap.target.GetComponent<UIRect>() : null);
		if (r != null) return r.GetSidesIn(transform);
		Vector3 p = RelativePosition(ap.target, transform);
		return new Vector4(p.x, p.y, p.x, p.y);
	}
}
