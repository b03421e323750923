/*
 * Broadcasts named messages to registered game objects, grouped by priority from Highest to
 * Lowest, calling Unity's SendMessage on each. Listeners sit in one list per ePriority value.
 * Removal is deferred: the object is queued in a matching per-priority removal list, which Send
 * checks to skip pending removals and which LateUpdate empties once per frame. The instance
 * property creates a persistent object on first use and calls Initialize, which must run before
 * any registration or Send because it builds both list arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// イベントを発行するクラス
/// EventListenerをアタッチしたゲームオブジェクトにイベント発行される。
///
/// 使い方
///
/// ★EventServerに登録して処理を受け取る
/// EventListenerをコンポーネントに追加したgameObject
///
/// ★イベント登録
/// EventServer.instance.RegistListener(this.gameObject);
///
/// ★イベント解除
/// EventServer.instance.UnregistListener(this.gameObject);
///
/// ★通知送信
/// EventServer.instance.Send("ハンドラ名")
/// </summary>
public class EventServer : MonoBehaviour
{
	/// <summary>
	/// イベント優先度
	/// </summary>
	public enum ePriority {
		/// <summary>
		/// Declaration order sets dispatch order, since Send walks indices from 0 upward and
		/// messages Highest listeners first.
		/// </summary>
		Highest,
		Higher,
		High,
		Medium,
		Low,
		Lower,
		Lowest,
	}

	/// <summary>
	/// Number of ePriority members and the length of both list arrays; Destroy sets it to zero,
	/// after which every loop over it does nothing.
	/// </summary>
	private int									m_priorityNum;					// 優先度数
	private List<GameObject>[]					m_priorityListenerList;			// 優先度配列のListenerList格納Array
	/// <summary>
	/// Lets LateUpdate return at once in frames where nothing is queued for removal.
	/// </summary>
	private bool								m_isExistUnregistListener;		// 削除リストに何かある場合はtrue
	private List<GameObject>[]					m_priorityUnregistList;			// 優先度配列の削除予約リスト格納Array
	
	private static EventServer					m_instance			= null;
	public static EventServer instance
	{
		get
		{
			if (m_instance == null) {
				// 見つからなかったら
				GameObject newObj = new GameObject("EventServer", typeof(EventServer));
				// Kept across scene loads, so registrations last until listeners unregister or
				// UnregistAll runs.
				DontDestroyOnLoad (newObj);
				m_instance = newObj.GetComponent<EventServer> ();
				m_instance.Initialize ();
			}			
			return m_instance;
		}
	}

	void OnDestroy() {
		Destroy ();
	}

	void LateUpdate() {		
		// 削除処理
		if (!m_isExistUnregistListener) {
			return;
		}
		
		// Each queued object is removed from the listener list of the same priority (first match
		// only), and the removal list is then emptied.
		for( int i = 0 ; i < m_priorityNum ; ++i ){
			List<GameObject> unregistList = m_priorityUnregistList [i];				
			for (int j = 0; j < unregistList.Count; ++j) {
				GameObject unregist = unregistList [j];
				List<GameObject> listenerList = m_priorityListenerList [i];					
				for (int k = 0; k < listenerList.Count; ++k) {
					if (listenerList[k] == unregist) {
						listenerList.Remove (listenerList[k]);						
						break;
					}
				}
			}
			unregistList.Clear ();
		}		
		m_isExistUnregistListener = false;
	}

	public void Initialize(){
		// 優先度PriorityListを初期化
		m_priorityNum = System.Enum.GetNames (typeof(ePriority)).Length;
		m_priorityListenerList = new List<GameObject>[m_priorityNum];
		m_priorityUnregistList = new List<GameObject>[m_priorityNum];
		for (int i = 0; i < m_priorityNum; i++) {
			m_priorityListenerList [i] = new List<GameObject> (10);
			m_priorityUnregistList [i] = new List<GameObject> (10);
		}
		m_isExistUnregistListener = false;
	}

	/// <summary>
	/// Called from OnDestroy. With m_priorityNum at zero, later registration, removal and Send
	/// calls on this instance do nothing.
	/// </summary>
	public void Destroy() {
		for (int i = 0; i < m_priorityNum; i++) {
			m_priorityListenerList[i] = null;
			m_priorityUnregistList[i] = null;
		}
		m_priorityListenerList = null;
		m_priorityUnregistList = null;
		m_isExistUnregistListener = false;
		m_priorityNum = 0;
	}

	/// <summary>
	/// Listenerを登録する
	/// </summary>
	/// <param name='listener'>
	/// Listener.
	/// </param>
	public void RegistListener(GameObject listener, ePriority priority = ePriority.Medium) {
		
		int p = (int)priority;

		// A priority outside the enum's range is ignored without a warning.
		if (0 <= p && p < m_priorityNum) {

			List<GameObject> listenerList = m_priorityListenerList [p];
			
			//２重登録のチェック
			for (int i = 0; i < listenerList.Count; ++ i) {
				if (listenerList [i] == listener) {
					// 削除予約中なら予約を取り消して登録を維持する
					if (m_priorityUnregistList [p].RemoveAll (x => x == listener) > 0) {
						return;
					}
					// A real duplicate registration only logs a warning; the list keeps a single
					// entry.
					Debug.LogWarning ("already regist listener. priority : " + p + "name : " + listener.name);
					return;
				}
			}
			listenerList.Add (listener);
			
		}
	}    

	/// <summary>
	/// Listenerの登録を解除する
	/// </summary>
	/// <param name='listener'>
	/// Listener.
	/// </param>
	public void UnregistListener(GameObject listener) {
		
		// Searches every priority, so an object registered under several priorities is queued for
		// removal from each; an object that is not registered is ignored.
		for( int i = 0 ; i < m_priorityNum ; ++i ){
			List<GameObject> listenerList = m_priorityListenerList [i];
			for (int j = 0; j < listenerList.Count; ++j) {
				if (listenerList[j] == listener) {
					m_isExistUnregistListener = true;
					m_priorityUnregistList [i].Add (listener);
					break;
				}
			}
		}		
	}

	/// <summary>
	/// 登録されているListenerを全解除する
	/// </summary>
	public void UnregistAll() {
		for (int i = 0; i < m_priorityNum; ++i) {
			m_priorityListenerList[i].Clear ();
			m_priorityUnregistList[i].Clear ();
		}
		m_isExistUnregistListener = false;
	}

	/// <summary>
	/// 引数付のイベントを発行する
	/// </summary>
	/// <param name='methodName'>
	/// Method name.
	/// </param>
	/// <param name='args'>
	/// Arguments.
	/// </param>
	public void Send(string methodName) {
		Send (methodName, null);
	}
	public void Send(string methodName, params object[] args) {
			
		// Within one priority, listeners are messaged in registration order.
		for( int i = 0 ; i < m_priorityNum ; ++i ){
			List<GameObject> listenerList = m_priorityListenerList [i];
			List<GameObject> unregistList = m_priorityUnregistList [i];
			
			// Listenerを叩く
			for (int j = 0; j < listenerList.Count; j++) {
				GameObject listener = listenerList [j];
				// A listener whose game object has been destroyed compares equal to null under
				// Unity's rules, so it is queued for removal instead of being messaged.
				if (listener != null) {
					// 登録解除リストにあったら
					bool invocation = true;
					// Objects already queued for removal are skipped, even though they still sit
					// in the listener list until LateUpdate.
					for (int k = 0; k < unregistList.Count; ++k) {
						if (unregistList [k] == listener) {
							invocation = false;
						}
					}
					// The whole args array goes to SendMessage as one value, so receivers get an
					// object[] (or null from the one-argument Send) rather than separate
					// parameters.
					if (invocation) {
						// イベント処理
						listener.SendMessage (methodName, args, SendMessageOptions.DontRequireReceiver);
					}
				} else {
					// リスナーのゲームオブジェクトが存在しない場合、リストへ登録
					m_isExistUnregistListener = true;
					unregistList.Add (listener);
				}
			}		
		}
	}
}
