/*
 * Extends NGUI's wrap content so a small, recycled pool of child items can stand for a bounded
 * list running from beginIndex to endIndex. Each time the panel moves, OnMove compares the clip
 * offset with the limits from GetValidClipOffsetRange. Past either limit, it stops looping, hides
 * children outside the index range and raises the reach-edge callback when the edge changes. Back
 * inside the limits, it restores looping so the base class recycles items again. UpdateItem
 * converts the base class's pool slot into a real list index and forwards both values. Only
 * vertical movement is computed.
 */
using UnityEngine;

/// <summary>
/// リストのシーケンシャルスクロールを実現する為の拡張クラス
/// </summary>
public class ListWrapContent : UIWrapContent
{
	//======================
	//	[Enum]
	//======================
	public enum eReachEdge
	{
		/// <summary>
		/// Illegal means the clip offset is inside both limits, so no edge has been reached.
		/// </summary>
		Illegal = -1,
		Begin,
		End,
	}
	

	//======================
	//	[Delegate]
	//======================
	public delegate void OnMoveEvent( UIScrollView scrollView, eReachEdge reachEdge );
	public delegate void OnReachEdgeEvent( eReachEdge reachEdge );
	/// <summary>
	/// index is the child slot passed by the base class; realIndex is the item's position in the
	/// whole list.
	/// </summary>
	public delegate void OnUpdateItemEvent( Transform item, int index, int realIndex );



	//======================
	//	[Field]
	//======================
	protected OnMoveEvent m_onMoveEvent;
	protected OnUpdateItemEvent m_onUpdateItemEvent;
	protected OnReachEdgeEvent m_onReachEdgeEvent;

	/// <summary>
	/// While true, the base class recycles children. OnMove switches this through EnableLoop and
	/// DisableLoop.
	/// </summary>
	bool m_isEnableLoop = true;
	/// <summary>
	/// Edge state from the previous OnMove call. It is compared against the new state so the
	/// reach-edge callback fires once per arrival rather than every frame.
	/// </summary>
	eReachEdge m_reachEdge = eReachEdge.Illegal;

	/// <summary>
	/// Both bounds are inclusive, so existCount for 0..9 is 10.
	/// </summary>
	int m_beginIndex;
	int m_endIndex;

    private UIScrollView m_scrollView = null;


	//======================
	//	[Property]
	//======================
	public OnMoveEvent onMoveEvent { set { m_onMoveEvent = value; } }
	public OnUpdateItemEvent onUpdateItemEvent { set { m_onUpdateItemEvent = value; } }
	public OnReachEdgeEvent onReachEdgeEvent { set { m_onReachEdgeEvent = value; } }

	public bool isEnableLoop { get { return m_isEnableLoop; } set { m_isEnableLoop = value; } }

	//スクロールリストとして生成されるリストの先頭インデックス
	public int beginIndex { get { return m_beginIndex; } set{ m_beginIndex = value; } }
	//スクロールリストとして生成されるリストの終端インデックス
	public int endIndex{ get { return m_endIndex; } set{ m_endIndex = value; } }
	//生成数
	public int existCount { get { return endIndex-beginIndex+1; } }

	//何処かの端まで移動済みか
	public eReachEdge reachEdge { get { return m_reachEdge; } private set { m_reachEdge = value; } }
	//バインドされているスクロールビュー
	public UIScrollView scrollView
	{
		get
		{
			// Looked up on first access and then cached.
			if( m_scrollView == null ) m_scrollView = NGUITools.FindInParents<UIScrollView>( gameObject );
			return m_scrollView;
		}
	}



	//======================
	//	[Function]
	//======================

	protected override void Start()
	{
		base.Start();
	}
	protected virtual void Update()
	{
	}

