/*
 * Lets the player survive a hit that would kill them, a limited number of times. SetSkill
 * subscribes onCheckGuts to the manager's OnCheckGuts event. Each call clears IsGuts. If health is
 * at least Skill_value1, it scales the incoming value by DamageScale percent (200 at DamageScale
 * 50 gives 100). If that damage would bring health to zero or below, it sets IsGuts, spends one
 * GutsNum, and plays the guts sound and effect.
 */
using UnityEngine;
using Network.Api.DataModel;
using Stores;
namespace Skill
{
    /// <summary>
    /// ガッツ
    /// </summary>
    public class Guts : SkillBehaviour
    {

        /// <summary>
        /// スキルセット
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="data"></param>
        public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
        {
            base.SetSkill(manager, data);
            skillManager.OnCheckGuts += onCheckGuts;
        }


        /// <summary>
        /// ガッツチェック
        /// </summary>
        /// <param name="value"></param>
        private void onCheckGuts(float value)
        {
            //ガッツチェック判定
            skillManager.IsGuts = false;
            //値1以上の時
            if (runGame.Player.Health >= SkillData.Skill_value1)
            {
                //ダメージ量計算
                float damage = value * runGame.DamageScale / 100;
                //敵の攻撃でHPが0以下になるとき
                if (runGame.Player.Health - runGame.Player.GetDamage(damage) <= 0)
                {
                    //ガッツ判定成立
                    skillManager.IsGuts = true;
                    //ガッツ回数減らす
                    skillManager.GutsNum -= 1;

                    SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundID.SE.SkillGuts, SoundManager.Port.Effect);
                    var effect = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)EffectWindow.EffectID.Guts, Vector3.zero, Quaternion.identity);
                    // Passing false keeps the zero position as a local offset, so the effect sits
                    // on the player's effect transform.
                    effect.gameObject.transform.SetParent(runGame.Player.EffectTransform, false);

                    //ガッツ回数が0以下になったら
                    if (skillManager.GutsNum <= 0)
                    {
                        //チェック処理削除
                        skillManager.OnCheckGuts -= onCheckGuts;
                        // The handler is removed before the object is deactivated, so once GutsNum
                        // reaches zero no later check can grant guts.
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
