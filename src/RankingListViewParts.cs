/*
 * Fills one piece of the ranking page according to its inspector-set paramId. It reads values from
 * the referenced RankingListView and from master data, then writes them into a UILabel or UISprite
 * on this object or its children. MSG_InitView and MSG_SetupInfo share the same dispatch except
 * for NotEntory. The two click handlers pass this part's configured area or territory tab id back
 * to the list view. Without a RankingListView reference, every public method does nothing.
 */
using UnityEngine;
using Data;

//--------------------------------------------------------------------
//
//	ランキングページで配置されている部品用スクリプトクラス
//
//--------------------------------------------------------------------
public class RankingListViewParts : MonoBehaviour
{
	/// セットアップID.
	public enum eParamId : int
	{
		/// 不明.
		None = 0,
		/// 賞品交換期限.
		TimeLimit,
		/// 到達ステージ.
		MainStage,
		/// グレード.
		Grade,
		/// エリアタブ.
		AreaTab,
		/// 城タブ.
		TerritoryTab,
		/// 城スキル.
		TerritorySkil,
		/// 参加していない.
		NotEntory,
		/// 利用可能ランク.
		AvailableRank,
	}

	/// セットアップID.
	[SerializeField]
	private eParamId	paramId;

	/// エリアタブ用エリアID.
	[SerializeField]
	private int		areaId;

	/// 城タブ用タブID.
	[SerializeField]
	private int		territorytabId;

	/// ランキングページクラス.
	[SerializeField]
	private RankingListView	objRankingListView;

//--------------------------------------------------------------------
//	初期化関連
//--------------------------------------------------------------------
	/// 表示初期化.
	public void MSG_InitView( )
	{
		if( objRankingListView == null )
		{
			return;
		}

		// Either may be null; each case checks the one it uses and leaves the other untouched.
		UILabel		Label    = this.GetComponent<UILabel>();
		UISprite	Sprite   = this.GetComponent<UISprite>();

		switch( paramId )
		{
		case eParamId.TimeLimit:		// 賞品交換期限.
			if( Label != null )
			{
				Label.text = objRankingListView.RankingRimitDate;
			}
			break;

		case eParamId.MainStage:		// 到達ステージ.
			if( Sprite != null )
			{
				// A territory id of 0 means there is no main stage, so the sprite name is cleared
				// instead of looking up a castle.
				if( objRankingListView.MainTerritoryId != 0 )
				{
					Sprite.spriteName	= UIDef.GetCastleSpriteName( objRankingListView.MainTerritoryId, UIDef.CastleNameType.MF );
					Sprite.MakePixelPerfect();
				}
				else
				{
					Sprite.spriteName	= string.Empty;
				}
			}
			break;

		case eParamId.Grade:			// グレード.
			if( Sprite != null )
			{
				// For example, Grade 3 selects sprite "rank3".
				Sprite.spriteName	= "rank"+objRankingListView.Grade.ToString();
			}
			break;

		case eParamId.AreaTab:			// エリアタブ.
			SetupAreaTab();
			break;

		case eParamId.TerritoryTab:		// 城タブ.
			SetupTerritoryTab();
			break;

		case eParamId.TerritorySkil:	// スキル.
			if( Label != null )
			{
				Label.text = objRankingListView.SelectActiveTerritorySkill	;
			}
			break;

		case eParamId.NotEntory:		// 参加していない.
			if( Label != null )
			{
				// On the initial view this case always blanks the text and hides the sprite;
				// MSG_SetupInfo decides by IsLankingList instead.
				Label.text = string.Empty;
			}

			if( Sprite != null )
			{
				Sprite.enabled = false;
			}
			break;

		case eParamId.AvailableRank:	// 利用可能ランク.
			if( Label != null )
			{
				// When the selected territory has no skill control data, the label keeps its
				// previous text.
				SkillControlData	CData	= SingletonBase<MasterData>.Instance.GetSkillControlDatas(objRankingListView.SelectTerritoryId);
				if( CData != null )
				{
					string		Mes		= SingletonBase<MasterData>.Instance.GetMessagText( 74 );		//! 74=[Rank {0}~] 
					Label.text = string.Format( Mes, CData.available_rank );
				}
			}
			break;
		}
	}

