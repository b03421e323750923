using UnityEngine;

/// <summary>
/// イベントバナー表示時に鳴らす音のクラス
/// </summary>
public class EventSePlayer : MonoBehaviour {
	private SoundManager.Port port = SoundManager.Port.Hit;

	/// <summary>
	/// 音を鳴らす函数
	/// </summary>
	/// <param name="id">SE id.</param>
	public void PlayEventSe(int id)
	{
		// Alternates between two ports on each call so back-to-back sounds do not cut each other
		// off.
		if (port == SoundManager.Port.Hit) {
			port = SoundManager.Port.Boss;
		} else {
			port = SoundManager.Port.Hit;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.Play(id, port);
	}
}
