/*
 * Offers to continue a run. Setup shows the fixed jewel cost, the player's current jewel count and
 * its label, and greys out and disables the movie button when the video ad is not ready. It also
 * stores the OK, cancel and movie callbacks from the param for the tap handlers.
 */
using UnityEngine;

public class RunGameContinuePopupParam : PopupParamBase
{
	public bool IsBossRun { get; set; }

	public int JewelNum { get; set; }

	public System.Action CallbackOKButton { get; set; }
	public System.Action CallbackCanacelButton { get; set; }
	public System.Action CallbackMovieButton { get; set; }

	/// <summary>
	/// Clears all three callbacks, so callers assign them after this call.
	/// </summary>
	public void MakeParam(bool isBossRun, int jewelNum)
	{
		IsBossRun = isBossRun;
		JewelNum = jewelNum;

		CallbackOKButton = null;
		CallbackCanacelButton = null;
		CallbackMovieButton = null;
	}
}

public class RunGameContinuePopup : PopupBase 
{
	[SerializeField]
	private UILabel title;

	[SerializeField]
	private UILabel messageHeader;
	[SerializeField]
	private UILabel messageBody;
	[SerializeField]
	private UILabel messageFooter;

	[SerializeField]
	private UILabel jewelNum;

    [SerializeField]
    private UILabel HaveJewelCount;

    [SerializeField]
    private UILabel HaveJewelText;

	[SerializeField]
	private BoxCollider MovieButtonCollider;

	[SerializeField]
	private UISprite MovieButtonSprite;

	/// <summary>
	/// Queried on every access rather than cached, so the tap handler sees readiness at tap time,
	/// not at Setup.
	/// </summary>
	private bool movieIsReady
	{
		get
		{
			// ビデオ広告の準備が完了しているかどうか
			return Controller.getInstance().MovieManager.IsReady();
		}
	}

	//-------------------------------------------------------------
	// このクラスのインスタンス作成時に呼ばれます
	// 初期化処理を記述してください
	protected override void OnStart()
	{
		Initialize();
	}

	private System.Action onTapOkButton;
	private System.Action onTapCancelButton;
	private System.Action onTapMovieButton;

	//-------------------------------------------------------------
	// このポップアップが呼び出された直後に呼ばれます
	// 表示する内容を設定する処理を記述してください
	public override void Setup(PopupParamBase param)
	{
		// The param must be a RunGameContinuePopupParam; otherwise the cast yields null and
		// reading its callbacks below throws.
		RunGameContinuePopupParam runGameParam = param as RunGameContinuePopupParam;

		// ジュエル数は固定にしております
		jewelNum.text = 10.ToString();

        HaveJewelText.text = Data.MasterData.Instance.GetMessagText(277);
        HaveJewelCount.text = Data.UserData.Instance.Jewel.ToString();

		// Tested with ||, so one assigned reference is enough to enter the block; each is
		// checked again before use.
		if(MovieButtonCollider != null || MovieButtonSprite != null)
		{
			if(!movieIsReady)
			{
				// ボタンのコライダーを切る
				if(MovieButtonCollider != null) MovieButtonCollider.enabled = false;
				// ボタンのスプライトをグレーアウト
				if(MovieButtonSprite != null) MovieButtonSprite.color = Color.gray;
			}
		}

		onTapOkButton = runGameParam.CallbackOKButton;
		onTapCancelButton = runGameParam.CallbackCanacelButton;
		onTapMovieButton = runGameParam.CallbackMovieButton;
	}

	public void OnTapOkButton()
	{
		if (onTapOkButton != null)
		{
			onTapOkButton();
		}
	}

	public void OnTapCancelButton()
	{
		if (onTapCancelButton != null)
		{
			onTapCancelButton();
		}
	}
	public void OnTapMovieButton()
	{
		// Readiness is checked again at tap time, so a tap while the ad is not ready is ignored
		// even if the button stayed enabled at Setup.
		if (onTapMovieButton != null && movieIsReady)
		{
			onTapMovieButton();
		}
	}
}
