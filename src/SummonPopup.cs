/*
 * Main summon screen: it shows the money, jewels and souls held next to the cost of Normal, High
 * and Special summons. Each summon button leads either straight to a one-shot summon or to a
 * count-selection popup. Costs come from master data by recipe id, and the Special recipe and
 * artwork depend on whether the user owns every character listed under summons id 3. A summon
 * starts by spawning a SummonDirector object that receives this popup's callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network.Api.DataModel;
using Network.Api.Protocol;
using Network.Api.Processor;
using ProcessorFactory;
using Data;
using static NKBDefine;

/// <summary>
/// CallbackCloseButton is run by the close button and also becomes the shop's end action. Both
/// callbacks are copied onto each spawned SummonDirector.
/// </summary>
public class SummonPopupParam : PopupParamBase
{
	public Action CallbackCloseButton { get; set; }
	public Action<MainCharacter> CallbackForcedShutsujin { get; set; }
}

public class SummonPopup : PopupBase
{
	/// <summary>
	/// Each kind pairs with a balance (Normal with Money, High with Jewel, Special with SkillSoul),
	/// a recipe id and a page of rate labels in SummonProvidePopup.
	/// </summary>
	public enum eSummonType
	{
		Normal,
		High,
		Special,
	}

	/// <summary>
	/// Turned on whenever a child popup opens over this one, and turned off again by that child's
	/// close callback.
	/// </summary>
	[SerializeField] private GameObject maskObj;

	/// <summary>
	/// Instantiated once per summon by DelegateSummonAction; the prefab must carry a
	/// SummonDirector.
	/// </summary>
	[SerializeField] private GameObject summonSceneObj;

	[SerializeField] private UILabel moneyPossNum;
	[SerializeField] private UILabel magatamaPossNum;
	[SerializeField] private UILabel soulPossNum;

	[SerializeField] private UILabel moneyReqNum;
	[SerializeField] private UILabel magatamaReqNum;
	[SerializeField] private UILabel soulReqNum;

	[SerializeField] private UISprite spcialSummonWindow;

	/// <summary>
	/// Centers one of two pages, windowObj1 or windowObj2; OnUpdate reads which page is centered.
	/// </summary>
	[SerializeField] private UICenterOnChild centerWindowObj;
	[SerializeField] private GameObject windowObj1;
	[SerializeField] private GameObject windowObj2;

	[SerializeField] private GameObject preBtnObj;
	[SerializeField] private GameObject nextBtnObj;

	[SerializeField] private UIScrollView scrollView;

	private int shutsujinNyanko;
	
	private SummonPopupParam Param;

	public Action<SummonStartCheckPopupResult> SummonAction;

	/// <summary>
	/// While page 1 is centered, only the next button shows. In every other state, only the
	/// previous button shows.
	/// </summary>
	protected override void OnUpdate() {
		if(centerWindowObj.centeredObject == windowObj1) {
			preBtnObj.SetActive(false);
			nextBtnObj.SetActive(true);
		}
		else {
			preBtnObj.SetActive(true);
			nextBtnObj.SetActive(false);
		}
	}

	/// <summary>
	/// The balance and cost labels are rebuilt from UserData and master data on every Setup, so
	/// reopening the popup refreshes them.
	/// </summary>
	public override void Setup(PopupParamBase param) {
		Param = param as SummonPopupParam;

		shutsujinNyanko = UserData.Instance.SelectedNyankoData.main_character_id;

		SetupWindow();

		SetupText();
		
		// The scroll position is reset before centering so the popup opens on page 1.
		scrollView.ResetPosition();
		centerWindowObj.CenterOn(windowObj1.transform);
	}

	protected override void OnFinishedTranslateAppear(){
		base.OnFinishedTranslateAppear();
		
		TutorialManager instance = TutorialManager.getInstance();
		if(instance != null)
		{
			instance.ShowTutorialPopUp(TutorialPageNo.SUMMON, null, true);
		}
	}

	//ウィンドウ表示設定
	private void SetupWindow() {
		//大吉召喚
		//初回時
		if(!HasAllSpecialSummonObj()) {
			// Until every summons-id-3 character is owned, the first-time sprite is used.
			// MakePixelPerfect resizes the sprite to the native size of the new art.
			spcialSummonWindow.spriteName = "font_shutu2";//大吉召喚
			spcialSummonWindow.MakePixelPerfect();
		}
		//初回以降
		else {
			spcialSummonWindow.spriteName = "font_shutu";//召喚券
			spcialSummonWindow.MakePixelPerfect();
		}

	}

	//テキスト表示設定
	private void SetupText() {
		//通常召喚
		if(moneyPossNum != null)
			moneyPossNum.text = string.Format("{0:#,0}", UserData.Instance.Money);
		
		//高級召喚
		if(magatamaPossNum != null)
			magatamaPossNum.text = string.Format("{0:#,0}", UserData.Instance.Jewel);
		
		//大吉召喚
		if(soulPossNum != null)
			soulPossNum.text = string.Format("{0:#,0}", UserData.Instance.SkillSoul);

		//通常召喚
		if(moneyReqNum != null)
			moneyReqNum.text = string.Format("{0:#,0}", GetSummonMaterialNum(eSummonType.Normal));

		//高級召喚
		if(magatamaReqNum != null)
			magatamaReqNum.text = string.Format("{0:#,0}", GetSummonMaterialNum(eSummonType.High));

		//大吉召喚
		if(soulReqNum != null)
			soulReqNum.text = string.Format("{0:#,0}", GetSummonMaterialNum(eSummonType.Special));
	}

	//提供先を表示
	private void ShowSummonProvide(eSummonType summonType) {
		// The mask goes up before either branch, and both child popups' close callbacks take it
		// down again.
		maskObj.SetActive(true);
		
		//大吉召喚
		if((summonType == eSummonType.Special) && !HasAllSpecialSummonObj()) {
			// For Special before all summons-id-3 characters are owned, a fixed explanation is
			// shown instead of the rate table, and the method returns.
			Common1ButtonPopupParam commonPopupParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			commonPopupParam.Title = "大吉召喚";
			commonPopupParam.Text = "持っていないキャラクターが100%出現します。\n\n確率はおよそ高級召喚と同じですが未獲得キャラクターの数によって確率は変動します。";
			commonPopupParam.ButtonImg = Common1ButtonPopupParam.eButtonImg.Close;
			commonPopupParam.CallbackBtn = () => {
				maskObj.SetActive(false);
				PopupManager.Instance.Hide();
			};

			PopupManager.Instance.ShowPut<Common1ButtonPopup>(commonPopupParam);
			return;
		}
		
		// Otherwise the rate table opens with the recipe id that GetSummonRecipeId picks for the
		// current ownership state; for example, Special after all are owned passes recipe 4.
		SummonProvidePopupParam param = PopupManager.Instance.GetParam<SummonProvidePopupParam>();
		
		switch(summonType) {
		case eSummonType.Normal:
			param.Title = "通常召喚　提供割合";
			param.SummonType = eSummonType.Normal;
			param.RecipeId = GetSummonRecipeId(eSummonType.Normal);
			break;
		case eSummonType.High:
			param.Title = "高級召喚　提供割合";
			param.SummonType = eSummonType.High;
			param.RecipeId = GetSummonRecipeId(eSummonType.High);
			break;
		case eSummonType.Special:
			param.Title = "大吉召喚";
			param.SummonType = eSummonType.Special;
			param.RecipeId = GetSummonRecipeId(eSummonType.Special);
			break;
		}
		
		param.CallbackCloseButton = () => {
			maskObj.SetActive(false);
			PopupManager.Instance.Hide();
		};
		
		PopupManager.Instance.ShowPut<SummonProvidePopup>(param);
	}
	
	/// <summary>
	/// Returns how many summons the balance covers, capped at 10: holding 2,500 at 300 each gives
	/// 8, and holding 5,000 gives 16, cut to 10. A zero cost, as when GetSummonMaterialNum finds no
	/// condition data, logs an error and returns 0 rather than dividing by zero.
	/// </summary>
	private int GetSummonCount(int reqNum, int possNum) {
		if(reqNum == 0) {
			Debug.LogError("召喚ID、もしくはアイテムIDを間違えています");
			return 0;
		}
		
		int count = possNum / reqNum;
		count = Mathf.Min(10, count);
		
		return count;
	}
	
	//レシピIDを取得
	private int GetSummonRecipeId(eSummonType type) {
		// Normal maps to 1 and High to 2. Special maps to 3 until every summons-id-3 character is
		// owned, then to 4. Any other value gives 0.
		int recipeId = 0;
		
		switch(type) {
		case eSummonType.Normal:
			recipeId = 1;
			break;
		case eSummonType.High:
			recipeId = 2;
			break;
		case eSummonType.Special:
			if(!HasAllSpecialSummonObj()) {
				recipeId = 3;
				break;
			}
			else {
				recipeId = 4;
			}
			
			break;
		}
		
		return recipeId;
	}
	
	//初回用の格付けを持っていたらtrue
	private bool HasAllSpecialSummonObj() {
		// True when the user owns every character whose SummonsObjectsData entry has summons_id 3.
		// The loop returns false at the first missing one, and with no such entries the result is
		// true.
		bool flag = true;
		
		foreach(KeyValuePair<string, SummonsObjectsData> data in MasterData.Instance.SummonsObjectDatas) {
			if(data.Value.summons_id == 3) {
				MainCharacter targetNyanko = UserData.Instance.GetMainCharacter(data.Value.summons_object_value_1);
				if(targetNyanko == null) {
					return false;
				}
			}
		}
		
		return flag;
	}
	
	//必要素材を取得
	private int GetSummonMaterialNum(eSummonType summonType) {
		// Normal and High read the quantity from their recipe's condition data, with 3 and 1 as
		// the second key. Special takes its soul count from DataUtil. When no condition data is
		// found, the result stays 0.
		int materialNum = 0;
		int recipeId = GetSummonRecipeId(summonType);
		SummonsConditionData conditionData = null;
		
		switch(summonType) {
		case eSummonType.Normal:
			conditionData = MasterData.Instance.GetSummonsConditionData(recipeId, 3);
			break;
		case eSummonType.High:
			conditionData = MasterData.Instance.GetSummonsConditionData(recipeId, 1);
			break;
		case eSummonType.Special:
			materialNum = DataUtil.GetSoulNumInSpecialSummon();
			break;
		}

		if (conditionData != null) {
			materialNum = conditionData.quantity;
		}
		
		return materialNum;
	}

	/// <summary>
	/// Spawns a new summon scene at the origin and takes the director's summon handler. The close
	/// and forced callbacks are copied onto the director before the handler is invoked with the
	/// request.
	/// </summary>
	private void DelegateSummonAction(SummonStartCheckPopupResult req) {
		GameObject obj = (GameObject)Instantiate(summonSceneObj, new Vector3(0, 0, 0), Quaternion.identity);
		obj.name = "SummonScene";
		
		SummonDirector director = obj.GetComponent<SummonDirector>();

		SummonAction = director.GetSummmonAction();

		director.CallbackCloseButton = Param.CallbackCloseButton;
		director.CallbackForcedShutsujin = Param.CallbackForcedShutsujin;

		SummonAction(req);
	}
	
	public void OnTouchCloseBtn() {
		// Sends the NyankoList count to Tapjoy as Cohort_1 before running the close callback.
		TapjoyController TapjoyCtl = SingletonMonoBehaviour<TapjoyController>.Instance;
		TapjoyCtl.Cohort(TapjoyController.CohortType.Cohort_1, UserData.Instance.NyankoList.Count.ToString());
		
		if(Param.CallbackCloseButton != null)
			Param.CallbackCloseButton();
	}
	
	//課金通貨ショップ起動
	public void OnTouchMoneyBtn() {
		// Opens the shop with ShopId Money and sets this popup's close callback as the shop's end
		// action.
		ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
		param.ShopId = ShopMainPopup.eShopId.Money;
		param.OnEndAction = Param.CallbackCloseButton;
		PopupManager.Instance.Show<ShopMainPopup>(param, true);
	}
	
	//無料通過ショップ起動
	public void OnTouchMagatamaBtn() {
		ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
		param.ShopId = ShopMainPopup.eShopId.Jewel;
		param.OnEndAction = Param.CallbackCloseButton;
		PopupManager.Instance.Show<ShopMainPopup>(param, true);
	}
	
	//魂の入手方法表示
	public void OnTouchSoulBtn() {
		// Shows a fixed note on how souls are obtained, with the mask raised.
		maskObj.SetActive(true);
		
		Common1ButtonPopupParam commonPopupParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		commonPopupParam.Title = "魂の入手方法";
		commonPopupParam.Text = "魂は、高級召喚で獲得済キャラクターが出た場合に「1個」獲得できます。";
		commonPopupParam.ButtonImg = Common1ButtonPopupParam.eButtonImg.Close;
		commonPopupParam.CallbackBtn = () => {
			maskObj.SetActive(false);
			PopupManager.Instance.Hide();
		};
		
		PopupManager.Instance.ShowPut<Common1ButtonPopup>(commonPopupParam);
	}
	
	//ページ戻る
	public void OnTouchPreBtn() {
		centerWindowObj.CenterOn(windowObj1.transform);
	}
	
	//ページ進む
	public void OnTouchNextBtn() {
		centerWindowObj.CenterOn(windowObj2.transform);
	}
	
	public void OnTouchNormalProvide() {
		ShowSummonProvide(eSummonType.Normal);
	}

	public void OnTouchHighProvide() {
		ShowSummonProvide(eSummonType.High);
	}

	public void OnTouchSpecialProvide() {
		ShowSummonProvide(eSummonType.Special);
	}
	
	/// <summary>
	/// When the money covers exactly one summon, a request with RepeatNum 1 starts at once and
	/// PopupManager.Hide follows. For a count of 0 or 2 to 10, a SummonSelectPopup opens instead,
	/// with that capped count and DelegateSummonAction as its summon callback.
	/// </summary>
	public void OnTouchNormalSummonBtn() {
		//1回仕様
		if (GetSummonCount(GetSummonMaterialNum(eSummonType.Normal), UserData.Instance.Money) == 1)
		{
			SummonStartCheckPopupResult req = new SummonStartCheckPopupResult();
			req.RecipeId = GetSummonRecipeId(eSummonType.Normal);
			req.RepeatNum = 1;
			req.IsShop = false;
			
			DelegateSummonAction(req);

			PopupManager.Instance.Hide();
		}
		//複数回仕様
		else
		{
			maskObj.SetActive(true);
			
			SummonSelectPopupParam param = PopupManager.Instance.GetParam<SummonSelectPopupParam>();
			param.SummonType = eSummonType.Normal;
			param.RecipeId = GetSummonRecipeId(eSummonType.Normal);
			param.PossessionNum = UserData.Instance.Money;
			param.RequiredNum = GetSummonMaterialNum(eSummonType.Normal);
			param.SummonCount = GetSummonCount(GetSummonMaterialNum(eSummonType.Normal), UserData.Instance.Money);
			param.CallbackOneSummonButton = DelegateSummonAction;
			param.CallbackCloseButton = () => {
				maskObj.SetActive(false);
				PopupManager.Instance.Hide();
			};
			
			PopupManager.Instance.ShowPut<SummonSelectPopup>(param);
		}
	}
	
	/// <summary>
	/// Follows the same flow as the normal button, but counts against Jewel with the High recipe
	/// and cost.
	/// </summary>
	public void OnTouchHighSummonBtn() {
		//1回仕様
		if (GetSummonCount(GetSummonMaterialNum(eSummonType.High), UserData.Instance.Jewel) == 1)
		{
			SummonStartCheckPopupResult req = new SummonStartCheckPopupResult();
			req.RecipeId = GetSummonRecipeId(eSummonType.High);
			req.RepeatNum = 1;
			req.IsShop = false;	

			DelegateSummonAction(req);

			PopupManager.Instance.Hide();
		}
		//複数回仕様
		else
		{
			maskObj.SetActive(true);
			
			SummonSelectPopupParam param = PopupManager.Instance.GetParam<SummonSelectPopupParam>();
			param.SummonType = eSummonType.High;
			param.RecipeId = GetSummonRecipeId(eSummonType.High);
			param.PossessionNum = UserData.Instance.Jewel;
			param.RequiredNum = GetSummonMaterialNum(eSummonType.High);
			param.SummonCount = GetSummonCount(GetSummonMaterialNum(eSummonType.High), UserData.Instance.Jewel);
			param.CallbackOneSummonButton = DelegateSummonAction;
			param.CallbackCloseButton = () => {
				maskObj.SetActive(false);
				PopupManager.Instance.Hide();
			};
			
			PopupManager.Instance.ShowPut<SummonSelectPopup>(param);
		}
	}
	
	/// <summary>
	/// Unlike the other two buttons, this goes straight to a single summon whenever the soul cost
	/// is at most SkillSoul, even when several summons are affordable. Otherwise the selection
	/// popup opens, and GetSummonCount gives it a count of 0 because the souls fall short.
	/// </summary>
	public void OnTouchSpecialSummonBtn() {
		//1回仕様
		if (GetSummonMaterialNum(eSummonType.Special) <= UserData.Instance.SkillSoul)
		{
			SummonStartCheckPopupResult req = new SummonStartCheckPopupResult();
			req.RecipeId = GetSummonRecipeId(eSummonType.Special);
			req.RepeatNum = 1;
			req.IsShop = false;

			DelegateSummonAction(req);

			PopupManager.Instance.Hide();
		}
		//複数回仕様
		else
		{
			maskObj.SetActive(true);
			
			SummonSelectPopupParam param = PopupManager.Instance.GetParam<SummonSelectPopupParam>();
			param.SummonType = eSummonType.Special;
			param.RecipeId = GetSummonRecipeId(eSummonType.Special);
			param.PossessionNum = UserData.Instance.SkillSoul;
			param.RequiredNum = GetSummonMaterialNum(eSummonType.Special);
			param.SummonCount = GetSummonCount(GetSummonMaterialNum(eSummonType.Special), UserData.Instance.SkillSoul);
			param.CallbackCloseButton = () => {
				maskObj.SetActive(false);
				PopupManager.Instance.Hide();
			};
			
			PopupManager.Instance.ShowPut<SummonSelectPopup>(param);
		}
	}
}
