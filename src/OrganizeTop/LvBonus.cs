/*
 * Shows three score-bonus percentages: the character bonus, the support character's skill bonus,
 * and their total. The character bonus is the player-level bonus plus the main character's level
 * bonus, plus the skill manager's scale when one is given. A level missing from the master table
 * throws before any label changes.
 */
using UnityEngine;
using System;


namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;
    using Buff;

    public class LvBonus : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_BonusDesc;

        [SerializeField]
        private UILabel m_BonusDescTori;

        [SerializeField]
        private UILabel m_BonusDescSum;

        public void Setup( UserData userData, MainCharacter nyankoData, SupportCharacter toriData, SkillManagerUI skill)
        {
            UserLevelData levelData;
            // The level table must hold the user's current level, otherwise
            // InvalidOperationException ends setup here.
            if ( ! MasterData.Instance.UserLvDatas.TryGetValue( userData.Lv, out levelData ) ) {
                throw new InvalidOperationException();
            }

            int numBonus = 0;
            if (skill != null)
            {
                // Example: level bonus 5, character bonus 3 and skill scale 2 give 10, which is
                // shown as "10%".
                numBonus = levelData.score_bonus + nyankoData.LvData.score_bonus + skill.ScoreScale;
            }
            else
            {
                numBonus = levelData.score_bonus + nyankoData.LvData.score_bonus;
            }
            Desc = numBonus.ToString() + "%";

            DescTori = Belvonix.Formatter.FormatAttack(toriData.SkillLvData.score_bonus) + "%";
            // The total adds the support bonus to numBonus, so numBonus 10 and support bonus 4
            // show the formatted 14 followed by "%".
            DescSum = Belvonix.Formatter.FormatAttack(numBonus + toriData.SkillLvData.score_bonus) + "%";
        }

        private string Desc
        {
            get { return m_BonusDesc.text; }
            set { m_BonusDesc.text = value; }
        }

        private string DescTori
        {
            get { return m_BonusDescTori.text; }
            set { m_BonusDescTori.text = value; }
        }

        private string DescSum
        {
            get { return m_BonusDescSum.text; }
            set { m_BonusDescSum.text = value; }
        }
    }
}
