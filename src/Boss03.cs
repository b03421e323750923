/*
 * Boss03 as a BossNekoguruma: the overridden properties return its small, medium and large
 * attack-effect names and two sound IDs, the second of which it shares with Boss01 and Boss02.
 */
using UnityEngine;
	
	public class Boss03 : BossNekoguruma 
    {
        private static readonly string[] specialEffects = new string[]{
                "boss03_attack_s",
                "boss03_attack_m",
                "boss03_attack_l"
            };

		private static readonly int[] soundIds = new int[]{
			851,	// チャージ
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
