/*
 * Trigger marker that flags the navigator when the player enters it: a START marker clears the
 * precipice flag, and an END marker sets it.
 */
using UnityEngine;

public class anaObject : Objectbase {
	public enum ANA_TYPE {START, END}
	public anaObject.ANA_TYPE type;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void init() {
	}
	
	protected override void normalProc() {
	}
	
	protected override void alwaysProc() {
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			switch(type)
			{
				case ANA_TYPE.START: SingletonMonoBehaviour<Navi>.Instance.IsPrecipice = false; break;
				case ANA_TYPE.END:   SingletonMonoBehaviour<Navi>.Instance.IsPrecipice = true;  break;
			}
		}
	}
}
