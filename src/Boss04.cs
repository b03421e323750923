/*
 * Boss04 as a BossNekoguruma: the overridden properties return its own small, medium and large
 * attack-effect names, while its two sound IDs are the same as Boss01's.
 */
using UnityEngine;
	
	public class Boss04 : BossNekoguruma 
    {
        private static readonly string[] specialEffects = new string[]{
                "boss04_attack_s",
                "boss04_attack_m",
                "boss04_attack_l"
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
