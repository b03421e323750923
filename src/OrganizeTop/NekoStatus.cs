/*
 * Fills a three-by-three grid of labels with attack, defence and life. The rows are the main
 * character's level stats, the support character's skill-level stats and their sums. When a skill
 * manager is supplied, its attack, defence and health bonuses are added to the character row and
 * the sum row, but the support row never changes. Each label is reached through a private string
 * property that reads and writes its text.
 */
using UnityEngine;


namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;
    using Buff;

    public class NekoStatus : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_Atk;
        [SerializeField]
        private UILabel m_Def;
        [SerializeField]
        private UILabel m_Life;

        [SerializeField]
        private UILabel m_AtkTori;
        [SerializeField]
        private UILabel m_DefTori;
        [SerializeField]
        private UILabel m_LifeTori;

        [SerializeField]
        private UILabel m_AtkSum;
        [SerializeField]
        private UILabel m_DefSum;
        [SerializeField]
        private UILabel m_LifeSum;

        /// <summary>
        /// nekoData and toriData are dereferenced without checks, so both must be non-null; skill
        /// may be null.
        /// </summary>
        public void Setup( MainCharacter nekoData, SupportCharacter toriData, SkillManagerUI skill )
        {
            // 猫
            Atk = Belvonix.Formatter.FormatAttack( nekoData.LvData.attack );
            Def = Belvonix.Formatter.FormatDefence( nekoData.LvData.defence );
            Life = Belvonix.Formatter.FormatLife( nekoData.LvData.hp );

            // 鳥
            AtkTori = Belvonix.Formatter.FormatAttack( toriData.SkillLvData.attack );
            DefTori = Belvonix.Formatter.FormatDefence( toriData.SkillLvData.defence );
            LifeTori = Belvonix.Formatter.FormatLife( toriData.SkillLvData.hp );
           
            // 合計
            AtkSum = Belvonix.Formatter.FormatAttack( nekoData.LvData.attack + toriData.SkillLvData.attack );
            DefSum = Belvonix.Formatter.FormatDefence( nekoData.LvData.defence + toriData.SkillLvData.defence );
            LifeSum = Belvonix.Formatter.FormatLife( nekoData.LvData.hp + toriData.SkillLvData.hp );
            // This runs after the plain values are written, so with a skill manager the character
            // and sum labels are overwritten and the support labels keep the values set above.
            if(skill != null)
            {
                Atk = Belvonix.Formatter.FormatAttack(nekoData.LvData.attack + skill.Attack);
                Def = Belvonix.Formatter.FormatDefence(nekoData.LvData.defence + skill.Defence);
                Life = Belvonix.Formatter.FormatLife(nekoData.LvData.hp + skill.Health);

                // Example: character attack 100, support attack 20 and skill attack 15 give a sum
                // of 135 before formatting.
                AtkSum = Belvonix.Formatter.FormatAttack(nekoData.LvData.attack + toriData.SkillLvData.attack + skill.Attack);
                DefSum = Belvonix.Formatter.FormatDefence(nekoData.LvData.defence + toriData.SkillLvData.defence + skill.Defence);
                LifeSum = Belvonix.Formatter.FormatLife(nekoData.LvData.hp + toriData.SkillLvData.hp + skill.Health);
            }
        }

        /// <summary>
        /// Each property passes straight through to a serialized label's text, so that label must
        /// be assigned in the inspector or access throws.
        /// </summary>
        private string Atk
        {
            get { return m_Atk.text; }
            set { m_Atk.text = value; }
        }

        private string Def
        {
            get { return m_Def.text; }
            set { m_Def.text = value; }
        }

        private string Life
        {
            get { return m_Life.text; }
            set { m_Life.text = value; }
        }

        private string AtkTori
        {
            get { return m_AtkTori.text; }
            set { m_AtkTori.text = value; }
        }

        private string DefTori
        {
            get { return m_DefTori.text; }
            set { m_DefTori.text = value; }
        }

        private string LifeTori
        {
            get { return m_LifeTori.text; }
            set { m_LifeTori.text = value; }
        }

        private string AtkSum
        {
            get { return m_AtkSum.text; }
            set { m_AtkSum.text = value; }
        }

        private string DefSum
        {
            get { return m_DefSum.text; }
            set { m_DefSum.text = value; }
        }

        private string LifeSum
        {
            get { return m_LifeSum.text; }
            set { m_LifeSum.text = value; }
        }
    }
}
