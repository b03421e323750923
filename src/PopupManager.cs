/*
 * A single shared instance routes every popup request. Each Show, ShowSwap, ShowReplace or ShowPut
 * call gets a new popup instance from PopupServer and sets its layer. It then passes the popup and
 * its param to PopupStack, which updates its stack at once and plays the transition over later
 * frames. Params come from PopupParamServer through GetParam as copies. Hide, HideAll and the
 * queries forward to the stack. The system-error helpers fill a one-button param and pick a put or
 * replace display based on the current popup.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	[SerializeField]PopupStack	m_popupStack	= null;
	[SerializeField]PopupServer	m_popupServer	= null;
	[SerializeField]PopupParamServer	m_paramServer	= null;

	static PopupManager	m_instance	= null;
	public static PopupManager Instance {
		get {
			return m_instance;
		}
	}

	public PopupServer PopupServer {
		get { return m_popupServer; }
	}

#region MonoBehaviour
	void Awake()
	{
		// A second manager removes only its own component, not its GameObject, so Instance keeps
		// pointing at the first one.
		if( m_instance != null ){
			Destroy( this );
		} else {
			m_instance	= this;
		}
	}
	
	void Start()
	{
	
	}
#endregion
#region Param
	public T GetParam<T>() where T : PopupParamBase
	{
		return m_paramServer.GetParam<T>();
	}
#endregion

#region Show
	/// <summary>
	/// The layer defaults to the one named "Popup", and doReplace picks replace over swap.
	/// </summary>
	public void Show<T>( PopupParamBase param, bool doReplace = false ) where T : PopupBase
	{
		Show<T>( param, "Popup", doReplace );
	}
	public void Show<T>( PopupParamBase param, string layer, bool doReplace = false ) where T : PopupBase
	{
		Show<T>( param, LayerMask.NameToLayer(layer), doReplace );
	}
	/// <summary>
	/// With doReplace, the current top is popped and later destroyed. Without it, the top stays on
	/// the stack beneath the new popup.
	/// </summary>
	public void Show<T>( PopupParamBase param, int layerIndex, bool doReplace = false ) where T : PopupBase
	{
		if( doReplace == true ){
			ShowReplace<T>( param, layerIndex );
		} else {
			ShowSwap<T>( param, layerIndex );
		}
	}

	public void ShowSwap<T>( PopupParamBase param ) where T : PopupBase
	{
		ShowSwap<T>( param, "Popup" );
	}
	public void ShowSwap<T>( PopupParamBase param, string layer ) where T : PopupBase
	{
		ShowSwap<T>( param, LayerMask.NameToLayer(layer) );
	}
	/// <summary>
	/// Push without doPut hides the previous top while keeping it on the stack, so a later Hide
	/// shows it again.
	/// </summary>
	public void ShowSwap<T>( PopupParamBase param, int layerIndex ) where T : PopupBase
	{
		T popup		= m_popupServer.GetPopup<T>();
		popup.SetLayer( layerIndex );
		m_popupStack.Push( popup, param );
	}

	public void ShowReplace<T>( PopupParamBase param ) where T : PopupBase
	{
		ShowReplace<T>( param, "Popup" );
	}
	public void ShowReplace<T>( PopupParamBase param, string layer ) where T : PopupBase
	{
		ShowReplace<T>( param, LayerMask.NameToLayer(layer) );
	}
	/// <summary>
	/// Replace pops the current top at once; that popup is destroyed only after its hide transition
	/// ends.
	/// </summary>
	public void ShowReplace<T>( PopupParamBase param, int layerIndex ) where T : PopupBase
	{
		T popup		= m_popupServer.GetPopup<T>();
		popup.SetLayer( layerIndex );
		m_popupStack.Replace( popup, param );
	}

	public void ShowPut<T>( PopupParamBase param ) where T : PopupBase
	{
		ShowPut<T>( param, "Popup" );
	}
	public void ShowPut<T>( PopupParamBase param, string layer ) where T : PopupBase
	{
		ShowPut<T>( param, LayerMask.NameToLayer(layer) );
	}
	/// <summary>
	/// Push with doPut skips the hide transition for the current top, so it stays visible under the
	/// new popup.
	/// </summary>
	public void ShowPut<T>( PopupParamBase param, int layerIndex ) where T : PopupBase
	{
		T popup		= m_popupServer.GetPopup<T>();
		popup.SetLayer( layerIndex );
		m_popupStack.Push( popup, param, true );
	}
#endregion

#region Hide
	public void Hide()
	{
		m_popupStack.Pop();
	}
	public void HideAll()
	{
		m_popupStack.Clear();
	}
#endregion

#region Query
	public bool IsShowing()
	{
		return m_popupStack.IsShowing();
	}
	public bool IsTranslating()
	{
		return m_popupStack.IsTranslating();
	}
#endregion
	
	/// <summary>
	/// The stack is searched from top to bottom, so the most recently pushed popup of type T is
	/// returned.
	/// </summary>
	public T GetPopupPair<T, T2>(out T2 param) 
		where T : PopupBase
		where T2 : PopupParamBase
	{
		return m_popupStack.GetPopupPair<T,T2>(out param);
	}

	/// <summary>
	/// Peek returns null on an empty stack, and only then is the result taken from Transition.
	/// </summary>
	public PopupBase GetCurrent()
	{
		PopupBase ret = m_popupStack.Peek();;
		if (ret == null)
		{
			ret = m_popupStack.Transition();
		}
		return ret;
	}

#region SystemError
	public void SystemErrShow( SceneBase scene )
	{
		// Title and text are master-data messages looked up by fixed ids.
		systemErrShow( scene, SingletonBase<Data.MasterData>.Instance.GetMessagText( 150 ), SingletonBase<Data.MasterData>.Instance.GetMessagText( 151 ) );
	}
	public void SystemErrShow( SceneBase scene, string title, string text )
	{
		systemErrShow( scene, title, text );
	}
	/// <summary>
	/// The button runs the caller's action instead of the scene-return action.
	/// </summary>
	public void SystemErrShow( string title, string text, System.Action func )
	{
		Common1ButtonPopupParam param	= GetParam<Common1ButtonPopupParam>();
		param.Title			= title;
		param.Text			= text;
		param.CallbackBtn	= func;
		showErrorPopup( param );
	}

	void systemErrShow( SceneBase scene, string title, string text )
	{
		Common1ButtonPopupParam param	= GetParam<Common1ButtonPopupParam>();
		param.Title			= title;
		param.Text			= text;
		// Clicking requests the scene's error return and then clears every popup, the error popup
		// included.
		param.CallbackBtn	= () => {
			scene.requestReturnErrorDefaultScene();
			Instance.HideAll();
		};
		showErrorPopup( param );
	}

	/// <summary>
	/// If the top popup was put, the error is put over it, so both stay visible. Otherwise the
	/// error replaces the top, which is destroyed after it hides.
	/// </summary>
	void showErrorPopup( Common1ButtonPopupParam param )
	{
		PopupBase current	= GetCurrent();
		if( (current != null) && current.IsPut ){
			ShowPut<Common1ButtonPopup>( param );
		} else {
			Show<Common1ButtonPopup>( param, true );
		}
	}
#endregion
}
