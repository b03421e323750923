/*
 * Extends the bounded list with one extra object, edgeObj, placed just past the first or last item
 * so that the list and the object scroll as one. Start creates a second UIPanel that copies the
 * scroll view panel's clipping and transform every frame. This panel holds edgeObj while it is
 * detached. When an edge is reached, edgeObj follows the edge item while the user drags. Once the
 * drag ends with edgeObj fully inside the panel's clip area, it is reparented under the list and
 * the placed callback fires. When the offset returns within the list and edgeObj lies outside the
 * index range, it moves back to the panel.
 */
using UnityEngine;

/// <summary>
/// 本体リスト＋余白リストを１つのリストとしてスクロール動作ができるようにする
/// </summary>
public class WrapListExtEdge : ListWrapContent
{
	//======================
	//	[Delegate]
	//======================
	public delegate void OnPlacedEdgeObj();


    //======================
    //	[Field]
    //======================
    GameObject m_edgeObj;
	/// <summary>
	/// Called once each time edgeObj is attached to the list after a drag ends.
	/// </summary>
	OnPlacedEdgeObj m_onPlacedEdgeObj;

	/// <summary>
	/// Created in Start. The edgeObj setter reparents only once this exists, which is why Start
	/// reassigns edgeObj.
	/// </summary>
	UIPanel m_uiPanel;
    /// <summary>
    /// Set when edgeObj is attached under the list; LeaveEdgeObj clears it.
    /// </summary>
    bool m_isAttached;
	/// <summary>
	/// isDragging from the previous move, used to detect the frame on which a drag is released.
	/// </summary>
	bool m_isDraggingLast;


    //======================
    //	[Property]
    //======================
    public GameObject edgeObj
    {
		get{ return m_edgeObj; }
		set
		{
			m_edgeObj = value;
            if (m_edgeObj != null && m_uiPanel != null)
            {
                //ゲームオブジェクトの親の入れ替え時のゲームオブジェクト生存チェックの時に
                //ぽんと配置するだけではダメだったので、外部から置き換えた場合はaddChildで回避
                var panelObj = m_uiPanel.gameObject;
                NGUIGenericFunc.AddChildGameObject(panelObj, m_edgeObj.gameObject);
            }
        }
	}
	public OnPlacedEdgeObj onPlacedEdgeObj { set { m_onPlacedEdgeObj = value; } }



	//======================
	//	[Function]
	//======================

	//本体リストと合体してる余白リストをぺりっと剥がす
	public void LeaveEdgeObj()
	{
		// Acts only while at an edge and while edgeObj is a child of the list.
		if( this.reachEdge != eReachEdge.Illegal && m_edgeObj.transform.parent == transform )
		{
            var panelObj = m_uiPanel.gameObject;
            NGUIGenericFunc.AddChildGameObject(panelObj, edgeObj.gameObject);
			// After edgeObj is removed, the view springs back to the list's own edge.
			ScrollToEdge( reachEdge );
			m_isAttached = false;
		}
	}

	protected override void Start()
	{
		base.Start();
		// The panel is created under the list's grandparent.
		m_uiPanel = NGUITools.AddChild<UIPanel>( transform.parent.parent.gameObject );
		SyncScrollViewPanel();
		// Self-assignment reruns the setter now that m_uiPanel exists, so edgeObj moves into the
		// panel.
		edgeObj = edgeObj;
	}
	protected override void Update()
	{
		// Re-copied every frame so the panel's clipping keeps matching the scroll view's.
		SyncScrollViewPanel();
	}