	/// <summary>
	/// Maps a list boundary onto the child pool by modulo. C# % keeps the dividend's sign, so a
	/// negative result is shifted up: with 5 children and beginIndex -3, -3 % 5 is -3, and adding 5
	/// gives child 2. At least one child is required because the modulo divides by childCount.
	/// Returns null for Illegal.
	/// </summary>
	public Transform GetEdgeObject( eReachEdge edge )
	{
		if( edge != eReachEdge.Illegal )
		{
			int index = 0;
			if( edge == eReachEdge.Begin ) index = beginIndex % transform.childCount;
			else if( edge == eReachEdge.End ) index = endIndex % transform.childCount;

			if( index < 0 ) index += transform.childCount;
			return transform.GetChild(index);
		}
		return null;
	}

	/** 指定位置へクリッピング領域移動 */
	public void ScrollToEdge( eReachEdge edge )
	{
		// Corner 0 holds the top limit and corner 2 the bottom limit; only their y values are used
		// here.
		Vector2[] clipOffsetRangeRange = GetValidClipOffsetRange();
		Vector3 vpos = scrollView.transform.localPosition;
		if( scrollView.movement == UIScrollView.Movement.Vertical )
		{
			if( edge == eReachEdge.Begin ) vpos.y = clipOffsetRangeRange[0].y;
			else if( edge == eReachEdge.End ) vpos.y = clipOffsetRangeRange[2].y;
		}
		else if( scrollView.movement == UIScrollView.Movement.Horizontal )
		{
		}
		// NGUI's scroll view moves its transform opposite to the clip offset, so the clip-offset
		// limit is negated to get the target position before springing there.
		SpringPanel.Begin( scrollView.gameObject, vpos*-1f, 20 );
	}

	//クリッピング領域移動通知
	protected override void OnMove(UIPanel panel)
	{
		//有効限界範囲情報取得
		Vector2[] clipOffsetRange = GetValidClipOffsetRange();

		// Begin when the clip offset rises above the top limit; End when it falls below the bottom
		// limit.
		eReachEdge reachEdge = eReachEdge.Illegal;

		//縦スクロール
		if( scrollView.movement == UIScrollView.Movement.Vertical )
		{
			//端限界範囲
			if( clipOffsetRange[0].y < panel.clipOffset.y ) reachEdge = eReachEdge.Begin;
			else if( clipOffsetRange[2].y > panel.clipOffset.y ) reachEdge = eReachEdge.End;
		}
		//横スクロール
		else if( scrollView.movement == UIScrollView.Movement.Horizontal )
		{
		}

		//枠外に出たら
		if( reachEdge != eReachEdge.Illegal )
		{
			//無限ループを無効にして、特定のアイテム位置を可視化不可能に
			if( isEnableLoop )
			{
				// Turning the loop off enables restrictWithinPanel and a spring drag effect, so
				// the view bounces back instead of wrapping.
				DisableLoop();

				//ループオフの表示範囲外を非表示
				for( int i=0; i<transform.childCount; i++ )
				{
					Transform child = transform.GetChild(i);
					if( child.gameObject.activeSelf )
					{
						// Assumes item i sits at y = -i * itemSize. For example, itemSize 60 and y
						// -180 give index 3; the cast truncates toward zero.
						int index = (int)( -child.localPosition.y / itemSize );
						if( endIndex < index || index < beginIndex ) child.gameObject.SetActive(false);
					}
				}
			}

			//イベント通知
			if( reachEdge != this.reachEdge )
			{
				// Fires only when the edge differs from the previous call's, so holding at an edge
				// does not repeat the callback.
				if( m_onReachEdgeEvent != null ) m_onReachEdgeEvent(reachEdge);
			}
		}
		//アイテム位置合致
		else
		{
			//無限ループを有効に
			 EnableLoop();
		}

		//ループ有効時はNGUI的なアイテム報告
		if( isEnableLoop ) base.OnMove( panel );
		// Stored after the comparison above, so the next call compares against this frame's
		// result.
		this.reachEdge = reachEdge;
		OnMove( scrollView, reachEdge );
	}

