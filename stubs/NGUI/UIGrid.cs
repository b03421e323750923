// Stand-in for NGUI (Tasharen Entertainment): UIGrid and UIWrapContent, which lay their children out on a cell size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;
	public System.Comparison<Transform> onCustomSort;

	/// <summary>Asks for a Reposition on the next Update.</summary>
	public bool repositionNow
	{
		set
		{
			if (value) enabled = true;
		}
	}

	List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
		}

		if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
		{
			if (sorting == Sorting.Alphabetic) StableSort(list, SortByName);
			else if (sorting == Sorting.Horizontal) StableSort(list, SortHorizontal);
			else if (sorting == Sorting.Vertical) StableSort(list, SortVertical);
			else if (onCustomSort != null) StableSort(list, onCustomSort);
		}
		return list;
	}

	static void StableSort(List<Transform> list, System.Comparison<Transform> cmp)
	{
		// List.Sort is not stable; equal items keep their sibling order here.
		List<KeyValuePair<int, Transform>> indexed = new List<KeyValuePair<int, Transform>>();
		for (int i = 0; i < list.Count; i++) indexed.Add(new KeyValuePair<int, Transform>(i, list[i]));
		indexed.Sort((a, b) =>
		{
			int c = cmp(a.Value, b.Value);
			return c != 0 ? c : a.Key.CompareTo(b.Key);
		});
		for (int i = 0; i < list.Count; i++) list[i] = indexed[i].Value;
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>
	/// Names are compared ordinally here, so upper case sorts before lower case; NGUI's own
	/// SortByName uses string.Compare, which is culture-aware and can order names that differ in
	/// case or accents differently.
	/// </summary>
	static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
	internal static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	internal static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	/// <summary>Lays the children out, row by row (or column by column), from the pivot corner.</summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		ResetPosition(list);
		if (onReposition != null) onReposition();
	}

	void ResetPosition(List<Transform> list)
	{
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;

		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			float depth = pos.z;

			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0) pos.x = Mathf.RoundToInt(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0) pos.y = Mathf.RoundToInt(pos.y / cellHeight) * cellHeight;
			}
			else
			{
				pos = (arrangement == Arrangement.Horizontal)
					? new Vector3(cellWidth * x, -cellHeight * y, depth)
					: new Vector3(cellWidth * y, -cellHeight * x, depth);
			}
			t.localPosition = pos;

			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float fx, fy;
			if (arrangement == Arrangement.Horizontal)
			{
				fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
				fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
			}
			else
			{
				fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
				fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
			}

			for (int i = 0; i < list.Count; ++i)
			{
				Transform t = list[i];
				Vector3 pos = t.localPosition;
				pos.x -= fx;
				pos.y -= fy;
				t.localPosition = pos;
			}
		}
	}
}

/// <summary>
/// Children that scroll outside the clip area are only moved, never switched off, in this stub;
/// NGUI's UIWrapContent deactivates them when its cullContent option is on, which is its default.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public int minIndex = 0;
	public int maxIndex = 0;

	Transform mTrans;
	UIPanel mPanel;
	UIScrollView mScroll;
	bool mHorizontal = false;
	bool mFirstTime = true;
	List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null && mPanel != null) mPanel.onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
		if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
		else mChildren.Sort(UIGrid.SortVertical);
		ResetChildPositions();
	}

	bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = NGUITools.Existing<UIScrollView>(mPanel);
		if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScroll == null) return false;
		if (mScroll.movement == UIScrollView.Movement.Horizontal) mHorizontal = true;
		else if (mScroll.movement == UIScrollView.Movement.Vertical) mHorizontal = false;
		else return false;
		return true;
	}

	void ResetChildPositions()
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>Moves children that left the clip area by one full wrap to the other end, as NGUI does.</summary>
	void WrapContent()
	{
		if (mPanel == null || mTrans == null) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		if (extents <= 0f) return;

		// Centre of the clip area in this object's space.
		Vector4 clip = mPanel.finalClipRegion;
		Vector3 offset = NGUIMath.PositionIn(mTrans, mPanel.transform);
		Vector3 center = new Vector3(clip.x - offset.x, clip.y - offset.y, 0f);
		bool allWithinRange = true;
		float ext2 = extents * 2f;

		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			if (t == null) continue;
			// Along the grid's axis: a child past either edge moves a whole span to the other side.
			float distance = mHorizontal ? t.localPosition.x - center.x : t.localPosition.y - center.y;
			float shift = distance < -extents ? ext2 : (distance > extents ? -ext2 : 0f);
			if (shift != 0f)
			{
				Vector3 pos = t.localPosition;
				if (mHorizontal) pos.x += shift; else pos.y += shift;
				int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i);
				}
				else allWithinRange = false;
			}
			else if (mFirstTime) UpdateItem(t, i);
		}
		if (mScroll != null)
		{
			mScroll.restrictWithinPanel = !allWithinRange;
			mScroll.InvalidateBounds();
		}
	}

	/// <summary>Called for each child moved to a new slot; ListWrapContent works out the item from its position.</summary>
	protected virtual void UpdateItem(Transform item, int index) { }
}
