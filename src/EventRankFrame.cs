using UnityEngine;

/// <summary>
/// 入手したランクを通知するCT
/// </summary>
public class EventRankFrame : FrameBase
{
	/// <summary>
	/// フレーム開幕後、終了状態に移行するまでの秒数
	/// </summary>
	[SerializeField]
	float m_ShowDuration;

	/// <summary>
	/// アニメーションDuration
	/// </summary>
	public float ShowDuration
	{
		get
		{
			return m_ShowDuration;
		}

		set
		{
			m_ShowDuration = value;
		}
	}

	/// <summary>
	/// ランク通知メッセージを設定する
	/// </summary>
	public string Message { get; set; }

	public override void Setup()
	{
		MessageUI.text = Message;

		IsSetupEnd = true;
	}

	/// <summary>
	/// UI表示コンテンツの制御処理
	/// </summary>
	/// <param name="skip">スキップ状態か</param>
	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);

		// Called once per frame until isShowContentEnd is set, so each call starts another
		// ShowRoutine coroutine; the first to finish ends the display.
		StartCoroutine(ShowRoutine());
	}

	/// <summary>
	/// フレーム終了待ち
	/// </summary>
	/// <returns>再開条件</returns>
	System.Collections.IEnumerator ShowRoutine()
	{
		// Display ends ShowDuration seconds after content starts; a value of 0 ends it on the next
		// frame.
		yield return new WaitForSeconds(ShowDuration);

		isShowContentEnd = true;
	}

	/// <summary>
	/// 段数表示UI
	/// </summary>
	UILabel MessageUI
	{
		get
		{
			return m_MessageUI;
		}
	}

	/// <summary>
	/// 段数表示UI
	/// </summary>
	[SerializeField]
	UILabel m_MessageUI;
}