	//アイテム更新通知
	protected override void UpdateItem(Transform item, int index)
	{
		//実index値を更新
		//※NGUIのUIWrapContent.ItemSizeをベースにして、マイナスがindexを出力していることが前提
		int wrapNum = transform.childCount;
		// Flooring picks the wrap cycle; with 5 children and itemSize 60, y -700 gives cycle 2,
		// so realIndex = 10 + index.
		int realIndex = Mathf.FloorToInt( item.transform.localPosition.y / ( -itemSize * wrapNum ) ) * wrapNum + index;
		// Forwarded to the virtual overload so subclasses and the item callback receive both
		// indices.
		UpdateItem( item, index, realIndex );
	}

	/// <summary>
	/// Default hook that raises onMoveEvent; WrapListExtEdge replaces it with its own handling.
	/// </summary>
	protected virtual void OnMove( UIScrollView scrollView, eReachEdge reachEdge )
	{
		if( m_onMoveEvent != null ) m_onMoveEvent( scrollView, reachEdge );
	}
	protected virtual void UpdateItem( Transform item, int index, int realIndex )
	{
		if( m_onUpdateItemEvent != null ) m_onUpdateItemEvent( item, index, realIndex );
	}

	
	/// <summary>
	/// Loop mode gives free momentum with no panel restriction, letting the base class wrap
	/// children endlessly.
	/// </summary>
	void EnableLoop()
	{
		isEnableLoop = true;
		scrollView.restrictWithinPanel = false;
		scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
	}
	void DisableLoop()
	{
		isEnableLoop = false;
		scrollView.restrictWithinPanel = true;
		scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
	}

	/// <summary>
	/// Derives the allowed clip-offset area from one item's bounds (child 0), centred at zero. The
	/// area is shrunk by half the clip size, widened by the clip softness, then stretched by the
	/// index range. Example: a 60-high item with a 300-high clip gives bottom -30+150=120 and top
	/// 30-150=-120. With beginIndex 0 and endIndex 9, top stays -120 and bottom becomes
	/// 120-540=-420. Returns null when there is no scroll view or the bounds are flat.
	/// </summary>
	protected Vector2[] GetValidClipOffsetRange()
	{
		if( scrollView == null ) return null;

		//ワークデータ
		Transform topObj = transform.GetChild(0);
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds( topObj, true );
		// Zeroing the centre keeps only the item's size, not where that child currently sits.
		bound.center = Vector3.zero;

		//有効範囲情報生成
		if( bound.min.x == bound.max.x || bound.min.y == bound.max.y ) return null;

		//最低限移動の場合はクリッピングバッファ
		Vector4 clipRegion = scrollView.panel.finalClipRegion;
		float halfWidth = clipRegion.z * 0.5f;
		float halfHeight = clipRegion.w * 0.5f;
		var left = bound.min.x + halfWidth;
		var right = bound.max.x - halfWidth;
		var bottom = bound.min.y + halfHeight;
		var top = bound.max.y - halfHeight;

		//ソフトクリッピング
		if( scrollView.panel.clipping == UIDrawCall.Clipping.SoftClip ) 
		{
			left -= scrollView.panel.clipSoftness.x;
			right += scrollView.panel.clipSoftness.x;
			bottom -= scrollView.panel.clipSoftness.y;
			top += scrollView.panel.clipSoftness.y;
		}

		//リストの最大最小値範囲に収める
		if( scrollView.movement == UIScrollView.Movement.Vertical )
		{
			top -= itemSize*this.beginIndex;
			bottom -= itemSize*this.endIndex;
		}
		else if( scrollView.movement == UIScrollView.Movement.Horizontal )
		{
		}


		//押し出し方向に合致した範囲情報を返す
		Vector4 scrollClipOffset = scrollView.panel.baseClipRegion;
		// Corner order matters: callers read index 0 for the top limit and index 2 for the bottom
		// limit.
		return new Vector2[]
		{
			new Vector2( left+scrollClipOffset.x, top+scrollClipOffset.y ),	//Upper Left
			new Vector2( right+scrollClipOffset.x, top+scrollClipOffset.y ),	//Upper Right
			new Vector2( left+scrollClipOffset.x, bottom+scrollClipOffset.y ),	//Bottom Left
			new Vector2( right+scrollClipOffset.x, bottom+scrollClipOffset.y ),	//Bottom Right
		};
	}

}
