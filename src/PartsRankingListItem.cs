/*
 * One display part of a ranking row. partsId selects which value of the row's root (rank, name,
 * score, conquest count or background) this part writes into the UILabel or UISprite on its own
 * object. It refreshes on Start and whenever the root broadcasts MSG_ChildApply.
 */
using UnityEngine;


public class PartsRankingListItem : MonoBehaviour 
{
	public enum eParts
	{
		None = 0,
		Rank123,
		Rank,
		UserName,
		Score,
        ConquestCount,
		BG,
	};
	[SerializeField]
	private	PartsRootRankingListItem	partsRoot;
	[SerializeField]
	private eParts						partsId;

	/// <summary>
	/// BROADCASTメッセージ処理.
	/// </summary>
	public void MSG_ChildApply()
	{
		if(this.partsRoot == null){
			return;
		}
		
		UILabel m_uiLabel = this.GetComponent<UILabel>();
		UISprite m_uiSprite = this.GetComponent<UISprite>();
		
		switch( this.partsId ){
		case eParts.None:
			break;
		case eParts.Rank123:
			if(m_uiSprite != null){
                // Ranks 1–3 get the sprite "font_rank1" to "font_rank3", and any other rank clears
                // it. The Rank label case below does the reverse, so ranks above 3 show as text
                // instead. A rank of 0 or less shows neither.
                if(0 < this.partsRoot.Rank && this.partsRoot.Rank <= 3){
                    m_uiSprite.spriteName = "font_rank" + this.partsRoot.Rank.ToString();
                }else{
					m_uiSprite.spriteName = string.Empty;
				}
			}
			break;
		case eParts.Rank:
			if(m_uiLabel != null){
				if(this.partsRoot.Rank > 3){
					m_uiLabel.text = this.partsRoot.Rank.ToString();
				}else{
					m_uiLabel.text = string.Empty;
				}
			}
			break;
		case eParts.UserName:
			if(m_uiLabel != null){
				m_uiLabel.text = this.partsRoot.UserName;
			}
			break;
		case eParts.Score:
			if(m_uiLabel != null){
                // The "{0:#,0}" format adds group separators, so 1234567 becomes "1,234,567" under
                // a comma-separator culture.
                m_uiLabel.text = string.Format("{0:#,0}", this.partsRoot.Score);
			}
            break;
        case eParts.ConquestCount:
            if (m_uiLabel != null)
            {
                m_uiLabel.text = this.partsRoot.ConquestCount.ToString();
            }
			break;
		case eParts.BG:
			if(m_uiSprite != null){
				if(this.partsRoot.IsMyRank == true){
					m_uiSprite.enabled = false;
				}else{
					// Rows alternate backgrounds by rank parity: even ranks use "waku4" and odd
					// ranks use "waku5". The player's own row hides its background instead, and
					// this case never re-enables it.
					if((this.partsRoot.Rank % 2) == 0){
						m_uiSprite.spriteName = "waku4";
					}else{
						m_uiSprite.spriteName = "waku5";
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	protected virtual void Start()
	{
		this.MSG_ChildApply();		
	}
}
