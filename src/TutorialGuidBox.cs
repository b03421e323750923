/*
 * On contact, it starts the tutorial guide whose id is read from the parent's name, then destroys
 * the parent.
 */
using UnityEngine;

public class TutorialGuidBox : TriggerObjectBase {

	int GuidId;
	
	protected override void init()
	{
		base.init();
		// Characters 1 and 2 of the parent name must be digits; a shorter or non-numeric name
		// throws.
		GuidId =  int.Parse( transform.parent.name.Substring(1,2) );
		this.triggerType = triggerTypeState.ColliderHit;
	}
	
	protected override void OnTrigger()
	{
		base.OnTrigger();
		controller.rungame.StartTutorialGuid(GuidId);
		Destroy(parentObject);
	}
}
