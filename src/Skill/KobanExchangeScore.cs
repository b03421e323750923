/*
 * Raises the score gained from coin exchange. On each OnCheckKobanExchange call it zeroes
 * AddKobanNum and adds a percentage of Skill_value1 to AddKobanScore. The num and score arguments
 * are not read.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Skill
{
    /// <summary>
    /// コイン交換ポイント変換アップ
    /// </summary>
    public class KobanExchangeScore : SkillBehaviour
    {
        public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
        {
            base.SetSkill(manager, data);
            skillManager.OnCheckKobanExchange += this.onCheckKobanExchange;
        }


        /// <summary>
        /// コイン交換ポイント変換アップ
        /// </summary>
        /// <param name="num"></param>
        /// <param name="score"></param>
        private void onCheckKobanExchange(int num, int score)
        {
            Debug.Log("AddKobanNum" + skillManager.AddKobanNum.ToString());
            Debug.Log("AddKobanScore" + skillManager.AddKobanScore.ToString());
            // Only AddKobanScore is accumulated, so repeated checks stack the bonus.
            skillManager.AddKobanNum = 0;
            // With Skill_value1 = 20 and KobanExchangeScoreScale = 150, this adds 20 * 150 / 100 =
            // 30.
            skillManager.AddKobanScore += SkillData.Skill_value1 * skillManager.KobanExchangeScoreScale / 100;
            Debug.Log("AddKobanScore" + skillManager.AddKobanScore.ToString());
        }
    }
}
