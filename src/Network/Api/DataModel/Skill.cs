/*
 * Pairs a skill ID with a level. It resolves the skill's master record, level values and display
 * text from MasterData.Instance.SkillTable on each access.
 */
using Data;

namespace Network.Api.DataModel
{
    [System.SerializableAttribute()]
    public class Skill
    {
        public Skill()
        {
        }

        public Skill(int id,int level)
        {
            skill_id = id;
            skill_level = level;
        }

        /// <summary>
        /// スキルID
        /// </summary>
        public int skill_id;

        /// <summary>
        /// スキルレベル
        /// </summary>
        public int skill_level;

        public SkillData SkillData
        {
            get { return MasterData.Instance.SkillTable.GetSkillData(skill_id); }
        }

        public SkillLvData SkillLvData
        {
            get { return MasterData.Instance.SkillTable.GetSkillLvData(skill_id,skill_level); }
        }

        public int Skill_value1
        {
            // Each of these three reads performs a fresh level lookup.
            get { return SkillLvData.value_1; }
        }

        public int Skill_value2
        {
            get { return SkillLvData.value_2; }
        }

        public int Skill_value3
        {
            get { return SkillLvData.value_3; }
        }

        public string Text
        {
            get { return getText(); }
        }

        private string getText()
        {
            string text = SkillData.description;
            
            // The Contains tests read the original description, so each index is checked
            // independently. @fvalN does not contain @valN, so both branches replace @fvalN.
            if( SkillData.description.Contains("@val1") )
            {
                text = text.Replace("@fval1",(Skill_value1/1000f).ToString());
                text = text.Replace("@val1",Skill_value1.ToString());
            }
            else if( SkillData.description.Contains("@fval1") )
            {
                text = text.Replace("@fval1",(Skill_value1/1000f).ToString());
            }
            
            if( SkillData.description.Contains("@val2") )
            {
                text = text.Replace("@fval2",(Skill_value2/1000f).ToString());
                text = text.Replace("@val2",Skill_value2.ToString());
            }
            else if( SkillData.description.Contains("@fval2") )
            {
                text = text.Replace("@fval2",(Skill_value2/1000f).ToString());
            }
            
            if( SkillData.description.Contains("@val3") )
            {
                text = text.Replace("@fval3",(Skill_value3/1000f).ToString());
                text = text.Replace("@val3",Skill_value3.ToString());
            }
            else if( SkillData.description.Contains("@fval3") )
            {
                text = text.Replace("@fval3",(Skill_value3/1000f).ToString());
            }
            
            // Placeholders absent from the description leave the text unchanged; a missing
            // SkillData or SkillLvData record throws before this point.
            return text;
        }
    }
 
}
