/*
 * Boss03's medium attack effect: Awake plays the particle systems lightningstuff0 to
 * lightningstuff4, and preStartNormalProc turns on emission for each one's Trail1 and Trail2
 * children.
 */
using UnityEngine;

    public class boss03_attack_m : BossNekoguruma_attack_m_base
	{
		string effectPath = "lightningstuff";
		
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
				transform.FindChild(effectPath+i+"/Trail1").GetComponent<ParticleSystem>().enableEmission=true;
				transform.FindChild(effectPath+i+"/Trail2").GetComponent<ParticleSystem>().enableEmission=true;
			}
		}
	}
