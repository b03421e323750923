/*
 * Fills one element of a ranking reward row. Each instance is configured with a partsId and, for
 * reward parts, a RewordNo. MSG_ChildApply reads the matching value from partsRoot and uses it to
 * set this object's UILabel or UISprite, or to build an Icon. It runs once in Start and again
 * whenever MSG_ChildApply is sent to the object, for example by a BroadcastMessage from a parent.
 * Rank parts share partsRoot's UpperRank, CenterRank and LowerRank, while reward parts pass
 * RewordNo to partsRoot to pick one reward.
 */
using UnityEngine;

using Icon;

/// <summary>
/// イベント報酬パーツ
/// </summary>
public class RankingRewardListItemParts : MonoBehaviour 
{
	/// <summary>
	/// どの値表示かを識別するID
	/// </summary>
	public enum eParts
	{
		None,
        MainSubTag,
        UpperRank,
        CenterRank,
        LowerRank,
        /// <summary>
        /// RewordGroup toggles every UISprite under this object instead of setting one widget.
        /// </summary>
        RewordGroup,
        RewordIcon,
        RewordName,
        RewordNum,
	}

	/// <summary>
	/// 表示を担当するパーツルート
	/// </summary>
	[SerializeField]
	private RankingRewardListItemPartsRoot partsRoot;

	/// <summary>
	/// 表示対象パーツ種別.
	/// </summary>
	[SerializeField]
	private eParts partsId;
	
	/// <summary>
	/// 報酬番号
	/// </summary>
    [SerializeField]
	private int RewordNo;
	