	/// 情報初期化.
	public void MSG_SetupInfo( )
	{
		if( objRankingListView == null )
		{
			return;
		}

		UILabel		Label    = this.GetComponent<UILabel>();
		UISprite	Sprite   = this.GetComponent<UISprite>();

		switch( paramId )
		{
		case eParamId.TimeLimit:		// 賞品交換期限.
			if( Label != null )
			{
				Label.text = objRankingListView.RankingRimitDate;
			}
			break;

		case eParamId.MainStage:		// 到達ステージ.
			if( Sprite != null )
			{
				if( objRankingListView.MainTerritoryId != 0 )
				{
					Sprite.spriteName	= UIDef.GetCastleSpriteName( objRankingListView.MainTerritoryId, UIDef.CastleNameType.MF );
					Sprite.MakePixelPerfect();
				}
				else
				{
					Sprite.spriteName	= string.Empty;
				}
			}
			break;

		case eParamId.Grade:			// グレード.
			if( Sprite != null )
			{
				Sprite.spriteName	= "rank"+objRankingListView.Grade.ToString();
			}
			break;

		case eParamId.AreaTab:			// エリアタブ.
			SetupAreaTab();
			break;

		case eParamId.TerritoryTab:		// 城タブ.
			SetupTerritoryTab();
			break;

		case eParamId.TerritorySkil:	// スキル.
			if( Label != null )
			{
				Label.text = objRankingListView.SelectActiveTerritorySkill	;
			}
			break;

		case eParamId.NotEntory:		// 参加していない.
			if( Label != null )
			{
				// When IsLankingList is true the label is blanked and the sprite hidden; otherwise
				// message 254 is shown and the sprite enabled.
				if( objRankingListView.IsLankingList == true )
				{
					Label.text = string.Empty;
				}
				else
				{
					Label.text = SingletonBase<MasterData>.Instance.GetMessagText( 254 );		//! 254=未参加
				}
			}

			if( Sprite != null )
			{
				if( objRankingListView.IsLankingList == true )
				{
					Sprite.enabled = false;
				}
				else
				{
					Sprite.enabled = true;
				}
			}
			break;

		case eParamId.AvailableRank:	// 利用可能ランク.
			if( Label != null )
			{
				SkillControlData	CData	= SingletonBase<MasterData>.Instance.GetSkillControlDatas(objRankingListView.SelectTerritoryId);
				if( CData != null )
				{
					string		Mes		= SingletonBase<MasterData>.Instance.GetMessagText( 74 );		//! 74=[Rank {0}~] 
					Label.text = string.Format( Mes, CData.available_rank );
				}
			}
			break;
		}
	}

//--------------------------------------------------------------------
//	サブ処理
//--------------------------------------------------------------------
	/// エリアタブ設定.
	void SetupAreaTab( )
	{
		// GetComponentsInChildren also returns a UISprite on this object itself; only sprites
		// named btn_img are changed.
		foreach( UISprite Sprite in this.transform.GetComponentsInChildren<UISprite>() )
		{
			if( Sprite == null ){
				continue;
			}
			if( Sprite.name != "btn_img" ){
				continue;
			}

			// For example, areaId 2 with area 2 selected gives "i_area2_on"; with any other area
			// selected it gives "i_area2_off".
			if( objRankingListView.SelectArea == areaId ){
				Sprite.spriteName	= string.Format( "i_area{0}_on", areaId );
			}else{
				Sprite.spriteName	= string.Format( "i_area{0}_off", areaId );
			}
		}
	}

	/// 城タブ設定.
	void SetupTerritoryTab( )
	{
		foreach( UISprite Sprite in this.transform.GetComponentsInChildren<UISprite>() )
		{
			if( Sprite.name == "tab" )
			{
				// The active tab gets tab1 at depth 4 and the others get tab2 at depth 2, so the
				// active tab draws above its neighbours.
				Sprite.spriteName	= objRankingListView.SelectActiveTerritoryTab!=territorytabId ? "tab2" : "tab1";
				Sprite.depth		= objRankingListView.SelectActiveTerritoryTab!=territorytabId ? 2     : 4;
				Sprite.MakePixelPerfect();
			}
			else if( Sprite.name == "Shiro_MF" )
			{
				// territorytabId is a 1-based position among territories of the selected area, in
				// the collection's enumeration order. With territorytabId 2, the second matching
				// territory supplies the castle sprite; if fewer territories match, the sprite is
				// left unchanged.
				int		Num	= 0;
				foreach( var d in SingletonBase<MasterData>.Instance.TerritoriesDatas )
				{
					if( d.Value.area_id == objRankingListView.SelectArea )
					{
						++Num;
						if( Num == territorytabId )
						{
							Sprite.spriteName	= UIDef.GetCastleSpriteName( d.Value.id, UIDef.CastleNameType.MF );
							Sprite.MakePixelPerfect();
							break;
						}
					}
				}
			}
		}
	}

//--------------------------------------------------------------------
//	ボタン処理
//--------------------------------------------------------------------
	/// エリアタブ：選択.
	public void OnClickArea( )
	{
		if( objRankingListView == null ){
			return;
		}
		// Passes this part's inspector-set areaId; the button changes nothing locally.
		objRankingListView.OnChildChangeArea( areaId );
	}

	/// 城タブ：選択.
	public void OnClickTerritoryTab( )
	{
		if( objRankingListView == null ){
			return;
		}
		// Passes the inspector-set territorytabId, the same 1-based position that
		// SetupTerritoryTab uses.
		objRankingListView.OnChildChangeTerritoryTab( territorytabId );
	}
}