	protected override void OnMove(UIScrollView scrollView, eReachEdge reachEdge)
	{
		if( edgeObj != null )
		{
			//リスト端に到達した
			if( reachEdge != eReachEdge.Illegal )
			{
				//特定の場合で押出し完了判定.親子の登録が残る場合がある問題対応
				if( m_isAttached )
				{
					//余白リストがオブジェクト配置されていない場合は末尾に配置
					if( m_edgeObj.transform.parent != transform )
					{
						// Re-attaches edgeObj if it has lost its parent under the list while still
						// marked as attached.
						m_edgeObj.gameObject.SetActive(true);
						AddObjToEdge( m_edgeObj.transform, reachEdge );
						scrollView.InvalidateBounds();
					}
				}
				//アンカーの表示判定
				else if( scrollView.isDragging == false && m_isDraggingLast != scrollView.isDragging )
				{
					//押出し判定
					Bounds bound = NGUIMath.CalculateRelativeWidgetBounds( m_edgeObj.transform, true );
					bound.center = m_edgeObj.transform.localPosition;
					// An offset of almost zero means edgeObj's bounds already fit inside the
					// panel's clip area, so it is fully visible.
					Vector3 restriction = m_uiPanel.CalculateConstrainOffset( bound.min, bound.max );
					if( restriction.magnitude <= 0.001f )
					{
						AddObjToEdge( m_edgeObj.transform, reachEdge );
						scrollView.InvalidateBounds();
						m_isAttached = true;

						if( m_onPlacedEdgeObj != null )
						{
							m_onPlacedEdgeObj();
						}
					}
				}
				//ドラッグができる場合、オブジェクトの表示判定
				else
				{
					// While dragging, edgeObj sits one itemSize above the first item or below the
					// last item.
					m_edgeObj.gameObject.SetActive(true);

					//縦スクロール
					if( scrollView.movement == UIScrollView.Movement.Vertical )
					{
						//アイテム先頭 : 本体リスト＋アイテムサイズの位置を自身の位置となる
						if( reachEdge == eReachEdge.Begin )
						{
							Transform edge = GetEdgeObject(reachEdge);
							m_edgeObj.transform.localPosition = edge.localPosition;
							m_edgeObj.transform.localPosition += new Vector3( 0, itemSize );
						}
						//アイテム終端 : 本体リスト－アイテムサイズの位置を自身の位置となる
						else if( reachEdge == eReachEdge.End )
						{
							Transform edge = GetEdgeObject(reachEdge);
							m_edgeObj.transform.localPosition = edge.localPosition;
							m_edgeObj.transform.localPosition -= new Vector3( 0, itemSize );
						}
					}
				}
			}
			//アイテム位置合致 : 余白リストを初期位置に戻す必要性があるかチェック
			else
			{
				//余白リストが本体リストと合致している場合
				if( m_edgeObj.transform.parent == transform )
				{
					//リストを逸脱していたら余白リストを切り離し
					float beginPosY = -beginIndex*itemSize;
					float endPosY = -endIndex*itemSize;
					if( beginPosY < m_edgeObj.transform.localPosition.y || m_edgeObj.transform.localPosition.y < endPosY )
					{
						var panelObj = m_uiPanel.gameObject;
						NGUIGenericFunc.AddChildGameObject(panelObj, m_edgeObj.gameObject);
                    }
				}
			}

			// Stored for the release check on the next move.
			m_isDraggingLast = scrollView.isDragging;
		}

		//共通処理
		if( m_onMoveEvent != null ) m_onMoveEvent( scrollView, reachEdge );
	}

	void AddObjToEdge( Transform addObj, eReachEdge edge )
	{
		//アイテム先頭
		Vector3 vpos = m_edgeObj.transform.localPosition;
		Transform node = GetEdgeObject(edge);
		if( scrollView.movement == UIScrollView.Movement.Vertical )
		{
            //先頭追加
            if (edge == eReachEdge.Begin)
            {
                // One itemSize above the first item's position.
                vpos.y = node.localPosition.y + itemSize;
            }
            //末尾加算
            else if (edge == eReachEdge.End)
            {
                vpos.y = node.localPosition.y - itemSize;
            }
		}

		//リストオブジェクトに所属 & 余白リストはアクティブ true に
		var node_go = this.gameObject;
		// The object is reparented first, then positioned, so vpos is applied in the list's local
		// space.
		NGUIGenericFunc.AddChildGameObject(node_go, addObj.gameObject);
        m_edgeObj.gameObject.SetActive(true);
		addObj.localPosition = vpos;
	}

	/// <summary>
	/// The panel copies clip settings and transform from the scroll view's panel so the two clip
	/// identically.
	/// </summary>
	void SyncScrollViewPanel()
	{
		m_uiPanel.clipping = scrollView.panel.clipping;
		m_uiPanel.clipSoftness = scrollView.panel.clipSoftness;
		m_uiPanel.clipOffset = scrollView.panel.clipOffset;
		m_uiPanel.baseClipRegion = scrollView.panel.baseClipRegion;

		m_uiPanel.transform.localPosition = scrollView.panel.transform.localPosition;
		m_uiPanel.transform.localScale = scrollView.panel.transform.localScale;
		m_uiPanel.transform.localRotation = scrollView.panel.transform.localRotation;
	}
}
