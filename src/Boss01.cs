/*
 * Boss01's BossNekoguruma variant, which supplies the names of its small, medium and large attack
 * effects and its two sound IDs through the overridden SpecialEffects and SoundIds properties.
 */
using UnityEngine;

    public class Boss01 : BossNekoguruma
    {
        private static readonly string[] specialEffects = new string[]{
                "boss01_attack_s",
                "boss01_attack_m",
                "boss01_attack_l"
            };

		private static readonly int[] soundIds = new int[]{
			831,	// チャージ
			815		// 大爆発
		};

        public override string[] SpecialEffects
        {
            get
            {
                return specialEffects;
            }
        }

		public override int[] SoundIds
        {
            get 
            {
                return soundIds;
            }
        }

    }
