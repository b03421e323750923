/*
 * Plays a boss score result as a step machine. Each ShowContentImpl call runs the handler for
 * CurStep, and each handler either returns while its animation is still running or starts the next
 * animation and advances. The current score counts up, then bounces in scale. After that, when the
 * score beats BestScore, the best-score display counts up and bounces too; otherwise those two
 * steps are skipped. SetScore should run before display so BestScore holds the value compared
 * against.
 */
using UnityEngine;

/// <summary>
/// ボス用スコア表示CT
/// </summary>
public class BossScoreFrame : ScoreFrame
{
	/// <summary>
	/// ベストスコアUI
	/// </summary>
	[SerializeField]
	ScoreValue m_BestScore;

	/// <summary>
	/// ハイスコアスタンプ
	/// </summary>
	[SerializeField]
	HighScoreStamp m_HighScoreStamp;

	/// <summary>
	/// ベストスコアエフェクト
	/// </summary>
	[SerializeField]
	GameObject m_EfxBestScore;

	/// <summary>
	/// フラッシュエフェクト
	/// </summary>
	[SerializeField]
	GameObject m_EfxWhiteFlash;

	/// <summary>
	/// ベストスコア
	/// </summary>
	int BestScore { get; set; }

	/// <summary>
	/// Countdown before the looping count-up sound may start again. It begins at 0, so the first
	/// eligible call plays the sound at once.
	/// </summary>
	private float CountupSETime;
	private float CountupSETimeMax = 0.13f;

	/// <summary>
	/// 情報をセットする
	/// </summary>
	/// <param name="currentScore">現在のスコア</param>
	/// <param name="bestScore">ベストスコア</param>
	/// <param name="bonus">スコアボーナス</param>
	public void SetScore(int currentScore, int bestScore, int bonus)
	{
		// The base overload takes the current score and bonus, then the best score is stored and
		// shown before any animation runs.
		SetScore(currentScore, bonus);
		BestScore = bestScore;
		BestScoreUI.Value = BestScore;
	}

	/// <summary>
	/// 表示コンテンツの制御処理
	/// </summary>
	/// <param name="skip">スキップ状態</param>
	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);
		// Read on every call, so a skip requested mid-sequence shortens the durations of later
		// steps.
		CanSkip = skip;

		switch (CurStep)
		{
			case Step.Begin:
				UpdateBegin();
				break;

			case Step.WaitForCountUpEnd:
				UpdateWaitForCountUpEnd();
				break;

			case Step.ScaleUp:
				UpdateScaleUp();
				break;

			case Step.NewRecordCount:
				UpdateNewRecordCount();
				break;

			case Step.NewRecordScale:
				UpdateNewRecordScale();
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
		// Runs only once, because StepOne moves on immediately; with skip the count reaches its
		// target in zero time.
		float duration = 0.5f;
		if (CanSkip)
		{
			duration = 0f;
		}

		CurrentScoreUI.StartAnimation(CurrentScore, duration);
		
		CountupSEPlayer();
		StepOne();
	}

	void CountupSEPlayer()
	{
		// No sound while skipping or for a score of 0 or less. Since CountupSETime starts at 0,
		// the first qualifying call starts loop 208, which UpdateWaitForCountUpEnd stops.
		if (CanSkip == false && CurrentScore > 0)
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
	/// 通常カウンタの完了待ち
	/// </summary>
	void UpdateWaitForCountUpEnd()
	{
		if (CurrentScoreUI.IsAnimationEnd == false)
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

		// Shrink to 0.9, overshoot to 1.2, settle at 1. Normally that is 0.125 + 0.125 + 0.25 =
		// 0.5s; with skip it is 0.05 + 0.05 + 0.1 = 0.2s.
		Scaler
			.AddTween(0.9f, 0.9f, duration * 0.5f)
			.AddTween(1.2f, 1.2f, duration * 0.5f)
			.AddTween(1f, 1f, duration * 1f)
			.Play(CurrentScoreUI.gameObject);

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

		if (IsNewRecordAchieved)
		{
			// カウントアップエフェクト実行
			BestScoreUI.StartAnimation(CurrentScore, 0f, 0.1f);
			EfxBestScore.SetActive(true);
			SingletonMonoBehaviour<SoundManager>.Instance.Play(205, SoundManager.Port.Boss, 0, 100);
			
			StepOne();
		}
		else
		{
			// Jumps over NewRecordCount and NewRecordScale, which StepOne would enter next.
			StepTo(Step.NotifyEnd);
		}
	}

	/// <summary>
	/// 最高記録を更新したか
	/// </summary>
	bool IsNewRecordAchieved
	{
		get
		{
			// Strict comparison, so equalling the best score is not a record. BestScore is 0 after
			// OnAwake, so without SetScore any positive score counts as a record.
			return CurrentScore > BestScore; 
		}
	}

	/// <summary>
	/// 最高記録カウントアップ完了待ち
	/// </summary>
	void UpdateNewRecordCount()
	{
		if (BestScoreUI.IsAnimationEnd == false)
		{
			return;
		}
		
		EfxWhiteFlash.SetActive(true);

		// Replaces the finished current-score Scaler; UpdateNewRecordScale polls this new one.
		Scaler = new ScaleUpdater(this);
		float duration = 0.25f;
		if (CanSkip)
		{
			duration = 0.1f;
		}

		Scaler
			.AddTween(0.9f, 0.9f, duration * 0.5f)
			.AddTween(1.2f, 1.2f, duration * 0.5f)
			.AddTween(1f, 1f, duration * 1f)
			.Play(BestScoreUI.gameObject);
		
		StepOne();
	}

	/// <summary>
	/// 最高記録更新時スケール完了待ち
	/// </summary>
	void UpdateNewRecordScale()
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
	/// 処理ステップ
	/// </summary>
	enum Step
	{
		/// <summary>
		/// 処理未実施状態
		/// </summary>
		Begin,

		/// <summary>
		/// カウントアップ完了待ち
		/// </summary>
		WaitForCountUpEnd,

		/// <summary>
		/// スケールアップ
		/// </summary>
		ScaleUp,

		/// <summary>
		/// 最高スコアのカウントアップ
		/// </summary>
		NewRecordCount,

		/// <summary>
		/// 最高スコアのスケール
		/// </summary>
		NewRecordScale,

		/// <summary>
		/// 完了通知
		/// </summary>
		NotifyEnd,

		/// <summary>
		/// 完了状態
		/// </summary>
		End
	};

	/// <summary>
	/// 現在の処理ステップ
	/// </summary>
	Step CurStep { get; set; }

	/// <summary>
	/// 次処理へ
	/// </summary>
	void StepOne()
	{
		// Stops a cast to an undefined Step past the last member.
		if (CurStep == Step.End)
		{
			throw new System.Exception("このインスタンスは終了状態に到達しています");
		}

		// Advancing follows the enum declaration order, so reordering Step changes the sequence.
		int next = (int) CurStep;
		++next;
		CurStep = (Step) next;
	}

	/// <summary>
	/// 指定の処理ステップへ
	/// </summary>
	void StepTo(Step to)
	{
		CurStep = to;
	}

	ScoreValue BestScoreUI { get { return m_BestScore; } }
	GameObject EfxBestScore { get { return m_EfxBestScore; } }
	GameObject EfxWhiteFlash { get { return m_EfxWhiteFlash; } }

	protected override void OnAwake()
	{
		base.OnAwake();
		BestScore = 0;
	}
}
