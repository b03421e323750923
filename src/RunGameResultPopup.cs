/*
 * Shows the end-of-run result. OnStart swaps the opening sound and hides the high-score badge.
 * Setup stores the OK, ranking and retry callbacks, writes scores and money with digit grouping,
 * and starts count-up animations for the gained score and money. On a new high score it waits for
 * the score count-up to finish before showing the badge with a sound.
 */
using UnityEngine;
using System.Collections;

public class RunGameResultPopupParam : PopupParamBase
{
	public System.Action CallbackOKButton { get; set; }

	public System.Action CallbackRankingButton { get; set; }

	public System.Action CallbackRetryButton { get; set; }

	public int MaxScore { get; set; }
	public int GetScore { get; set; }
	public int TotalMoney { get; set; }
	public int GetMoney { get; set; }
}

public class RunGameResultPopup : PopupBase 
{
	[SerializeField]
	private UILabel title;

	// ハイスコア
	[SerializeField]
	private UILabel maxScore;

	// 獲得スコア
	[SerializeField]
	private UILabel getScore;

	[SerializeField]
	private CountUpValue getScoreCountUp;

	[SerializeField]
	private UILabel totalMoney;

	[SerializeField]
	private UILabel getMoney;

	[SerializeField]
	private CountUpValue getMoneyCountUp;

	[SerializeField]
	private GameObject hiScore;

    [SerializeField]
    private UIButton retryUIButton;

	[SerializeField]
	private BoxCollider retryButtonCollider;

	//-------------------------------------------------------------
	// このクラスのインスタンス作成時に呼ばれます
	// 初期化処理を記述してください
	protected override void OnStart()
	{
		// ポップアップを開いたときに鳴る音をリザルト用に変更
		soundId = 205;

        Initialize();
		hiScore.SetActive(false);
	}

	private System.Action onTapOkButton;
	private System.Action onTapRankingButton;
	private System.Action onTapRetryButton;

	//-------------------------------------------------------------
	// このポップアップが呼び出された直後に呼ばれます
	// 表示する内容を設定する処理を記述してください
	public override void Setup(PopupParamBase param)
	{
		RunGameResultPopupParam runGameParam = param as RunGameResultPopupParam;

		onTapOkButton = runGameParam.CallbackOKButton;
		onTapRankingButton = runGameParam.CallbackRankingButton;
		onTapRetryButton = runGameParam.CallbackRetryButton;

		// Retryのコールバックが無かったら押せないようにしておく
		if (onTapRetryButton == null 
			&& retryUIButton != null 
			&& retryButtonCollider != null)
        {
			retryUIButton.disabledColor = Color.gray;
			retryButtonCollider.enabled = false;
        }

		// The #,0 format inserts group separators and shows zero as 0, so 1234567 becomes
		// 1,234,567 under a culture that groups with commas.
		maxScore.text = string.Format("{0:#,0}", runGameParam.MaxScore);
		getScore.text = string.Format("{0:#,0}", runGameParam.GetScore);

		totalMoney.text = string.Format("{0:#,0}", runGameParam.TotalMoney);
		getMoney.text = string.Format("{0:#,0}", runGameParam.GetMoney);

		if(getScoreCountUp != null)
		{
			getScoreCountUp.Formatter = (int score) =>
			{
				return string.Format( "{0:#,0}", score);
			};
			getScoreCountUp.StartAnimation(runGameParam.GetScore, 1f, 0f);
		}
		
		if (getMoneyCountUp != null)
		{
			getMoneyCountUp.Formatter = (int money) =>
			{
				return string.Format( "{0:#,0}", money);
			};
			getMoneyCountUp.StartAnimation(runGameParam.GetMoney, 1f, 0f);
		}

		// Strictly greater: matching the old best, such as 5000 against 5000, shows no badge.
		if (runGameParam.GetScore > runGameParam.MaxScore)
		{
			StartCoroutine(hiScoreAnimationCoroutine());
		}
	}

	private IEnumerator hiScoreAnimationCoroutine()
	{
		// Polls once per frame until the score count-up reports it has ended, so the badge appears
		// only after the number stops.
		while (getScoreCountUp.IsAnimationEnd == false)
		{
			yield return null;
		}
		hiScore.SetActive(true);
		SoundManager.Instance.Play(304, SoundManager.Port.Effect, 0, 100);
		yield return 1;
	}

	public void OnTapOkButton()
	{
		if (onTapOkButton != null)
		{
			onTapOkButton();
		}
	}

	public void OnTapRankingButton()
	{
		if (onTapRankingButton != null)
		{
			onTapRankingButton();
		}
	}

	public void OnTapRetryButton()
	{
		if (onTapRetryButton != null)
		{
			onTapRetryButton();
		}
	}
}
