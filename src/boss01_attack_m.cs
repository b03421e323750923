/*
 * Boss01's medium attack effect. Awake starts the particle systems CFXM3_Fireball_A0 to
 * CFXM3_Fireball_A4, and preStartNormalProc turns on emission for each one's fire trail and
 * sparkle trail children.
 */
using UnityEngine;

    public class boss01_attack_m : BossNekoguruma_attack_m_base
	{
		string effectPath = "CFXM3_Fireball_A";
		
		protected override void Awake ()
		{
			base.Awake ();
			for( int i=0; i<5; i++ )
			{
				transform.FindChild(effectPath+i).GetComponent<ParticleSystem>().Play();
			}
		}
		
		protected override void preStartNormalProc ()
		{
			base.preStartNormalProc ();
			
			for( int i=0; i<5; i++ )
			{
				transform.FindChild(effectPath+i+"/CFXM3 Fire Trail").GetComponent<ParticleSystem>().enableEmission=true;
				transform.FindChild(effectPath+i+"/CFXM3 Sparkles Trail").GetComponent<ParticleSystem>().enableEmission=true;
			}
		}
	}
