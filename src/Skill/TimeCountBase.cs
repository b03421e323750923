/*
 * A CountBase subclass that gives derived skills an UpdateData. SetSkill builds it from
 * Skill_value1 and tags it with Skill_value2. Start and Update only forward to the base class.
 */
using UnityEngine;

namespace Skill
{
    /// <summary>
    /// 時間計算ベース
    /// </summary>
    public class TimeCountBase : CountBase
    {
        protected UpdateData updateData;

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
        {
            base.SetSkill(manager, data);
            // SkillData is read only after base.SetSkill has run.
            updateData = new UpdateData(SkillData.Skill_value1, null);
            updateData.Tag = data.Skill_value2;
        }
    }
}