	/// <summary>
	/// 設定反映・更新
	/// </summary>
	public void MSG_ChildApply()
	{
		// With no parts root nothing is changed, so the widget keeps its previous content.
		if(null == partsRoot)
		{
			return;	
		}

    	// Both lookups may return null; each case below that needs one skips its write when it is
    	// missing.
    	var uiLabel = GetComponent<UILabel>();
    	var uiSprite = GetComponent<UISprite>();

        
        // 本戦報酬内容
        switch (partsId)
        {
            case eParts.MainSubTag:
                // 本戦３ランキング報酬
                // 本戦・アイテム切替スプライトの制御
                if (uiSprite != null)
                {
                    if (partsRoot.IsMainTag)
                    {
                        uiSprite.spriteName = "font_shusen";
                    }
                    else
                    {
                        uiSprite.spriteName = "font_sonota"; // 「 その他 」画像
                    }
                }
                break;

            case eParts.UpperRank:
                // 本戦・本戦以外共通
                // 上位ランク
                if (uiLabel != null)
                {
                    // A rank of 0 clears the label; otherwise the number gets the suffix, e.g. 3
                    // gives "3位".
                    if (partsRoot.UpperRank == 0) // 順位0の場合
                    {
                        uiLabel.text = string.Empty;
                    }
                    else
                    {
                        uiLabel.text = partsRoot.UpperRank + "位";
                    }
                }
                break;
            
            case eParts.CenterRank:
                // 本戦・本戦以外共通
                // なみ表記
                if (uiLabel != null)
                {
                    // The inverse of the other rank parts: 0 shows "～" and any non-zero value
                    // clears the label.
                    if (partsRoot.CenterRank == 0)  // 順位0の場合
                    {
                        uiLabel.text = "～";
                    }
                    else
                    {
                        uiLabel.text = string.Empty;
                    }
                }
                
                break;
            
            case eParts.LowerRank:
                // 本戦・本戦以外共通
                // 下位ランク
                if (uiLabel != null)
                {
                    if (partsRoot.LowerRank == 0) // 順位0の場合
                    {
                        uiLabel.text = string.Empty;
                    }
                    else
                    {
                        uiLabel.text = partsRoot.LowerRank + "位";
                    }
                }
                
                break;

            case eParts.RewordGroup:
                // 本戦・本戦以外共通
                // 報酬グループ
                UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                // GetComponentsInChildren includes this object's own UISprite and skips inactive
                // children by default; every sprite found gets the same enabled state from
                // IsRewordGroup(RewordNo).
                foreach (var sprite in sprites)
                {
                    if (partsRoot.IsRewordGroup(RewordNo))
                    {
                        sprite.enabled = true;
                    }
                    else
                    {
                        sprite.enabled = false;
                    }
                }

                break;
            
            case eParts.RewordIcon:
                // 本戦・本戦以外共通
                // 報酬アイテムアイコン
                var tmpIcon = GetComponent<Icon.Icon>();
                if (tmpIcon != null)
                {
                    // Depth defaults to 10 when the object has no UISprite; otherwise the icon
                    // takes that sprite's depth and the sprite itself is hidden.
                    int depth = 10;
                    if (uiSprite != null)
                    {
                        depth = uiSprite.depth;
                        uiSprite.enabled = false; //下敷きを非表示に含む
                    }

                    var data = partsRoot.GetRewardData(RewordNo);

                    // Unknown reward types keep this default of item category with ID 1.
                    var kind = Icon.Category.Item;
                    var id = 1;
                    switch (data.reward_type)
                    {
                        case 2: //! ネコ
                            kind = Icon.Category.Character;
                            // シリーズIDに変換する為の処理
                            var nyankoMaster = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaBaseData(data.reward_value_1);
                            // Character rewards are looked up in the nyanko master by
                            // reward_value_1 and shown by series; series_id is a string parsed
                            // with int.Parse, which throws FormatException if it is not numeric.
                            id = int.Parse(nyankoMaster.series_id);
                            break;
                    
                        case 3: //! とり軍師
                            kind = Icon.Category.Pet;
                            id = data.reward_value_1;
                            break;
                    
                        case 4: //! アクセサリー
                            kind = Icon.Category.Accessory;
                            id = data.reward_value_1;
                            break;
                    
                        case 1:  //! GEM
                        case 5:  //! 経験値
                        case 6:  //! 合成素材
                        case 7:  //! ゴールドチケット
                        case 8:  //! ルビーチケット
                        case 999://! お金
                            kind = Icon.Category.Item;
                            id = data.reward_value_1;
                            break;
                    
                        case 9:  // ! ガチャチケット.
						    // Type 9 gets the SummonsRecipe icon category, while the name case
						    // below resolves it through the item name lookup like the other item
						    // types.
						    kind = Icon.Category.SummonsRecipe;
						    id = data.reward_value_1;
						    break;
                        default:
                            break;
                    }

                    // Every icon built here uses size S, the chosen depth and a final argument of
                    // 0.
                    tmpIcon.Initialize(kind , id , Size.S, depth, 0);
                }
                break; 
                

            case eParts.RewordName:
                // 本戦・本戦以外共通
                // 報酬名
                if (uiLabel != null)
                {
                    var data = partsRoot.GetRewardData(RewordNo);
                    switch (data.reward_type)
                    {
                        case 2:
                            var nyankoMaster = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaBaseData(data.reward_value_1);
                            uiLabel.text = nyankoMaster.name;
                            break;
                    
                        case 3:
                            var toriGunshiMaster = SingletonBase<Data.MasterData>.Instance.GetToriGunshiBaseData(data.reward_value_1);
                            uiLabel.text = toriGunshiMaster.name;
                            break;
                    
                        case 4:
                            // Accessory masters are keyed by a five-digit zero-padded string, e.g.
                            // reward_value_1 of 42 gives "00042".
                            var accessoryMaster = SingletonBase<Data.MasterData>.Instance.GetAccessoryBaseData(data.reward_value_1.ToString("D5"));
                            uiLabel.text = accessoryMaster.name;
                            break;
                    
                        case 1:  //! GEM
                        case 5:  //! 経験値
                        case 6:  //! 合成素材
                        case 7:  //! ゴールドチケット
                        case 8:  //! ルビーチケット
                        case 9:  //! ガチャチケット
                        case 999://! お金
							uiLabel.text = DataUtil.GetItemNameByID(data.reward_value_1);
                            break;

                        // Any other reward type leaves the label text unchanged.
                        default:
                            break;
                    }
                }

                break;
            
            case eParts.RewordNum:
                // 本戦・本戦以外共通
                // 報酬個数
                if (uiLabel != null)
                {
                    // The count text is formatted entirely by partsRoot.RewordNumText for this
                    // RewordNo.
                    uiLabel.text = partsRoot.RewordNumText(RewordNo);
                }

                break;
        }
		return;
	}

	/// <summary>
	/// Start処理
	/// </summary>
	protected virtual void Start()
	{
		// Applies once at start so the widget is filled even if no MSG_ChildApply message arrives.
		MSG_ChildApply();
	}
}
