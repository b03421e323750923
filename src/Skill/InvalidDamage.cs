/*
 * Gives each damage check a percentage chance to block the damage. On every OnCheckInvalidDamage
 * call it clears IsInvalidDamage and rolls a number. If the roll is below Skill_value1 it sets the
 * flag and plays feedback. Unlike Guts it has no use count and stays subscribed.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Skill
{
    /// <summary>
    /// 無効ダメージ
    /// </summary>
    public class InvalidDamage : SkillBehaviour
    {

        /// <summary>
        /// スキルセット
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="data"></param>
        public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
        {
            base.SetSkill(manager, data);
            skillManager.OnCheckInvalidDamage += this.onCheckInvalidDamage;
        }


        /// <summary>
        /// チェック
        /// </summary>
        private void onCheckInvalidDamage()
        {
            // The integer overload of Random.Range excludes its upper bound, so rolls run from 0
            // to 99.
            int value = Random.Range(0, 100);
            // The flag is cleared on every check so that an earlier block does not carry over to
            // this hit.
            skillManager.IsInvalidDamage = false;

            // Exclusive comparison: with Skill_value1 = 30, rolls 0 to 29 block, which is 30 of
            // the 100 outcomes.
            if (value < SkillData.Skill_value1)
            {
                skillManager.IsInvalidDamage = true;

                // This uses the same sound and effect IDs as Guts, attached to the player's effect
                // transform.
                SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundID.SE.SkillGuts, SoundManager.Port.Effect);
                var effect = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)EffectWindow.EffectID.Guts, Vector3.zero, Quaternion.identity);
                effect.gameObject.transform.SetParent(runGame.Player.EffectTransform, false);
            }
        }
    }
}
