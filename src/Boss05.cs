/*
 * Boss05 as a BossOnionna: the overridden properties return its small, medium and large
 * attack-effect names and four sound IDs, and it can switch its robe sprite to a death animation.
 */
using UnityEngine;

    public class Boss05 : BossOnionna 
    {
        private static readonly string[] specialEffects = new string[]{
                "boss05_attack_s",
                "boss05_attack_m",
                "boss05_attack_l"
            };

        private static readonly int[] soundIds = new int[]{
            831,	// チャージ
            871,    // 恨み節
            872,    // 前兆
            813     // 攻撃
		};

        public override string[] SpecialEffects
        {
            get
            {
                return specialEffects;
            }
        }

        /// <summary>
        /// Finds the child Sprite_boss_hagoromo and cross-fades its Animator into the death clip,
        /// using angerAccel as the normalized transition duration.
        /// </summary>
        private void changeDeathHagoromo()
        {

            GameObject hagoromo = transform.FindChild("Sprite_boss_hagoromo").gameObject;
            hagoromo.GetComponent<Animator>().CrossFade("Boss05_anime_death_hagoromo", angerAccel);
        }

		public override int[] SoundIds
        {
            get 
            {
                return soundIds;
            }
        }
	}
