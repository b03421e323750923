/*
 * Boss04's medium attack effect: Awake plays the particle systems effect0 to effect4, and
 * preStartNormalProc turns on emission for each one's core_trail and leaves_trail children.
 */
using UnityEngine;

    public class boss04_attack_m : BossNekoguruma_attack_m_base
	{
		string effectPath = "effect";
		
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
				transform.FindChild(effectPath+i+"/core_trail").GetComponent<ParticleSystem>().enableEmission=true;
				transform.FindChild(effectPath+i+"/leaves_trail").GetComponent<ParticleSystem>().enableEmission=true;
			}
		}
	}
