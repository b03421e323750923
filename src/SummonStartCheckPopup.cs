/*
 * Runs the confirmation step before a summon. Setup turns the summon type, quality and count into
 * a recipe id, loads that recipe's master data, and checks the player's summon materials against
 * the recipe's conditions. Child SummonStartCheckPopupParts components then read titles, messages,
 * material counts and sprites from the public properties here whenever ApplyParts broadcasts
 * MSG_ChildApply. The OK handler either delivers a SummonStartCheckPopupResult to the caller or,
 * when materials are short, opens the limited-time shop. OnBuyAndOkTap buys the package with
 * jewels through the Controller and then re-enters the OK path. A shop visit sets isShopReturn,
 * which OnEnable uses to recheck materials and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network.Api.DataModel;

public class SummonStartCheckPopupParam : PopupParamBase
{
	public SummonStartCheckPopup.eType Type = SummonStartCheckPopup.eType.Nyanko;
	public SummonStartCheckPopup.eQuality Quality = SummonStartCheckPopup.eQuality.Normal;
	public int SummonCount;		//いくつ召喚か
	/// <summary>
	/// Used as given when Type is Recipe or Quality is Confirm; in every other case Setup derives
	/// the recipe id itself.
	/// </summary>
	public int RecipeId = 0;		//レシピ内容をリストから取得したかったらここを指定
	/// <summary>
	/// Copied unchanged into the result; it is not derived from SummonCount.
	/// </summary>
	public int RepeatNum;
	/// <summary>
	/// Read only by getPurchaseItem, and only when quality is Confirm.
	/// </summary>
	public int PurchaseId = 0;		//OKボタンを押した時に、お金を払う場合はこのIDの内容を使う Banner指定ならば必要なはず
	public System.Action<SummonStartCheckPopupResult> ResultAction = null;

	public override void Clear ()
	{
		base.Clear ();
	}
}

/// <summary>
/// Within this popup, receivers get IsShop true only from OnEnable after a shop visit. The confirm
/// path sends false, because a shortage diverts to the shop without calling the callback.
/// </summary>
public class SummonStartCheckPopupResult
{
    public int RecipeId;
    public int RepeatNum;
    public bool IsShop;
}

public class SummonStartCheckPopup : PopupBase
{
	//引数パラメータ
	private eType summonType = eType.Nyanko;
	private eQuality quality = eQuality.Normal;
	private int recipeId = 0;
	private int repeatNum;
	private int summonCount;
	/// <summary>
	/// True when any checked material is below the recipe's required quantity. It chooses between
	/// the OK path and the shop path, and between the OK and shop button sprites.
	/// </summary>
	private bool isShort = false;
	private int purchaseIdFromBanner = 0;
	/// <summary>
	/// Set by the shop popups' end actions and consumed and reset by OnEnable.
	/// </summary>
	private bool isShopReturn = false;

	//レシピデータ
	private Data.SummonsRecipeData recipeData = null;

	//コールバック
	public System.Action<SummonStartCheckPopupResult> resultAction = null;

	/// <summary>
	/// Material ids checked against the recipe; the parts enum has one label case for each of these
	/// ids.
	/// </summary>
	readonly int[] MaterialIdList = new int[]{12,13,14,15,16,17};
	/// <summary>
	/// Filled by checkShort with one entry per material id, holding null where the recipe has no
	/// condition. The material properties read it, so they return defaults until checkShort has
	/// run.
	/// </summary>
	Dictionary<int, Data.SummonsConditionData> conditionlDataList = new Dictionary<int, Data.SummonsConditionData>();

	public enum eType
	{
		Nyanko,
		Tori,
		Soubi,
		Recipe,
	}

	public enum eQuality
	{
		Normal,
		Heigh,
		Confirm,    //バナーから購入出来るときに利用してください。
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="param">Parameter.</param>
	public override void Setup (PopupParamBase param)
	{
		SummonStartCheckPopupParam p = param as SummonStartCheckPopupParam;
		// Cleared even when the cast fails, in which case the material parts fall back to empty
		// text while ApplyParts still runs.
		conditionlDataList.Clear();
		if ( p != null )
		{
			summonType = p.Type;
			quality = p.Quality;
			summonCount = p.SummonCount;
			purchaseIdFromBanner = p.PurchaseId;
			resultAction = p.ResultAction;

			// Recipe ids follow one pattern per type. For Nyanko: Normal with count 1 gives 1,
			// Normal with any other count gives 7, Heigh with count 1 gives 2, and anything else
			// gives 8. Tori uses 3/9/4/10 and Soubi uses 5/11/6/12. For example, Tori at Heigh
			// with count 10 reaches the last branch and gets 10.
			switch( summonType )
			{
			case eType.Nyanko:
				if ( quality == eQuality.Confirm )
				{
					recipeId = p.RecipeId;
				}
				else if ( quality == eQuality.Normal && summonCount == 1 )
				{
					recipeId = 1;                               //通常召喚1体
				}
				else if ( quality == eQuality.Normal && summonCount != 1 )
				{
					recipeId = 7;                               //通常召喚10体
				}
				else if ( quality != eQuality.Normal && summonCount == 1 )
				{
					recipeId = 2;                               //高級召喚1体
				}
				else
				{
					recipeId = 8;                               //高級召喚10体
				}
				break;
			case eType.Tori:
				if ( quality == eQuality.Confirm )
				{
					recipeId = p.RecipeId;
				}
				else if ( quality == eQuality.Normal && summonCount == 1 )
				{
					recipeId = 3;                               //通常召喚1体
				}
				else if ( quality == eQuality.Normal && summonCount != 1 )
				{
					recipeId = 9;                               //通常召喚10体
				}
				else if ( quality != eQuality.Normal && summonCount == 1 )
				{
					recipeId = 4;                               //高級召喚1体
				}
				else
				{
					recipeId = 10;                              //高級召喚10体
				}
				break;
			case eType.Soubi:
				if ( quality == eQuality.Confirm )
				{
					recipeId = p.RecipeId;
				}
				else if ( quality == eQuality.Normal && summonCount == 1 )
				{
					recipeId = 5;                               //通常召喚1体
				}
				else if ( quality == eQuality.Normal && summonCount != 1 )
				{
					recipeId = 11;                              //通常召喚10体
				}
				else if ( quality != eQuality.Normal && summonCount == 1 )
				{
					recipeId = 6;                               //高級召喚1体
				}
				else
				{
					recipeId = 12;                              //高級召喚10体
				}
				break;
			case eType.Recipe:
				recipeId = p.RecipeId;
				break;
			}

			//★とりかえしちゃった
			if( TutorialManager.getInstance() )
			{
				// While the tutorial manager instance exists, this overrides whatever id the
				// switch chose.
				recipeId = 999;
			}

			repeatNum = p.RepeatNum;
			
			// recipeData must be loaded before checkShort, which skips every check and returns
			// false when it is null.
			recipeData = Data.MasterData.Instance.GetSummonsRecipeData( recipeId );
			isShort = checkShort();
		}

		// Runs even when the cast failed, so the parts still redraw from whatever state the fields
		// hold.
		ApplyParts();
	}


	public void ApplyParts()
	{
		// BroadcastMessage calls MSG_ChildApply on this object and its descendants.
		// DontRequireReceiver prevents errors for objects that have no such method.
		this.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}

	#region Event

	public void OnCancelTap()
	{
		//通信タイフ中に反応しないようにロック
		if ( Controller.getInstance().is_lock == true ){ return; }
		PopupManager.Instance.Hide();
	}

	public void OnOkOrShopTap()
	{
		//通信タイフ中に反応しないようにロック
		if ( Controller.getInstance().is_lock == true ){ return; }

		// With no callback registered, OK just closes this popup.
		if ( resultAction != null )
		{
			SummonStartCheckPopupResult result = new SummonStartCheckPopupResult();
			result.RecipeId = recipeId;
			result.RepeatNum = repeatNum;
			result.IsShop = isShort;
			if ( isShort == false )
			{
				// Hide runs before the callback, so a popup opened by the callback is not the one
				// being hidden here.
				PopupManager.Instance.Hide();
				resultAction(result);
			}
			else
			{
				// On the short path, the result built above is not delivered. The limited-time
				// shop opens instead, and its end action flags isShopReturn for OnEnable.
				ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
				param.ShopId = ShopMainPopup.eShopId.LimitedTime;
				param.OnEndAction = () => {isShopReturn=true;};
				PopupManager.Instance.Show<ShopMainPopup>(param);
			}
		}
		else
		{
			PopupManager.Instance.Hide();
		}
	}

	/// <summary>
	/// 購入処理完了待ち
	/// </summary>
	public void OnBuyAndOkTap()
	{
		Controller controller = Controller.getInstance();

		//通信タイフ中に反応しないようにロック
		if ( controller.is_lock == true ){ return; }

		//購入したかったのでいくら必要か確認
		PurchaseItem purchaseData = getPurchaseItem( recipeId );
        // Equal counts as enough: 300 jewels can buy a package priced 300.
        if (SingletonBase<Data.UserData>.Instance.Jewel >= purchaseData.price)
        {
            //確認ポップアップ表示
            SummonItemBuyPopupParam param = new SummonItemBuyPopupParam();
            param.msgTitle = this.TitleText;
            param.msgItemName = purchaseData.name;
            param.OnOkTap = () => {
                controller.is_lock = true;
                //購入商品オーダー後に、召喚開始待ちのコルーチンに飛ばす
                controller.StartCoroutine(controller.OnWaitExchangeProcess(purchaseData, OnFinishWxchangeProcess(), false));
            };
            PopupManager.Instance.Show<SummonItemBuyPopup>(param);
        }
        else
        {
            //ショップへ飛ばすポップアップ
            Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
            param.RightImg = Common2ButtonPopupParam.eButtonImg.Shope;
            param.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
            param.Title = Data.MasterData.Instance.GetMessagText(298);
            param.Text = Data.MasterData.Instance.GetMessagText(147);
            param.CallbackLeftBtn = () =>
            {
                PopupManager.Instance.Hide();
            };
            param.CallbackRightBtn = () =>
            {
                ShopMainPopupParam p = PopupManager.Instance.GetParam<ShopMainPopupParam>();
                p.ShopId = ShopMainPopup.eShopId.Jewel;
                p.OnEndAction = () => { isShopReturn = true; };
                PopupManager.Instance.Show<ShopMainPopup>(p, true);
            };
            PopupManager.Instance.Show<Common2ButtonPopup>(param);
        }
	}

	/// <summary>
	/// Closes all popups and releases the lock, then after one frame re-enters OnOkOrShopTap with
	/// isShort forced false. The callback therefore receives the recipe and repeat count as if
	/// materials were sufficient.
	/// </summary>
	private IEnumerator OnFinishWxchangeProcess()
	{
		//まず一旦全てのポップアップを閉じる
		PopupManager.Instance.HideAll();
		//ロックを解除しないとYESからNOに移動出来ずに終了の玉のエフェクトが消せないのでロックを解除しておく
		Controller.getInstance().is_lock = false;
		yield return null;

		isShort = false;
		// OnOkOrShopTap returns at once while is_lock is set, so the unlock above is required for
		// this call to proceed.
		OnOkOrShopTap();
		yield break;
	}

	#endregion


	#region データ取得部

	//ショップデータからもらってきたい
	PurchaseItem getPurchaseItem( int recipeId )
	{
		// Outside Confirm, recipe ids map in four groups to fixed purchase ids: for example, 10
		// gives 9007, 3 gives 9004 and 999 gives 9006. An unlisted id returns null.
		int purchaseId = 0;
		if( quality != eQuality.Confirm )
		{
			switch( recipeId )
			{
			case 2:		//高級通常召喚（固定値なので要注意）
			case 4:
			case 6:
			case 999:	//とりかえしちゃった
				purchaseId = 9006;
				break;
			case 8:
			case 10:
			case 12:
				purchaseId = 9007;
				break;
			case 1:
			case 3:
			case 5:
				purchaseId = 9004;
				break;
			case 7:
			case 9:
			case 11:
				purchaseId = 9005;
				break;
			default:
				return null;
			}
		}
		else
		{
			//バナー商品が指定されていたらそのIDを召喚に適用するので、バナー用IDが売却レートを出すためのIDと被ってないか確認する事
			purchaseId = purchaseIdFromBanner;
		}

        // The lookup result is dereferenced without a check, so purchaseId must exist in master
        // data. effective_limit takes EffectivePeriodFrom.
        Data.PurchaseItemData purchaseItemData = Data.MasterData.Instance.GetPurchaseItemData(purchaseId);

        PurchaseItem purchaseItem = new PurchaseItem();
        purchaseItem.purchase_item_type = purchaseItemData.purchase_item_type;
        purchaseItem.purchase_item_id = purchaseItemData.purchase_item_id;
        purchaseItem.name = purchaseItemData.name;
        purchaseItem.quantity = purchaseItemData.quantity;
        purchaseItem.purchase_max = purchaseItemData.purchase_max;
        purchaseItem.price = purchaseItemData.price;
        purchaseItem.effective_limit = purchaseItemData.EffectivePeriodFrom;
        return purchaseItem;
	}

	#endregion


	#region ゲームオブジェクトイベント


	/// <summary>
	/// OnEnable this instance.
	/// </summary>
	private void OnEnable()
	{
		if ( isShopReturn == true )
		{
			// Holdings are rechecked because a shop visit can change them.
			isShort = checkShort();

			// Only IsShop is set, so RecipeId and RepeatNum reach the callback as 0.
			SummonStartCheckPopupResult result = new SummonStartCheckPopupResult();
			result.IsShop = true;

			if ( resultAction != null )
			{
				resultAction(result);
			}

			ApplyParts();

			// Requires a SummonBodyView on the object at exactly this hierarchy path; otherwise
			// the next line dereferences null.
			SummonBodyView view = GameObject.Find( "UI Root (2D)/Camera/Body" ).GetComponent<SummonBodyView>();
			view.OnSeupDisplayEvent();
			isShopReturn = false;
		}
	}
	#endregion




	#region ポップアップ内項目

	/// <summary>
	/// Looks up each material's condition for recipeId, stores it, and flags a shortage when the
	/// held count is below the required quantity. For example, needing 3 of id 12 while holding 2
	/// returns true. All six ids are visited even after a shortage is found, so the dictionary is
	/// complete for the parts.
	/// </summary>
	bool checkShort()
	{
		bool result = false;

		if ( recipeData != null )
		{
			conditionlDataList.Clear();
			Data.SummonsConditionData conditionData = null;
			for( int i=0; i<MaterialIdList.Length; i++ )
			{
				int target = MaterialIdList[i];
				conditionData = Data.MasterData.Instance.GetSummonsConditionData( recipeId, target );
				conditionlDataList.Add( target, conditionData );
				if( conditionData != null )
				{
					int num = Data.UserData.Instance.SummonMaterial.GetNum( target );
					if( num < conditionData.quantity ){
					    result = true;
					}
				}
			}
			
			// For non-Recipe types, the subWindow child's label shows the package price. This
			// calls getPurchaseItem, so it needs a recipe id that has a purchase entry.
			if( summonType != eType.Recipe ){	//合成の時は表示へSetActiveしない
				//金額の表示
				GameObject basePriceObj = transform.FindChild("subWindow").gameObject;
				basePriceObj.SetActive( true );
				basePriceObj.GetComponentInChildren<UILabel>().text = getPurchaseItem( recipeId ).price.ToString();
			}
		}

		return result;
	}

	#region primitive

	public string TitleText
	{
		get
		{
			switch( summonType )
			{
			case eType.Nyanko:
				return Data.MasterData.Instance.GetMessagText(46);
			case eType.Tori:
				return Data.MasterData.Instance.GetMessagText(47);
			case eType.Soubi:
				return Data.MasterData.Instance.GetMessagText(48);
			case eType.Recipe:
				return Data.MasterData.Instance.GetMessagText(50);
			default:
				return string.Empty;
			}
		}
	}
	
	public string MessageText
	{
		get
		{
			if( isShort )
			{
				if( IsShortMaterial(12) || IsShortMaterial(12) )
				{
					return Data.MasterData.Instance.GetMessagText(56);
				}
				else
				{
					return Data.MasterData.Instance.GetMessagText(56);
				}
			}
			else
			{
				// Without a shortage, the three summon types share one message and Recipe gets its
				// own.
				switch( summonType )
				{
				case eType.Nyanko:
				case eType.Tori:
				case eType.Soubi:
					return Data.MasterData.Instance.GetMessagText(49);
				case eType.Recipe:
					return Data.MasterData.Instance.GetMessagText(51);
				}
			}
			return Data.MasterData.Instance.GetMessagText(49);
		}
	}
	
	public string Material12NumText
	{
		get
		{
			if( recipeData != null )
			{
				Data.SummonsConditionData data = null;
				if( conditionlDataList.TryGetValue( 12, out data ) )
				{
					if( data != null )
					{
						return "召喚札x" + data.quantity.ToString();
					}
				}
			}
			return string.Empty;
		}
	}
	
	public string Material13NumText
	{
		get
		{
			if( recipeData != null )
			{
				Data.SummonsConditionData data = null;
				if( conditionlDataList.TryGetValue( 13, out data ) )
				{
					if( data != null )
					{
						return "高級札x" + data.quantity.ToString();
					}
				}
			}
			return string.Empty;
		}
	}
	
	/// <summary>
	/// When there is no condition for the id, this returns just "x" with no number.
	/// </summary>
	public string GetMaterialNumText(int id)
	{
		Data.SummonsConditionData data = null;
		if( conditionlDataList.TryGetValue( id, out data ) && data != null )
		{
			return "x" + data.quantity.ToString();
		}
		return "x";
	}
	
	/// <summary>
	/// Reads the user's current count on every call instead of using isShort, so each label's
	/// colour reflects holdings at the time it is applied.
	/// </summary>
	public bool IsShortMaterial( int id )
	{
		Data.SummonsConditionData data = null;
		if( ! conditionlDataList.TryGetValue( id, out data ) )
		{	
			return false;
		}
		if( data == null )
		{
			return false;
		}
		int num = Data.UserData.Instance.SummonMaterial.GetNum( id );
		if( num < data.quantity )
		{
			return true;
		}
		return false;
	}
	
	public eType SummonType
	{
		get
		{
			return this.summonType;
		}
	}
	
	public eQuality Quality
	{
		get
		{
			return this.quality;
		}
	}

	/// <summary>
	/// True exactly when the recipe has a condition for material 12. The parts use it to show one
	/// of the two ticket sprites and hide the other.
	/// </summary>
	public bool IsUseMaterial12
	{
		get
		{
			if( recipeData != null )
			{
				Data.SummonsConditionData data = null;
				if( conditionlDataList.TryGetValue( 12, out data ) )
				{
					//召喚札がデータにあったら通常召喚
					if( data != null )
					{
						return true;	//通常
					}
					return false;	//高級召喚
				}
			}
			return false;	//高級召喚
		}
	}

	public bool IsShort
	{
		get
		{
			return this.isShort;
		}
	}

	public string RecipeName
	{
		get
		{
			if( recipeData != null )
			{
				return recipeData.name;
			}
			return string.Empty;
		}
	}

	public int RecipeType
	{
		get
		{
			//猫＝１　鳥＝２　武＝３
			if( recipeData == null )
			{
				return 0;
			}
			return recipeData.summons_type;
		}
	}

	/// <summary>
	/// Bands the raw rarity: 1–2 give 1, 3–4 give 2, 5–6 give 3, and 7 or more give 4. For example,
	/// rarity 5 gives 3, and values of 0 or below give 1.
	/// </summary>
	public int Rarity
	{
		get
		{
			//下から：銅＝１　銀＝２　金＝３　虹＝４
			if( recipeData == null )
			{
				return 1;
			}
			if( recipeData.rarity <= 2 )
			{
				return 1;
			}
			if( recipeData.rarity <= 4 )
			{
				return 2;
			}
			if( recipeData.rarity <= 6 )
			{
				return 3;
			}
			return 4;
		}
	}

	public int RarityLv
	{
		//星の数　その変わり召喚確定の時も働いていいため、１オリジンです。
		get
		{
			if( recipeData == null )
			{
				return 0;
			}
			// Raw rarity value, compared against each star's rarePatsNo in the parts.
			return recipeData.rarity;
		}
	}
	#endregion
	#endregion
}
