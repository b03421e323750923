/*
 * Drives the result screen's frames in a fixed order, borrowing a MonoBehaviour to run its
 * coroutines. The expected sequence is construction, which hides the next button; then Setup,
 * which registers the button handler, lets the subclass fill the queue, activates each frame and
 * waits for every frame's setup; then Show; then CleanUp. Show plays the queued frames one by one,
 * enables the button, waits for a press and then sends all frames out together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ミッションクリア後リザルト画面UIのベースクラス
/// </summary>
public abstract class ResultViewBase
{
	UISprite m_NextButtonFont;

	protected abstract void BuildShowOrder(Queue<FrameBase> orderList);

	/// <summary>
	/// セットアップ処理
	/// </summary>
	protected abstract void SetupImpl(Network.Api.Response.QuestEndResponse questEndResponse);

	public ResultViewBase(UIButton nextButton, MonoBehaviour coroutineExecuter)
	{
		NextButton = nextButton;
		DisableNextButton();
		CoroutineExecuter = coroutineExecuter;
		ShowOrderQ = new Queue<FrameBase>();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup(Network.Api.Response.QuestEndResponse questEndResponse)
	{
		// A new delegate is made on each call, and only the latest one is kept for CleanUp to
		// remove.
		OnButtonDownEvent = new EventDelegate(OnButtonDown);
		NextButton.onClick.Add(OnButtonDownEvent);
		IsSetupEnd = false;
		BuildShowOrder(ShowOrderQ);
		foreach (var frame in ShowOrderQ)
		{
			frame.gameObject.SetActive(true);
		}
		SetupImpl(questEndResponse);
		StartCoroutine(SetupRoutine());
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	IEnumerator SetupRoutine()
	{
		foreach (var item in ShowOrderQ)
		{
			item.Setup();
		}
		while(!IsAllFramesSetUp(ShowOrderQ))
		{
			yield return null;
		}
		IsSetupEnd = true;
	}

	/// <summary>
	/// 全てのセットアップが完了しているか
	/// </summary>
	static bool IsAllFramesSetUp(IEnumerable<FrameBase> frames)
	{
		// An empty set counts as fully set up.
		var setuping = frames.Any(frame => !frame.IsSetupEnd);
		if (setuping)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// セットアップが終了しているか
	/// </summary>
	public bool IsSetupEnd { get; protected set; }

	/// <summary>
	/// フレームの描画を開始する
	/// </summary>
	public void Show()
	{
		IsShowEnd = false;
		StartCoroutine(ShowRoutine());
	}

	/// <summary>
	/// フレームの描画
	/// </summary>
	IEnumerator ShowRoutine()
	{
		Queue<FrameBase> exitList = new Queue<FrameBase>();
		DisableNextButton();

		while(0 < ShowOrderQ.Count)
		{
			var currentFrame = ShowOrderQ.Peek();
			// The frame stays at the head of the queue while it plays and moves to exitList only
			// after it finishes, so Show leaves ShowOrderQ empty.
			yield return StartCoroutine(ShowFrameRoutine(currentFrame));

			ShowOrderQ.Dequeue();
			exitList.Enqueue(currentFrame);
		}

		IsNextButtonDown = false;
		EnableNextButton();

		// The wait ends when the button is pressed or Time.timeScale differs from 1. It continues
		// for as long as the quit popup is open, whatever the button state.
		while((!IsNextButtonDown && Time.timeScale == 1f) || Controller.getInstance().is_quitpopup)
		{
			yield return null;
		}
		DisableNextButton();

		yield return StartCoroutine(ExitFrameRoutine(exitList));

		IsShowEnd = true;
	}

	void EnableNextButton()
	{
		NextButton.gameObject.SetActive(true);
	}

	void DisableNextButton()
	{
		NextButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// フレーム毎の描画
	/// </summary>
	IEnumerator ShowFrameRoutine(FrameBase frame)
	{
		// Each frame enters and plays until IsPlaying falls, then shows its content until
		// isShowContentEnd is set. CanSkip is reset after each frame.
		frame.Enter(false);

		while(frame.IsPlaying)
		{
			yield return null;
		}

		frame.ShowContent(CanSkip);

		while(!frame.isShowContentEnd)
		{
			yield return null;
		}
		CanSkip = false;
	}

	/// <summary>
	/// 描画が終了しているか
	/// </summary>
	public bool IsShowEnd { get; protected set; }

	/// <summary>
	/// 演出のスキップが可能か
	/// </summary>
	bool CanSkip { get; set; }

	/// <summary>
	/// フレームの退場
	/// </summary>
	IEnumerator ExitFrameRoutine(IEnumerable<FrameBase> frames)
	{
		foreach (var item in frames)
		{
			item.Exit(false);
		}

		yield return null;

		while (!IsAllFramesExit(frames))
		{
			yield return null;
		}
	}

	/// <summary>
	/// 全てのフレームの退場が終了しているか
	/// </summary>
	static bool IsAllFramesExit(IEnumerable<FrameBase> frames)
	{
		var playing = frames.Any(frame => frame.IsPlaying);
		if (playing)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 全てのフレームの退場をスキップする
	/// </summary>
	static void SkipAllFrameExit(IEnumerable<FrameBase> frames)
	{
		foreach (var frame in frames)
		{
			frame.SkipExit();
		}
	}

	public void CleanUp()
	{
		NextButton.onClick.Remove(OnButtonDownEvent);
	}

	/// <summary>
	/// 次へボタンが押されているか
	/// </summary>
	protected bool IsNextButtonDown { get; private set; }

	protected Coroutine StartCoroutine(IEnumerator routine)
	{
		return CoroutineExecuter.StartCoroutine(routine);
	}

	/// <summary>
	/// リザルト画面表示時のフレーム描画順
	/// </summary>
	Queue<FrameBase> ShowOrderQ { get; set; }

	/// <summary>
	/// 次へボタンが押されたときに呼ばれる
	/// </summary>
	void OnButtonDown()
	{
		IsNextButtonDown = true;
	}

	/// <summary>
	/// 次へボタン
	/// </summary>
	protected UIButton NextButton { get; private set; }

	protected UISprite NextButtonFont
	{
		get
		{
			// The label sprite is looked up from the button's "Name" child on first use and then
			// cached.
			if (m_NextButtonFont == null)
			{
				Transform f = NextButton.transform.FindChild("Name");
				m_NextButtonFont = f.GetComponent<UISprite>();
			}
			return m_NextButtonFont;
		}
	}

	/// <summary>
	/// コルーチン実行オブジェクト
	/// </summary>
	MonoBehaviour CoroutineExecuter { get; set; }

	/// <summary>
	/// 次へボタン押下時の通知オブジェクト
	/// </summary>
	EventDelegate OnButtonDownEvent { get; set; }
}
