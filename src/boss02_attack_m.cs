/*
 * Boss02's medium attack effect: Awake starts the particle systems WaterSphere0 to WaterSphere4,
 * and preStartNormalProc enables emission on each one's WaterDrop child.
 */
using UnityEngine;

    public class boss02_attack_m : BossNekoguruma_attack_m_base
	{
		string effectPath = "WaterSphere";
		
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
				transform.FindChild(effectPath+i+"/WaterDrop").GetComponent<ParticleSystem>().enableEmission=true;
			}
		}
	}
