using UnityEngine;

/// <summary>
/// カウントアップ分割生成用CT共通親クラス
/// </summary>
public class FrameBase : MonoBehaviour
{
	/// <summary>
	/// セットアップ完了待ち秒数
	/// </summary>
	protected const float setupTimeOut = 3.0f;

	/// <summary>
	/// 入場アニメーションの秒数
	/// </summary>
	[SerializeField]
	float m_EnterDuration = 0.25f;

	/// <summary>
	/// 入場アニメーションの秒数を取得する
	/// </summary>
	public float EnterDuration { get { return m_EnterDuration; } }

	/// <summary>
	/// 退場アニメーションの秒数
	/// </summary>
	[SerializeField]
	float m_ExitDuration = 0.25f;

	/// <summary>
	/// 退場アニメーションの秒数を取得する
	/// </summary>
	public float ExitDuration { get { return m_ExitDuration; } }

	/// <summary>
	/// 入場アニメーション開始遅延時間
	/// CountUpフレームマネージャーから使用するので、
	/// プロパティは公開しない
	/// </summary>
	[SerializeField]
	float m_EnterDelay = 0.5f;
	float EnterDelay { get { return m_EnterDelay; } set { m_EnterDelay = value; } }

	/// <summary>
	/// コンテンツ表示開始遅延時間
	/// CountUpフレームマネージャーから使用するので、
	/// プロパティは公開しない
	/// </summary>
	[SerializeField]
	float m_ShowDelay = 0.5f;
	float ShowDelay { get { return m_ShowDelay; } set { m_ShowDelay = value; } }

	/// <summary>
	/// 退場アニメーション開始遅延時間
	/// CountUpフレームマネージャーから使用するので、
	/// プロパティは公開しない
	/// </summary>
	[SerializeField]
	float m_ExitDelay = 0.5f;
	float ExitDelay { get { return m_ExitDelay; } set { m_ExitDelay = value; } }

	/// <summary>
	/// セットアップ
	/// </summary>
	public virtual void Setup()
	{

	}

	/// <summary>
	/// セットアップ完了しているか
	/// </summary>
	public bool IsSetupEnd { get; protected set; }

	//
	//	アニメーション
	//
	
	/// <summary>
	/// 入場する
	/// </summary>
	public virtual void Enter(bool skip = false)
    {
		// A new enter is ignored while any tween is running, so it never restarts or reverses one
		// that is under way.
		if (IsPlaying)
		{
			return;
		}

		IsSkipping = skip;

		// 表示位置 x=0 に置く
		var goal = new Vector3
		{
			x = 0,
			y = transform.localPosition.y,
			z = 0,
		};

		// Slides in horizontally to x = 0 and keeps the current y.
		StartTween(goal, EnterDuration, EnterDelay);
    }

	/// <summary>
	/// 退場する
	/// </summary>
	public virtual void Exit(bool skip = false)
    {
		if (IsPlaying)
		{
			return;
		}
		
		IsSkipping = skip;

		// 表示位置 x=-500 に置く
		var goal = new Vector3
		{
			x = -500,
			y = transform.localPosition.y,
			z = 0,
		};

		// Slides off to x = -500 and keeps the current y.
		StartTween(goal, ExitDuration, ExitDelay);
    }

	/// <summary>
	/// アニメーション再生中か
	/// </summary>
	public bool IsPlaying { get; protected set; }

	/// <summary>
	/// アニメーション終了コールバック
	/// </summary>
	void OnCurrentTweenFinished()
	{
		// Clears the tween state so that Enter and Exit are accepted again.
		IsPlaying = false;
		CurrentTweener = null;
		IsSkipping = false;
	}
	
	/// <summary>
	/// スキップ中か
	/// </summary>
	bool IsSkipping { get; set; }
	
	/// <summary>
	/// 入場アニメーションをスキップする
	/// </summary>
	public void SkipEnter()
	{
		if (IsPlaying == false)
		{
			return;
		}

		if (CurrentTweener == null)
		{
			return;
		}

		// スキップ中か
		if (IsSkipping == true)
		{
			return;
		}

		// Setting the duration during the tween is meant to shorten the rest; CalcTweenSec here
		// returns the duration unchanged.
		CurrentTweener.duration = CalcTweenSec(EnterDuration, true);
		IsSkipping = true;
	}

	/// <summary>
	/// Show時にスキップ開始した場合の制御用メソッド
	/// </summary>
	public void SkipShow()
	{
		IsSkipping = true;
	}

	/// <summary>
	/// 退場アニメーションをスキップする
	/// </summary>
	public void SkipExit()
	{
		if (IsPlaying == false)
		{
			return;
		}

		if (CurrentTweener == null)
		{
			return;
		}

		// スキップ中か
		if (IsSkipping == true)
		{
			return;
		}

		CurrentTweener.duration = CalcTweenSec(ExitDuration, true);
		IsSkipping = true;
	}
	
	/// <summary>
	/// トゥイーン
	/// </summary>
	TweenPosition CurrentTweener { get; set; }

	/// <summary>
	/// Tween処理開始
	/// </summary>
	void StartTween(Vector3 goal, float duration, float delay)
	{
		IsPlaying = true;

		CurrentTweener = TweenPosition.Begin(gameObject, duration, goal);
		CurrentTweener.ignoreTimeScale = false;
		CurrentTweener.duration = CalcTweenSec(duration, IsSkipping);
		CurrentTweener.delay = delay;
		CurrentTweener.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		CurrentTweener.AddOnFinished(OnCurrentTweenFinished);

		CurrentTweener.PlayForward();
	}

	/// <summary>
	/// Duration 計算関数
	/// </summary>
	float CalcTweenSec(float baseSpeed, bool skip)
	{
		// The scale is always 1, so the skip flag does not change the duration.
		float scale = 1;

		return baseSpeed * scale;
	}

	//
	//	コンテンツ表示
	//
	public bool isShowContentEnd { get; protected set; }

	/// <summary>
	/// コンテンツ表示
	/// </summary>
	public void ShowContent(bool skip = false)
	{
		// レンダリング順を調整する為に入場アニメーションにディレイが入る
		// このコンテンツ表示コンポーネントはアニメーションの実行後に表示する為、
		// skip = true であった場合はアニメーションが飛ばされるにも関わらず無駄に
		// ディレイが入みいか時間がかかる為、不要なディレイを除外する
		IsSkipping = skip;

		StartCoroutine(ShowContentRoutine());
	}

	System.Collections.IEnumerator ShowContentRoutine()
	{
		if (IsSkipping == true)
		{
			// When skipping, the delay is set to 0 and stays 0 for any later ShowContent call.
			ShowDelay = 0f;
		}

		yield return new WaitForSeconds(ShowDelay);

		// ShowContentImpl runs once per frame until a subclass sets isShowContentEnd; if it never
		// does, this loop never ends.
		while (isShowContentEnd == false)
		{
			ShowContentImpl(IsSkipping);
			yield return null;
		}
	}

	/// <summary>
	/// UI表示コンテンツの制御処理
	/// </summary>
	/// <param name="skip">スキップ状態</param>
	protected virtual void ShowContentImpl(bool skip = false)
	{
	}

	void Awake()
	{
		// Setup 処理はなにもないため、なにも処理してない場合は完了
		IsSetupEnd = true;
		// IsSetupEnd is set before OnAwake, so subclasses can clear it there if their own setup
		// must finish first.
		OnAwake();
	}

	protected virtual void OnAwake()
	{

	}

	void Start ()
	{
		OnStart();
	}

	protected virtual void OnStart()
	{

	}
}
