/*
 * Boss02 as a BossNekoguruma: the overridden properties return its three attack-effect names,
 * ordered small, medium and large, and two sound IDs; only the first ID differs from Boss01's.
 */
using UnityEngine;
	
	public class Boss02 : BossNekoguruma 
    {
        private static readonly string[] specialEffects = new string[]{
                "boss02_attack_s",
                "boss02_attack_m",
                "boss02_attack_l"
            };

		private static readonly int[] soundIds = new int[]{
			841,	// チャージ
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
