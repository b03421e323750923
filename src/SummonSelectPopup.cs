/*
 * Shows the summon choice popup. Setup casts the incoming parameter and compares owned and
 * required counts to decide whether the player can afford a summon. It then fills in either the
 * purchase view or the shortage view. SetupViewObj has to run before SetupViewText, because the
 * text step reads the isEnough flag that the first step sets. The two summon button handlers build
 * a SummonStartCheckPopupResult from the stored parameter, hand it to the caller's callback and
 * then close every popup; they differ in the repeat count they pass.
 */
using UnityEngine;

public class SummonSelectPopup : PopupBase {

	/// <summary>
	/// 親側よりパースしたパラメータ
	/// </summary>
	private SummonSelectPopupParam Param;

	#region members
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel notEnoughMsg;
	[SerializeField]
	private UILabel requiredNumText;
	[SerializeField]
	private UILabel possessionNumText;
	[SerializeField]
	private UISprite multiSummon;
	[SerializeField]
	private UISprite materialIcon1;
	[SerializeField]
	private UISprite materialIcon2;
	[SerializeField]
	private UISprite btnImg1;
	[SerializeField]
	private UISprite btnImg2;
	[SerializeField]
	private UILabel multiSummonMaterialNum;
	[SerializeField]
	private UILabel oneSummonMaterialNum;
	[SerializeField]
	private GameObject enoughObj;
	/// <summary>
	/// enoughObj and notEnoughObj are switched as a pair, so exactly one of the two views is active
	/// after Setup.
	/// </summary>
	[SerializeField]
	private GameObject notEnoughObj;
	#endregion

	/// <summary>
	/// Written by SetupViewObj and read by SetupViewText, which fills only the labels of the view
	/// this flag selects.
	/// </summary>
	private bool isEnough;


	/// <summary>
	/// The param must be a SummonSelectPopupParam, because Param is dereferenced right after the
	/// cast.
	/// </summary>
	public override void Setup(PopupParamBase param) {
		Param = param as SummonSelectPopupParam;
		SetupViewObj(Param.PossessionNum, Param.RequiredNum);
		SetupViewText(Param.SummonType, Param.PossessionNum, Param.RequiredNum, Param.SummonCount);
	}

	/// <summary>
	/// Setups the view object.
	/// </summary>
	/// <param name="possessionNum">Possession number.</param>
	/// <param name="requiredNum">Required number.</param>
	void SetupViewObj(int possessionNum, int requiredNum) {
		// A required count of zero counts as not enough. For example, owning 500 with 0 required
		// shows the shortage view, while owning 300 with 300 required shows the purchase view.
		if ( requiredNum<=possessionNum && requiredNum!=0 ) {
			enoughObj.SetActive(true);
			notEnoughObj.SetActive(false);
			isEnough = true;
		}
		else {
			enoughObj.SetActive(false);
			notEnoughObj.SetActive(true);
			isEnough = false;
		}
	}

	/// <summary>
	/// Setups the view text.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="possessionNum">Possession number.</param>
	/// <param name="requiredNum">Required number.</param>
	/// <param name="summonCount">Summon count.</param>
	void SetupViewText(SummonPopup.eSummonType type, int possessionNum, int requiredNum, int summonCount) {
		// If the type matches no case, material stays empty and the title label keeps its previous
		// text.
		string material = string.Empty;
		switch (type)
		{
		case SummonPopup.eSummonType.Normal:
			material = "銭";
			title.text = "通常召喚";
			break;
		case SummonPopup.eSummonType.High:
			material = "勾玉";
			title.text = "高級召喚";
			break;
		case SummonPopup.eSummonType.Special:
			material = "魂";
			title.text = "大吉召喚";
			break;
		}
		
		// Only the active view's labels are written, so the hidden view keeps whatever text it
		// held before.
		if ( isEnough ) {
			// 足りる方
			multiSummon.spriteName = string.Format("num_{0}", summonCount);
			multiSummon.MakePixelPerfect();
			// The #,0 format adds group separators. With 1500 required and a SummonCount of 10,
			// the single label shows 1,500 and the batch label shows 15,000.
			oneSummonMaterialNum.text = string.Format("{0:#,0}", requiredNum);
			multiSummonMaterialNum.text = string.Format("{0:#,0}", requiredNum*summonCount);
			// Normal gets one icon and button colour, and every other type shares the alternative,
			// so High and Special look the same here.
			materialIcon1.spriteName = (type == SummonPopup.eSummonType.Normal) ? "masu_zenii" : "masu_maga";
			materialIcon2.spriteName = (type == SummonPopup.eSummonType.Normal) ? "masu_zenii" : "masu_maga";
			btnImg1.spriteName = (type == SummonPopup.eSummonType.Normal) ? "btn_yello" : "btn_red";
			btnImg2.spriteName = (type == SummonPopup.eSummonType.Normal) ? "btn_yello" : "btn_red";
		}
		else {
			// 足りない方
			notEnoughMsg.text = string.Format("「{0}」が足りません。", material);
			// The material name for the type is placed into each line, so a shortage of 300
			// required against 120 owned shows both numbers with separators.
			requiredNumText.text = string.Format("消費{0}：{1:#,0}", material, requiredNum);
			possessionNumText.text = string.Format("所持{0}：{1:#,0}", material, possessionNum);
		}
	}


	/// <summary>
	/// Gets the summon recipe identifier.
	/// </summary>
	/// <returns>The summon recipe identifier.</returns>
	/// <param name="type">Type.</param>
	int GetSummonRecipeId(SummonPopup.eSummonType type) {
		// Returns 0 when the type matches none of the cases.
		int id = 0;
		switch (type)
		{
		case SummonPopup.eSummonType.Normal:
			id = 1;	// 通常召喚
			break;
		case SummonPopup.eSummonType.High:
			id = 2;	// 高級召喚
			break;
		case SummonPopup.eSummonType.Special:
			id = 1;
			break;
		}
		return id;
	}



	#region UI Event

	/// <summary>
	/// Raises the touch close button event.
	/// </summary>
	public void OnTouchCloseBtn() {
		// The close callback is optional; if it is not set, the button does nothing.
		if ( Param.CallbackCloseButton!=null ) {
			Param.CallbackCloseButton();
		}
	}
	
	/// <summary>
	/// Raises the touch one summon button event.
	/// </summary>
	public void OnTouchOneSummonBtn() {
		//召喚確認パネルに移動時、必要なデータを渡す。
		if( Param.CallbackOneSummonButton!=null ) {
			// The result is built only when the callback exists; otherwise the tap leaves the
			// popup open.
			SummonStartCheckPopupResult result = new SummonStartCheckPopupResult();
			result.RecipeId = Param.RecipeId;
			result.RepeatNum = 1;
			result.IsShop = false;
			Param.CallbackOneSummonButton(result);
			// HideAll is called after the callback returns.
			PopupManager.Instance.HideAll();
		}
	}
	
	/// <summary>
	/// Raises the touch multi summon button event.
	/// </summary>
	public void OnTouchMultiSummonBtn() {
		//召喚確認パネルに移動時、必要なデータを渡す。
		if( Param.CallbackOneSummonButton!=null ) {
			SummonStartCheckPopupResult result = new SummonStartCheckPopupResult();
			result.RecipeId = Param.RecipeId;
			// The repeat count is Param.SummonCount, the same multiplier used for the batch cost
			// label in SetupViewText.
			result.RepeatNum = Param.SummonCount;
			result.IsShop = false;
			Param.CallbackOneSummonButton(result);
			PopupManager.Instance.HideAll();
		}
	}
	
	#endregion
}
