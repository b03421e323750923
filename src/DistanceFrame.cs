/*
 * Animates the distance result. SetDistance stores the meter value, then each ShowContentImpl call
 * runs the handler for CurStep: the record counts up from 0, then bounces in scale with star
 * particles, and finally isShowContentEnd is set. Handlers that wait on an animation return early
 * and retry on the next call; the others advance at once.
 */
using UnityEngine;

/// <summary>
/// 移動距離表示を扱うCT
/// </summary>
public class DistanceFrame : FrameBase
{
	private enum Step
	{
		Begin,
		CountUpCurRecord,	// 通常時・・・カウントアップ
		ScaleUp,			// 通常時・・・ぷにっ
		NotifyEnd,
		End,
	}
	
	/// <summary>
	/// 過去記録UI
	/// </summary>
	[SerializeField]
	MeterValue m_CurrentRecord;

	/// <summary>
	/// スターエフェクト
	/// </summary>
	[SerializeField]
    ParticleSystem m_Stars;

	/// <summary>
	/// 現在記録（メートル）
	/// </summary>
	int m_CurrentRecordMeter;

	/// <summary>
	/// 現在記録（メートル）を取得・設定する
	/// </summary>
	public int CurrentRecordMeter
	{
		get
		{
			return m_CurrentRecordMeter;
		}

		set
		{
			// An equal value is ignored, so setting the same distance again does not refresh the
			// UI.
			if (m_CurrentRecordMeter == value)
			{
				return;
			}

			m_CurrentRecordMeter = value;
			if (CurrentRecordUI != null)
			{
				CurrentRecordUI.Value = m_CurrentRecordMeter;
			}
		}
	}

	/// <summary>
	/// 情報を設定する
	/// </summary>
	/// <param name="currentRecordMeter">現在の記録</param>
	public void SetDistance(int currentRecordMeter)
	{
		CurrentRecordMeter = currentRecordMeter;
		// Resets the display so the count-up visibly starts from 0 instead of showing the final
		// figure first.
		CurrentRecordUI.Value = 0;
	}

	/// <summary>
	/// スキップ可能かどうか
	/// </summary>
	bool CanSkip { get; set; }

	/// <summary>
	/// 表示コンテンツの更新処理
	/// </summary>
	/// <param name="skip">スキップ状態か</param>
	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);
		CanSkip = skip;

		switch (CurStep)
		{
			case Step.Begin:
				UpdateBegin();
				break;

			case Step.CountUpCurRecord:
				UpdateCountUpCurRecord();
				break;

			case Step.ScaleUp:
				UpdateScaleUp();
				break;

			case Step.NotifyEnd:
				UpdateNotifyEnd();
				break;

			case Step.End:
				break;
		}
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	void UpdateBegin()
	{
		// The count-up lasts 1.5s normally and 0.1s when skipping.
		float duration = 1.5f;
		if (CanSkip)
		{
			duration = 0.1f;
		}

		CurrentRecordUI.Value = 0;
		CurrentRecordUI.StartAnimation(CurrentRecordMeter, duration);

		CountupSEPlayer();
		StepOne();
	}

	private float CountupSETime;
	private float CountupSETimeMax = 0.13f;

	void CountupSEPlayer()
	{
		// Sound plays only when not skipping and the distance is positive. CountupSETime starts at
		// 0, so the first qualifying call starts loop 208, which UpdateCountUpCurRecord stops.
		if (CanSkip == false && CurrentRecordMeter > 0)
		{
			CountupSETime -= Time.deltaTime;

			if (CountupSETime <= 0.0f)
			{
				CountupSETime = CountupSETimeMax;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayLoop(208, SoundManager.Port.Effect, 0, 100);
			}
		}
	}

	/// <summary>
	/// カウントアップ完了待ち
	/// </summary>
	void UpdateCountUpCurRecord()
	{
		if (CurrentRecordUI.IsAnimationEnd == false)
		{
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.Stop(208);
		LayerModifier.Modify(this, NKBDefine.SortingLayer.Effect);
		Stars.gameObject.SetActive(true);

		SingletonMonoBehaviour<SoundManager>.Instance.Play(216, SoundManager.Port.Effect, 0, 100);
		Scaler = new ScaleUpdater(this);
		float duration = 0.25f;
		if (CanSkip)
		{
			duration = 0.1f;
		}

		// Shrink to 0.9, overshoot to 1.2, settle at 1: 0.125 + 0.125 + 0.25 = 0.5s normally, 0.05
		// + 0.05 + 0.1 = 0.2s with skip.
		Scaler
			.AddTween(0.9f, 0.9f, duration * 0.5f)
			.AddTween(1.2f, 1.2f, duration * 0.5f)
			.AddTween(1f, 1f, duration * 1f)
			.Play(CurrentRecordUI.gameObject);

		StepOne();
	}

	/// <summary>
	/// スケールアップ用アップデータ
	/// </summary>
	private ScaleUpdater Scaler { get; set; }

	/// <summary>
	/// スケールアップ更新処理
	/// </summary>
	void UpdateScaleUp()
	{
		if (Scaler.IsPlayEnd == false)
		{
			return;
		}

		StepOne();
	}

	/// <summary>
	/// 終了通知
	/// </summary>
	void UpdateNotifyEnd()
	{
		isShowContentEnd = true;
		StepOne();
	}

	/// <summary>
	/// 現在の処理ステップ
	/// </summary>
	Step CurStep { get; set; }

	/// <summary>
	/// 次処理へ
	/// </summary>
	void StepOne()
	{
		// Advancing follows the enum declaration order, so reordering Step changes the sequence.
		int next = (int) CurStep;
		++next;
		CurStep = (Step) next;
	}

	/// <summary>
	/// 指定の処理ステップへ
	/// </summary>
	void StepTo(Step goal)
	{
		CurStep = goal;
	}

	MeterValue CurrentRecordUI { get { return m_CurrentRecord; } }
	ParticleSystem Stars { get { return m_Stars; } }
}
