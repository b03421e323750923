/*
 * Runs popup transitions one at a time. Push, Replace, Pop and Clear change the logical stack at
 * once and queue an ActionElement. Update then calls m_updateFunc, a state machine: Idle takes the
 * next element, the outgoing popup's Translate plays, then the incoming popup's Translate, and
 * control returns to Idle. Each new popup's depth is set above the popup below it, and a
 * touch-mask panel is moved around the top popup. Camera culling and event masks are rebuilt from
 * the layers on the stack, and a mask texture's alpha fades with iTween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PopupStack : MonoBehaviour
{
	private class PopupPair
	{
		public PopupBase		popup;
		public PopupParamBase	param;
	}

	private enum Command
	{
		Illegal,
		Show,
		ShowSwap,
		ShowReplace,
		ShowPut,
		Hide,
		HideReturn,
		HideAll,
	}

	/// <summary>
	/// prePair is the popup leaving or covered, and nextPair is the popup appearing or revealed.
	/// hideAllList is filled only for HideAll.
	/// </summary>
	private class ActionElement
	{
		public Command	command;
		public PopupPair	prePair;
		public PopupPair	nextPair;
		public List<PopupPair>	hideAllList;
	}

	[SerializeField]UICamera	m_uiCamera			= null;
	[SerializeField]UITexture	m_uiMask			= null;
	[SerializeField]UIPanel		m_uiTouchMaskPanel	= null;

	Queue<ActionElement>	m_queue;
	/// <summary>
	/// This stack already includes every queued command, so queries can be ahead of the animations
	/// still playing.
	/// </summary>
	Stack<PopupPair>		m_stackk;
	ActionElement			m_element;

	/// <summary>
	/// m_waitCount is incremented on each call of UpdateFuncNextTranslate; the incoming Translate
	/// waits until it reaches 3.
	/// </summary>
	int		m_waitCount;
	private delegate void UpdateFunc();
	UpdateFunc	m_updateFunc;

#region MonoBehaviour
	void Awake()
	{
		m_stackk = new Stack<PopupPair> (8);
		m_queue = new Queue<ActionElement> (8);
	}
	
	void Start()
	{
		m_updateFunc	= UpdateFuncIdle;

		m_uiTouchMaskPanel.gameObject.SetActive( false );
	}

	void OnDestroy()
	{
		iTween.StopByName( this.gameObject, "MaskAnim");
	}

	void Update()
	{
		if( m_updateFunc != null ){
			m_updateFunc();
		}
	}
#endregion

	/// <summary>
	/// HideAll hides everything at once. With a previous popup, and unless the command is ShowPut,
	/// that popup is hidden first. Otherwise the incoming popup is shown directly; this covers the
	/// first Show and ShowPut.
	/// </summary>
	void UpdateFuncIdle()
	{
		if( 0 < m_queue.Count ){
			m_element	= m_queue.Dequeue();
			if( m_element.command == Command.HideAll ){
				m_updateFunc	= UpdateFuncAllTranslate;
			} else if( (m_element.prePair != null) && (m_element.command != Command.ShowPut) ){
				m_updateFunc	= UpdateFuncPreTranslate;
			} else {
				m_updateFunc	= UpdateFuncNextTranslate;
			}
		}
	}

	void UpdateFuncAllTranslate()
	{
		foreach( PopupPair pair in m_element.hideAllList ){
			if( pair.popup.IsShowing() ){
				pair.popup.Translate();
			}
		}
		m_updateFunc	= UpdateFuncAllTranslateWait;
	}
	/// <summary>
	/// Cleanup waits until no popup in the list is still translating, then destroys them all
	/// together.
	/// </summary>
	void UpdateFuncAllTranslateWait()
	{
		bool isFinish	= true;
		foreach( PopupPair pair in m_element.hideAllList ){
			if( pair.popup.IsTranslating() ){
				isFinish	= false;
				break;
			}
		}
		if( isFinish ){
			foreach( PopupPair pair in m_element.hideAllList ){
				pair.popup.CleanUp();
				pair.param.Clear();
				Destroy( pair.popup.gameObject );
			}

			m_element.hideAllList.Clear();

			UpdateCameraLayer();
			m_uiTouchMaskPanel.gameObject.SetActive( false );

			m_updateFunc	= UpdateFuncIdle;
		}
	}

	void UpdateFuncPreTranslate()
	{
		m_element.prePair.popup.Translate();

		m_updateFunc	= UpdateFuncPreTranslateWait;
	}
	void UpdateFuncPreTranslateWait()
	{
		if( m_element.prePair.popup.IsTranslating() == false ){
			// After a hide, nextPair is the popup below. If it is still showing, as under a put,
			// nothing needs to appear, so the step finishes here.
			if( (m_element.nextPair != null) && (m_element.nextPair.popup.IsShowing() == false) ){
				m_updateFunc	= UpdateFuncNextTranslate;
			} else {
				if( 0 < m_stackk.Count ){
					m_uiTouchMaskPanel.depth = m_stackk.Peek().popup.DepthMin - 1;
				} else {
					m_uiTouchMaskPanel.gameObject.SetActive( false );
				}

				UpdateCameraLayer();

				m_updateFunc	= UpdateFuncIdle;
			}
			// Only these commands destroy the outgoing popup. ShowSwap keeps it, because it stays
			// on the stack and is shown again by a later Pop.
			if( (m_element.command == Command.Hide) ||
				(m_element.command == Command.HideAll) ||
				(m_element.command == Command.ShowReplace) )
			{
				m_element.prePair.popup.CleanUp();
				m_element.prePair.param.Clear();
				Destroy( m_element.prePair.popup.gameObject );
			}
		}		
	}

	void UpdateFuncNextTranslate()
	{
		m_waitCount++;
		if( (3 <= m_waitCount ) && (m_element.nextPair.popup.IsReady == true) ){
			m_element.nextPair.popup.Translate();
			// Setup runs the first time a popup appears. A popup shown again, for example one
			// revealed by Pop after a swap, gets Refresh instead.
			if( m_element.nextPair.popup.IsSetup == false ){
				m_element.nextPair.popup.Setup( m_element.nextPair.param );
				m_element.nextPair.popup.IsSetup = true;
			} else{
				m_element.nextPair.popup.Refresh(m_element.nextPair.param);
			}

			m_updateFunc	= UpdateFuncNextTranslateWait;
		}
	}
	void UpdateFuncNextTranslateWait()
	{
		if( m_element.nextPair.popup.IsTranslating() == false ){
			if( 0 < m_stackk.Count ){
				// When settled, the mask sits one below the top popup's lowest depth, so it blocks
				// input to everything behind that popup but not to the popup itself.
				m_uiTouchMaskPanel.depth = m_stackk.Peek().popup.DepthMin - 1;
			} else {
				m_uiTouchMaskPanel.gameObject.SetActive( false );
			}

			UpdateCameraLayer();

			m_element	= null;
			m_updateFunc	= UpdateFuncIdle;
		}
	}

	public void Push( PopupBase popup, PopupParamBase param, bool doPut = false )
	{	
		ActionElement buff	= new ActionElement();
		buff.nextPair		= new PopupPair();
		buff.nextPair.popup	= popup;
		buff.nextPair.param	= param;
		// With an empty stack the new popup starts at depth 2. Over a top popup with DepthMax 10,
		// SetDepth receives 12.
		int offset			= 2;	// 奥のポップアップの余裕
		if( 0 < m_stackk.Count ){
			if( doPut == true ){
				buff.command	= Command.ShowPut;
			} else {
				buff.command	= Command.ShowSwap;
			}
			buff.prePair	= m_stackk.Peek();
			offset			+= buff.prePair.popup.DepthMax;
		} else {
			buff.command	= Command.Show;
			// The mask fades in only when the first popup opens and its param asks for a mask.
			if( param.IsMaskEnebled == true ){
				StartMaskAnim( 0f, 0.5f, 0.2f );
			}
			m_uiTouchMaskPanel.gameObject.SetActive( true );
		}
		
		m_queue.Enqueue( buff );
		m_stackk.Push( buff.nextPair );
		buff.nextPair.popup.SetDepth( offset );

		UpdateCameraLayer();

		// While a transition runs, the touch mask sits one above the new popup, blocking even that
		// popup until UpdateFuncNextTranslateWait lowers it.
		m_uiTouchMaskPanel.depth	= buff.nextPair.popup.DepthMax + 1;
		// Calling Update here lets Idle take the element in the same call instead of on the next
		// frame.
		Update();
	}
	
	public void Replace( PopupBase popup, PopupParamBase param )
	{
		ActionElement buff	= new ActionElement();
		buff.nextPair		= new PopupPair();
		buff.nextPair.popup	= popup;
		buff.nextPair.param	= param;
		int offset			= 2;	// 奥のポップアップの余裕
		if( 0 < m_stackk.Count ){
			buff.command	= Command.ShowReplace;
			// The old top leaves the stack at once, so GetCurrent and IsShowing can no longer see
			// it while it hides.
			buff.prePair	= m_stackk.Pop();
			offset			+= buff.prePair.popup.DepthMax;
		} else {
			buff.command	= Command.Show;
			if( param.IsMaskEnebled == true ){
				StartMaskAnim( 0f, 0.5f, 0.2f );
			}
			m_uiTouchMaskPanel.gameObject.SetActive( true );
		}
		
		m_queue.Enqueue( buff );
		m_stackk.Push( buff.nextPair );
		buff.nextPair.popup.SetDepth( offset );

		UpdateCameraLayer();

		m_uiTouchMaskPanel.depth	= buff.nextPair.popup.DepthMax + 1;
		Update();
	}

	public void Pop()
	{
		// Popping an empty stack does nothing.
		if( 0 < m_stackk.Count ){
			ActionElement buff	= new ActionElement();
			
			buff.prePair		= m_stackk.Pop();
			buff.nextPair		= ( 0 < m_stackk.Count ) ? m_stackk.Peek() : null;
			buff.command		= Command.Hide;
			m_queue.Enqueue( buff );

			m_uiTouchMaskPanel.depth	= buff.prePair.popup.DepthMax + 1;

			// The mask fades out only when this pop empties the stack.
			if( m_stackk.Count <= 0 ){
				StartMaskAnim( 0.5f, 0f, 0.2f );
			}
			Update();
		}
	}
	
	public void Clear()
	{
		if( 0 < m_stackk.Count ){
			ActionElement buff	= new ActionElement();
			
			buff.prePair		= m_stackk.Peek();
			buff.command		= Command.HideAll;
			buff.hideAllList	= new List<PopupPair>( 8 );
			// Stack enumeration runs from top to bottom, so the list is a top-first copy taken
			// before the stack is cleared. prePair is used only to place the mask depth.
			foreach( PopupPair each in m_stackk ){
				buff.hideAllList.Add( each );
			}

			m_uiTouchMaskPanel.depth	= buff.prePair.popup.DepthMax + 1;

			m_queue.Enqueue( buff );
			
			m_stackk.Clear();
			
			StartMaskAnim( 0.5f, 0f, 0.2f );
			Update();
		}
	}

	public T GetPopupPair<T, T2>(out T2 param) where T : PopupBase where T2 : PopupParamBase
	{
		foreach( PopupPair each in m_stackk ){
			if( each.popup is T ){
				param = each.param as T2;
				return each.popup as T;
			}
		}
		param = null;
		return null;
	}
	
	public PopupBase Peek()
	{
		if( 0 < m_stackk.Count ){
			return m_stackk.Peek().popup;
		}
		return null;
	}

	public bool IsTranslating()
	{
		return (IsHiding() || IsAppearing());
	}

	public void StartMaskAnim( float begin, float end, float time = 0f )
	{
		if( m_uiMask != null ){
			// When alpha already equals end, any running fade is stopped and nothing starts. An
			// alpha strictly between begin and end becomes the new start; with alpha 0.3, a 0 to
			// 0.5 fade starts at 0.3.
			if( m_uiMask.alpha == end ){
				iTween.StopByName( this.gameObject, "MaskAnim");
				return;
			}
			if( (begin < m_uiMask.alpha) && (m_uiMask.alpha < end) ){
				begin	= m_uiMask.alpha;
			}
			if( begin == end ){
				iTween.StopByName( this.gameObject, "MaskAnim");
				m_uiMask.alpha	= end;
				return;
			}
			iTween.StopByName( this.gameObject, "MaskAnim");
			iTween.ValueTo( this.gameObject, iTween.Hash( "from", begin, "to", end, "time", time, "onupdate", "UpdateMaskAnim", "oncomplete", "FinishedMaskAnim", "name", "MaskAnim"));
		}
	}
	void UpdateMaskAnim( float value )
	{
		m_uiMask.alpha	= value;
	}
	void FinishedMaskAnim()
	{
	}

	/// <summary>
	/// One bit is set per layer. Layer 8 sets bit 256, and &amp; 0x1f keeps the shift between 0 and
	/// 31, so an index of -1 sets bit 31.
	/// </summary>
	int GetUseLayerMask()
	{
		int ret = 0;
		foreach( PopupPair pair in m_stackk ){
			ret	|= (1 << (pair.popup.GetLayer() & 0x1f));
		}
		return ret;
	}
	void UpdateCameraLayer()
	{
		if( m_uiCamera != null ) {
			// The culling and event masks always include the "Popup" layer, even when the stack is
			// empty.
			int layerMask		= 1 << LayerMask.NameToLayer("Popup");		// 自身のPopupレイヤーを加算
			layerMask			|= GetUseLayerMask();		// 使用しているレイヤーを加算
			m_uiCamera.GetComponent<Camera>().cullingMask	= layerMask;	// 使用しているレイヤーと合致するものだけ描画する
			// Using the same mask for events means NGUI sends input only to the layers this camera
			// draws.
			m_uiCamera.eventReceiverMask.value			= layerMask;
		}
	}
}
