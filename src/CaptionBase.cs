/*
 * Shows a caption whose sprite depends on frameType. Update also runs in the editor because of
 * ExecuteInEditMode. When frameType differs from the last applied value, Update looks up the
 * sprite name in m_SpriteNames and assigns it to the caption sprite.
 */
using System.Collections.Generic;

using UnityEngine;

//
//	COMG×ガチャで表示しているキャプション
//	 ガチャの筐体がキャプションにあたる
//

[ExecuteInEditMode]
public class CaptionBase : MonoBehaviour
{
	// キャプション内で表示するものを切り替える為のenum型
	public enum FrameType : int
	{
		RewordItems,	// リワードアイテム
		MoveDistance,	// 移動距離
		NyankoGrowth,	// 育成
		Ranking,		// ランキング
		Score,			// スコア
		UserLevel,		// 到達レベル

		LuckDisp,		// 運数値表示
		LuckBonus,		// 運達成ポイント
		LuckBonus1,     // 運達成ポイント(途中段階バージョン)
	}
	
	//
	//	SerializeField (Inspector表示用)
	//	
	[SerializeField]		private UISprite			m_CaptionSprite;
	// ガチャ時のフレーム
	[SerializeField]		private FrameType			m_FrameType;
	/// <summary>
	/// Every FrameType member has an entry, so a lookup fails only for a value cast outside the
	/// enum.
	/// </summary>
	private Dictionary<FrameType, string> m_SpriteNames = new Dictionary<FrameType, string>()
	{
		{FrameType.RewordItems,		"result_base_logo_1"},
		{FrameType.MoveDistance,	"result_base_logo_2"},
		{FrameType.NyankoGrowth,	"result_base_logo_3"},
		{FrameType.Ranking,			"result_base_logo_4"},
		{FrameType.Score,			"result_base_logo_5"},
		{FrameType.UserLevel,		"result_base_logo_6"},
		{FrameType.LuckDisp,		"result_base_logo_7"},
		{FrameType.LuckBonus,		"result_base_logo_8"},
		{FrameType.LuckBonus1,		"result_base_logo_9"}
	};

	//
	//	SerializeField
	//
	public FrameType frameType
	{
		get { return m_FrameType; }
		set
		{
			if(m_FrameType == value) return;
			m_FrameType = value;
		}
	}
	        /// <summary>
	        /// Starts at RewordItems, the enum's zero value, so a caption that begins as
	        /// RewordItems is not reassigned by Update until its type changes.
	        /// </summary>
	        FrameType					prevFrameType	{get;set;}
	        Dictionary<FrameType, string>	spriteNames
	{
		get { return m_SpriteNames; } }
	        UISprite					captionSprite
	{
		get
		{
			// Falls back to the first UISprite on this object or its children when none is
			// assigned, and keeps it for later calls.
			if(m_CaptionSprite == null) m_CaptionSprite = GetComponentInChildren<UISprite>();
			return m_CaptionSprite;
		}

		set
		{
			if(m_CaptionSprite == value) return;
			m_CaptionSprite = value;
		}
	}


	//
	//	method
	//
	void Awake()
	{

	}
	
	void Start ()
	{

	}
	

	// ガチャのフレームがかわったらスプライトを更新する
	void Update ()
	{
		if(prevFrameType != frameType)
		{
			captionSprite.spriteName = getSpriteName(frameType);
			prevFrameType = frameType;
		}
	}


	/// <summary>
	/// スプライト名を返す
	/// </summary>
	/// <param name="frameType">Frame type.</param>
	string getSpriteName(FrameType frameType)
	{
		return spriteNames[frameType];
	}

} // class CaptionBase
