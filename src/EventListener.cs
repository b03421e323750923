/*
 * Keeps its game object registered with the shared event server while enabled and unregisters it
 * on disable. Changing priority unregisters the object and registers it again, so it moves to the
 * list for the new priority.
 */
using UnityEngine;

/// <summary>
/// EventServerからイベントを受け取るためのコンポーネント
/// 有効な間、アタッチしたゲームオブジェクトをEventServerに登録する。
/// </summary>
public class EventListener : MonoBehaviour
{
	private EventServer.ePriority	m_priority	= EventServer.ePriority.Medium;	// イベント優先度

	public EventServer.ePriority priority
	{
		get
		{
			return m_priority;
		}
		set
		{
			if (m_priority != value) {
				m_priority = value;
				// 優先度を変えて登録し直す
				EventServer.instance.UnregistListener (gameObject);
				EventServer.instance.RegistListener (gameObject, m_priority);
			}
		}
	}

	void OnEnable() {
		EventServer.instance.RegistListener (gameObject, priority);
	}

	void OnDisable() {
		EventServer.instance.UnregistListener (gameObject);
	}
}
