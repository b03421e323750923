/*
 * Renders one element of a territory list row from the values held by its parent root component.
 * Each instance gets a part kind in the inspector. The public MSG_ChildApply writes the matching
 * value to this object's UILabel, its UISprite, its button components or its children, and it does
 * nothing without a root. A conquered castle colors its rank parts red; other castles use one
 * fixed color. Start is empty, so a part changes only when MSG_ChildApply is called.
 */
using UnityEngine;
using Data;

public class PartsTerritoryInfoList : MonoBehaviour
{
	// 自分のパーツID
	public enum eParts
	{
		None,           //!< 無し
		Area,           //!< エリア
		Name,           //!< 城の名前
		Rank,           //!< ランク
		Skill,          //!< スキル
		SkillOn,        //!< スキル固定
		Socre,          //!< 城の経験値
		ConquerableScore,
		ConquerableGroup,   //!< 城支配まであと
		Lost,           //!< 更新消失
		RevengeTime,    //!< 復讐可能時間
		RevengeGroup,   //!< 復讐グループ不可視化
		NyankoIcon,		//!< スキル画面の猫のアイコン
		SetLordBtn,		//!< 城主にするボタン
		RankImg, //!< ランクの赤字
		RankSlash, //!< ランクの黒字
		AvailableRank, //!< 戦闘参加可能ランク
	};

	[SerializeField] private PartsRootTerritoryInfoList partsRoot = null;		//親にいるスクリプトへの参照
	[SerializeField] private eParts partsId = eParts.None;						//どのパーツかのID

