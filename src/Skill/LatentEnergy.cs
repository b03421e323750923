/*
 * Toggles a buff on the player based on a health threshold. While inactive, health in the range
 * from just above 0 up to Skill_value1 triggers it: the skill raises Attack and Defence by
 * Skill_value2 percent, raises LocalScoreScale by Skill_value2, and attaches a tinted effect.
 * While active, health rising above Skill_value1 subtracts exactly the stored amounts and destroys
 * the effect. Reaching zero health while active only destroys the effect. The fields carry the
 * added amounts from activation to removal.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Skill
{
    /// <summary>
    /// 潜在エネルギー
    /// </summary>
    public class LatentEnergy : SkillBehaviour
    {
        private bool isEnebled;                         //現在の効果発動中かどうか
        /// <summary>
        /// The added amounts are stored so that removal undoes exactly what was added, even if
        /// Attack or Defence changed in between.
        /// </summary>
        private float restoreAttack = 0;                //攻撃で復元する量
        private float restoreDefence = 0;               //守備で復元する量
        private int restoreLocalScoreBonus = 0;         //現地ポイントで復元する量
        GameObject effect = null;                       //エフェクト

        /// <summary>
        /// スキルセット
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="data"></param>
        public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
        {
            base.SetSkill(manager, data);
            skillManager.OnCheckLatentEnergy += this.onCheckLatentEnergy;
            // The buff starts inactive, so the first check at low health applies it.
            isEnebled = false;
        }


        /// <summary>
        /// チェック
        /// </summary>
        void onCheckLatentEnergy()
        {
            Debug.Log("onCheckLatentEnergy");
            //まだ発動してないとき
            if (!isEnebled)
            {
                //HPが0以下のとき
                if (runGame.Player.Health <= 0)
                {
                    // At zero or below the buff is never applied.
                    return;
                }
                //値以下だったら発動
                if (runGame.Player.Health <= SkillData.Skill_value1)
                {
                    Debug.Log("Attack = " + runGame.Player.Attack.ToString());
                    Debug.Log("Defence = " + runGame.Player.Defence.ToString());
                    Debug.Log("LocalScoreBonus = " + skillManager.LocalScoreScale.ToString());

                    SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundID.SE.SkillLatent, SoundManager.Port.Effect);
                    effect = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)EffectWindow.EffectID.LatentEnergy, Vector3.zero, Quaternion.identity);
                    effect.gameObject.transform.SetParent(runGame.Player.EffectTransform, false);
                    // The effect object is kept in a field so the later branches can destroy it.
                    effect.GetComponent<EffectBase>().Color = new Color32(255, 100, 100, 255);
                    // Attack divides first and then multiplies. Attack 200 with Skill_value2 = 30
                    // gives 200 / 100 * 30 = 60.
                    restoreAttack = runGame.Player.Attack / 100 * SkillData.Skill_value2;
                    restoreDefence = runGame.Player.Defence / 100 * SkillData.Skill_value2;
                    // The local score bonus is added as a flat Skill_value2, not as a percentage
                    // of the current scale.
                    restoreLocalScoreBonus = SkillData.Skill_value2;

                    runGame.Player.Attack += restoreAttack;
                    runGame.Player.Defence += restoreDefence;
                    skillManager.LocalScoreScale += restoreLocalScoreBonus;
                    // Setting the flag means later checks at low health do not stack the buff
                    // again.
                    isEnebled = true;

                    Debug.Log("LatentEnergy Enabled");
                    Debug.Log("Attack = " + runGame.Player.Attack.ToString());
                    Debug.Log("Defence = " + runGame.Player.Defence.ToString());
                    Debug.Log("LocalScoreBonus = " + skillManager.LocalScoreScale.ToString());
                }
            }
            else
            {
                //HPが0以下になったらエフェクト削除
                if (runGame.Player.Health <= 0)
                {
                    if (effect != null)
                    {
                        GameObject.Destroy(effect);
                    }
                    // This return leaves isEnebled set and the stats still raised. Only the effect
                    // is removed.
                    return;
                }
                //値よりも大きかったら
                if (runGame.Player.Health > SkillData.Skill_value1)
                {
                    // The subtraction uses the stored amounts, not a new calculation from the
                    // current stats.
                    runGame.Player.Attack -= restoreAttack;
                    runGame.Player.Defence -= restoreDefence;
                    skillManager.LocalScoreScale -= restoreLocalScoreBonus;
                    isEnebled = false;

                    GameObject.Destroy(effect);

                    Debug.Log("LatentEnergy Desabled");
                    Debug.Log("Attack = " + runGame.Player.Attack.ToString());
                    Debug.Log("Defence = " + runGame.Player.Defence.ToString());
                    Debug.Log("LocalScoreBonus = " + skillManager.LocalScoreScale.ToString());
                }
            }
        }
    }
}
