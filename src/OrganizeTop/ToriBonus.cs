/*
 * Shows the best-partner bonus for the main character's series and the chosen support character,
 * as looked up in master data. With no matching bonus, it shows a message-table text and hides the
 * content area and frame. Otherwise it shows one skill description at level 1.
 */
using UnityEngine;
using System;

namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;
    using Buff;

    public class ToriBonus : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_BonusDesc;

        [SerializeField]
        private UILabel m_Text;
        
        [SerializeField]
        private UISprite m_BaseFrame;
        
        [SerializeField]
        private UIWidget m_ContentHolder;


        public void Setup( MainCharacter nyankoData, SupportCharacter toriData )
        {
            MasterData md = SingletonBase<MasterData>.Instance;

            int seriesId = DataUtil.GetSeriesIdFromNyankoId( nyankoData.main_character_id );
            var bestPartnerBonus = md.GetBestPartnerBonusData( seriesId, toriData.support_character_id );

            // With no bonus, a message-table text goes into Desc and the content holder and frame
            // are hidden.
            if ( bestPartnerBonus.Count == 0 ) {
                Desc = md.GetMessagText( 30 );
                ContentHolder.gameObject.SetActive( false );
                BaseFrame.enabled = false;
                return;
            }

            Text = string.Empty;
            // Sorting by ascending id fixes which entry is picked. With two or more entries, the
            // second-lowest id is shown, followed by " 他".
            bestPartnerBonus.Sort( (a,b) => a.id - b.id );
            Desc = string.Empty;
            if ( bestPartnerBonus.Count == 1 )
            {
                Text = DataUtil.GetSkillDescription( bestPartnerBonus[0].skill_id, 1 );
            }
            else if ( bestPartnerBonus.Count > 1 )
            {
                Text = DataUtil.GetSkillDescription( bestPartnerBonus[1].skill_id, 1 );
                Text += " 他";
            }
        }

        private string Desc
        {
            get { return m_BonusDesc.text; }
            set { m_BonusDesc.text = value; }
        }

        private string Text
        {
            get { return m_Text.text; }
            set { m_Text.text = value; }
        }

        private UISprite BaseFrame
        {
            get { return m_BaseFrame; }
        }

        private UIWidget ContentHolder
        {
            get { return m_ContentHolder; }
        }
    }
}