	/// <summary>
	/// 親クラスで データを更新されたときに呼ばれます．
	/// </summary>
	public void MSG_ChildApply()
	{
		if ( partsRoot == null )
			return;
        
		// Either lookup may return null, and each case checks only the component it uses; the
		// group and button cases use neither.
		UILabel label  = GetComponent<UILabel>();
		UISprite sprite = GetComponent<UISprite>();

		switch( partsId )
		{
                case eParts.Area:      //エリアアイコン
                {
	            	// The sprite name is built from the area ID, so area ID 3 gives "area_3".
	            	if( sprite != null )
	                	sprite.spriteName = "area_" + partsRoot.AreaId;
                }
                break;
                    
                case eParts.Name:       //城の名前
                {
                	if( sprite != null )
                	{
                		// The name sprite is set through UIUtil with the fixed argument 5, and
                		// MakePixelPerfect then resizes it to the sprite's native size.
                		UIUtil.SetCastleName( ref sprite ,partsRoot.NameId ,5 );
                		sprite.MakePixelPerfect();
                	}
                }
                
                break;
                case eParts.Rank:       //城ランク
                {
                	if( label != null )
                	{
			            label.text = partsRoot.NowRank;

			            // A conquered castle shows its rank in red; any other castle gets the
			            // fixed RGB color that RankImg, RankSlash and AvailableRank also use.
			            if (partsRoot.IsConquest == true)    
			            {
			            	label.color = Color.red;
			            }
			            else
			            {
			            	label.color = new Color32 ( 86 , 36 , 36 , 255);
			            }
                    }
                }
                break;
                case eParts.Skill:      //城スキル
                {
                	if( label != null )
                	{
						string work = partsRoot.SkillText;
						// The skill text is flattened to one line by removing "<br>" tags and
						// platform newlines with no space put in their place, so "A<br>B" shows as
						// "AB".
						work = work.Replace( "<br>" , string.Empty );
						work = work.Replace( System.Environment.NewLine , string.Empty );
                		label.text = work;
                	}
                }
                break;
                
                case eParts.SkillOn:      //有効スキル
                {
                	if( sprite != null )
                	{
                		// The skill marker is hidden in the last list and for lost castles
                		// whatever IsSkillOn says; anywhere else it follows IsSkillOn.
                		if( ( partsRoot.Mode == PartsRootTerritoryInfoList.eMode.LastList ) || ( partsRoot.IsLost == true ) )
                			sprite.enabled = false;
                		else
                			sprite.enabled = partsRoot.IsSkillOn;
                	}
                }
                break;
                
                case eParts.Socre:    //経験値
                {
                	if( label != null )
                		label.text = partsRoot.Score;
                }
                break;
                case eParts.ConquerableScore:    //支配可能ポイント
                {
                	if( label != null )
                	{
                		// While the castle is conquered the remaining-score text is blanked, and
                		// the ConquerableGroup part shows a conquest message in that state
                		// instead.
                		if (partsRoot.IsConquest == true)
                		{
                        	label.text = string.Empty;
                		}
                		else
                		{
                			label.text = partsRoot.ConquerableScore;
                		}
                	}
                }
                break;
                case eParts.ConquerableGroup:    //支配可能ポイント
                {
                	// This needs a child named "font_need_score" that has a UILabel. In the
                	// conquered state the label also moves to x = 80 and keeps its y and z.
                	if (partsRoot.IsConquest == true)
                	{
	                	( transform.FindChild( "font_need_score" ).GetComponent<UILabel>() ).text = "城支配中！！　";
                    	Transform target = (transform.FindChild("font_need_score")).transform;
						target.localPosition = new Vector3(80, target.localPosition.y, target.localPosition.z);
                	}
                	else
                	{
	                	( transform.FindChild( "font_need_score" ).GetComponent<UILabel>() ).text = "城支配まであと";
                	}
                }
                break;
                
                case eParts.Lost:
                {
                	if( sprite != null )
                		sprite.enabled = partsRoot.IsLost;
                }
                break;
                case eParts.RevengeTime:  //復讐までの時間
                {
                	// The revenge-time label is hidden in every case, and no root value is read.
                	if( label != null )
                		label.enabled = false;
                }
                break;
                case eParts.RevengeGroup:
                {
                    // Every child of the revenge group is deactivated, whatever the root's state.
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
                case eParts.NyankoIcon:
                {
	                // Each child is active exactly when the castle's lord flag is set.
	                for( int i = 0; i < transform.childCount; i++ )
	                	transform.GetChild(i).gameObject.SetActive( partsRoot.IsLord );

                }
                break;
                case eParts.SetLordBtn:
                {
                	UIButton button = GetComponent<UIButton>();
                	UIButtonScale scale = GetComponent<UIButtonScale>();
                	BoxCollider bc = GetComponent<BoxCollider>();
                	
                	// The lord button can be clicked only in List mode for a conquered or lord
                	// castle: the collider, scale effect and button are enabled, and the sprites
                	// get the "on" image. In every other case they are disabled, with the "off"
                	// image in List mode and an empty sprite name in any other mode.
                	if ( partsRoot.Mode == PartsRootTerritoryInfoList.eMode.List )
                	{
                		if ( partsRoot.IsConquest == true || partsRoot.IsLord == true )
                		{
                			if( bc != null )
                				bc.enabled = true;
                			if( scale != null )
                				scale.enabled = true;
                			if( button != null )
                				button.enabled = true;

                			// GetComponentsInChildren also returns a UISprite on this object
                			// itself, so that sprite gets the same name as the children.
                			UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                			foreach ( UISprite child in sprites )
                				child.spriteName = "i_jousyu_on";
                			
                		}
                		else
                		{
                			if( bc != null )
                				bc.enabled = false;
                			if( scale != null )
                				scale.enabled = false;
                			if( button != null )
                				button.enabled = false;

                			UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                			foreach ( UISprite child in sprites )
                				child.spriteName = "i_jousyu_off";
                		}
                	}
                	else if( partsRoot.Mode == PartsRootTerritoryInfoList.eMode.LastList )
                	{
                			if( bc != null )
                				bc.enabled = false;
                			if( scale != null )
                				scale.enabled = false;
                			if( button != null )
                				button.enabled = false;

                			UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                			foreach ( UISprite child in sprites )
                				child.spriteName = string.Empty;

                	}
                	else
                	{
                			if( bc != null )
                				bc.enabled = false;
                			if( scale != null )
                				scale.enabled = false;
                			if( button != null )
                				button.enabled = false;

                			UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                			foreach ( UISprite child in sprites )
                				child.spriteName = string.Empty;
                	}
                		
                }
                break;
                case eParts.RankImg:
                case eParts.RankSlash:
                {
                    if (label != null)
                    {
                        if (partsRoot.IsConquest == true)
                        {
							label.color = Color.red;
                        }
                        else
                        {
                        	label.color = new Color32 ( 86 , 36 , 36 , 255);
                        }
                    }
				}
				break;
				case eParts.AvailableRank:
				{
					if ( label != null )
					{
						// The rank needed to take part comes from the master skill-control data
						// found by the castle name ID. When there is no entry, the label keeps its
						// previous text but is still recolored.
						var scd = MasterData.Instance.GetSkillControlDatas( partsRoot.NameId );
						if ( scd != null )
						{
							label.text = scd.available_rank;
						}
						
						if (partsRoot.IsConquest == true)
						{
							label.color = Color.red;
						}
						else
						{
							label.color = new Color32 (86 , 36 , 36 , 255);
						}
					}
				}
				break;
		}
	}

	// 開始処理（アップデートが一度でも始まる前の処理です）
	public void Start()
	{
	}
}
