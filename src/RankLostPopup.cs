/*
 * Popup shown when a castle has been lost. Setup writes the area and castle sprites, the rank and
 * score texts and the skill effect from a RankLostPopupParam into the serialized widgets, skipping
 * any that are unassigned. It then shows either the lord's nyanko icon or the no-lord plate, and
 * keeps the close and revenge callbacks for the button handlers.
 */
using UnityEngine;

/// <summary>
/// 城奪還(ランク機能)ポップアップのクラス
/// </summary>
public class RankLostPopup : PopupBase 
{
	/// <summary>
	/// 奪われた旨のメッセージを表示するラベル
	/// </summary>
	[SerializeField] private UILabel m_LostMessageLabel;

	/// <summary>
	/// エリアを表示するスプライト
	/// </summary>
	[SerializeField] private UISprite m_AreaSprite;

	/// <summary>
	/// 城名を表示するスプライト
	/// </summary>
	[SerializeField] private UISprite m_CatsleNameSprite;
	
	/// <summary>
	/// 次の自分の順位を表示するラベル
	/// </summary>
	[SerializeField] private UILabel m_CurrentMyRankLabel;

	/// <summary>
	/// 自分が獲得したスコアを表示するラベル
	/// </summary>
	[SerializeField] private UILabel m_AquiredScoreLabel;

	/// <summary>
	/// 自分が1位になるまでの残りスコアを表示するラベル
	/// </summary>
	[SerializeField] private UILabel m_RestScoreLabel;

	/// <summary>
	/// スキル効果を表示するラベル
	/// </summary>
	[SerializeField] private UILabel m_SkillLabel;

	/// <summary>
	/// short版にゃんこアイコンプレハブ
	/// </summary>
	[SerializeField] private GameObject m_NyankoIconPrefab;

	/// <summary>
	/// にゃんこアイコン表示Root
	/// </summary>
	[SerializeField] private GameObject m_NyankoIconRoot;

	/// <summary>
	/// 城主が居なかった場合の表示用のルート
	/// </summary>
	[SerializeField] private GameObject m_NoJyoShuIconRoot;
	
	private System.Action m_callbackCloseBtn;
	private System.Action m_callbackRevengeBtn;

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		Initialize();
	}

	/// <summary>
	/// パラメータをセットアップ.
	/// </summary>
	/// <param name="param">パラメータ.</param>
	public override void Setup(PopupParamBase param)
	{
		// param must be a RankLostPopupParam; any other type yields null here and the first
		// property read below throws.
		RankLostPopupParam customParam = param as RankLostPopupParam;
		
		if(null != m_LostMessageLabel)
		{
			m_LostMessageLabel.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(9);
		}
		
		if(null != m_AreaSprite)
		{
			m_AreaSprite.spriteName = this.FindAreaSpriteNameFromAreaID(customParam.AreaID);
		}

		if(null != m_CatsleNameSprite)
		{
			// MakePixelPerfect resizes the widget to match the newly chosen sprite.
			m_CatsleNameSprite.spriteName = UIDef.GetCastleSpriteName(customParam.CastleID, UIDef.CastleNameType.MK);
			m_CatsleNameSprite.MakePixelPerfect();
		}
		
		if(null != m_CurrentMyRankLabel)
		{
			// Appends the rank suffix to the preformatted text, e.g. "5" becomes "5位".
			m_CurrentMyRankLabel.text = customParam.NextRankText + "位";
		}

		if(null != m_AquiredScoreLabel)
		{
			m_AquiredScoreLabel.text = customParam.AcquiredScoreText;
		}
		
		if(null != m_RestScoreLabel)
		{
			m_RestScoreLabel.text    = customParam.RestScoreText;
		}

		this.ShowCastleLoadIcon(customParam);

		if(null != m_SkillLabel)
		{
			m_SkillLabel.text = customParam.Effect;
		}

		m_callbackCloseBtn = customParam.CallbackCloseBtn;
		m_callbackRevengeBtn = customParam.CallbackRevengeBtn;
	}

	/// <summary>
	/// 城ルートアイコン生成
	/// </summary>
	/// <param name="myParam">OpenPopupする際にデータを渡してもらったクラス</param>
	private void ShowCastleLoadIcon(RankLostPopupParam myParam)
	{
		// Without a prefab the method returns before touching m_NoJyoShuIconRoot, so the no-lord
		// plate keeps its scene state.
		if( m_NyankoIconPrefab == null )
		{
			return;
		}

		// int.MinValue is what RankLostPopupParam.Clear assigns to NekoID, and here it means there
		// is no lord nyanko to show.
		if( myParam.NekoID == int.MinValue )
		{	// そもそも城主となるにゃんこが居なかった場合
			// ロード中のプレートを表示
			m_NoJyoShuIconRoot.SetActive(true);
			return ;
		}

		// 城主にゃんこのアイコン生成
		Network.Api.DataModel.MainCharacter nekoMaster = SingletonBase<Data.UserData>.Instance.GetMainCharacter(myParam.NekoID);

		GameObject objNyankoIconShortNormal = (GameObject)GameObject.Instantiate(m_NyankoIconPrefab);
		// 生成したオブジェクトの調整
		objNyankoIconShortNormal.transform.parent = m_NyankoIconRoot.transform;
		// Parenting keeps the world transform, so scale and position are reset to sit the icon at
		// the root's origin.
		objNyankoIconShortNormal.transform.localScale = new Vector3(1f, 1f, 1f);
		objNyankoIconShortNormal.transform.localPosition = new Vector3(0, 0, 0);

		// 生成したオブジェクトにデータをセット
		PartsRootNyankoIcon0 myIcon = objNyankoIconShortNormal.GetComponent<PartsRootNyankoIcon0>();
		// The data handed to the icon is the character looked up in Data.UserData by NekoID.
		myIcon.NyankoData = nekoMaster;

		// ロード中のプレートを非表示
		m_NoJyoShuIconRoot.SetActive(false);
	}

	/// <summary>
	/// !! AreaIDよりスプライト名を取得する !!
	/// </summary>
	/// <returns>The area sprite name from areaID.</returns>
	/// <param name="areaID">Area I.</param>
	private string FindAreaSpriteNameFromAreaID(int areaID)
	{
		
		// Only area IDs 1 to 6 map to a sprite, e.g. 4 gives "area_4"; any other value, including
		// the int.MinValue left by Clear, gives an empty sprite name.
		switch(areaID)
		{
		case 1: return "area_1";
		case 2: return "area_2";
		case 3: return "area_3";
		case 4: return "area_4";
		case 5: return "area_5";
		case 6: return "area_6";

		default:
			
			return string.Empty;
		}
	}

	/// <summary>
	/// 閉じるボタン押下時
	/// </summary>
	public void OnTouchClose()
	{
		// Unlike RankGetPopup, neither button handler here calls PopupManager.Hide; only the
		// stored callback runs.
		if (this.m_callbackCloseBtn !=  null)
		{
			this.m_callbackCloseBtn();
		}
	}

	/// <summary>
	/// リベンジボタン押下時
	/// </summary>
	public void OnTouchRevenge()
	{
		if (this.m_callbackRevengeBtn !=  null)
		{
			this.m_callbackRevengeBtn();
		}
	}
}
