/*
 * Base for objects that call OnTrigger once, either when the player comes within triggerDistance
 * or when a collider with one of triggerTagNames touches it. With isChildTrigger in collider mode,
 * init adds a childTriggerSender to each child collider and routes its hits into the same
 * OnTriggerEnter, and Delete unhooks them.
 */
using UnityEngine;

public class TriggerObjectBase : Objectbase {

	public enum triggerTypeState
	{
		Distance,
		ColliderHit,
	}

	public triggerTypeState triggerType;
	public float triggerDistance = 10;
	public string[] triggerTagNames = new string[]{"Player"};
	[SerializeField]
	protected bool isChildTrigger;
	protected bool isHit;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void init()
	{
		base.init();
		if( isChildTrigger && triggerType == triggerTypeState.ColliderHit )
		{
			Collider[] cols = GetComponentsInChildren<Collider>();
			foreach( Collider col in cols )
			{
				// The object's own collider is skipped because it already receives OnTriggerEnter
				// directly.
				if( GetComponent<Collider>() != col )
				{
					childTriggerSender sender = col.gameObject.AddComponent<childTriggerSender>();
					sender.OnSend += OnTriggerEnter;
					sender.SetTagNames(triggerTagNames);
				}
				
			}
		}
	}

	protected override void normalProc()
	{
		base.normalProc();
	}
	
	protected override void procDistance()
	{
		base.procDistance();
		if( !isHit )
		{
			switch( triggerType )
			{
			case triggerTypeState.Distance:
				// Distance mode acts only with the single default "Player" tag, because distance
				// is measured to the player.
				if( triggerTagNames.Length == 1 && triggerTagNames[0] == "Player" )		//プレイヤーが引っかかった時の時だけ距離を測る。
				{
					if( distance <= triggerDistance ) OnTrigger();
				}
				break;
			}
		}
	}

	void OnTriggerEnter( Collider other)
	{
		if( !isHit )
		{
			switch( triggerType )
			{
			case triggerTypeState.ColliderHit:
				foreach( string str in triggerTagNames )
				{
					if( other.CompareTag(str) )
					{
						OnTrigger();
						break;
					}
				}
				break;
			}
			
		}
	}
	/// <summary>
	/// While the overlap lasts, the tag check reruns every physics step until a trigger happens.
	/// </summary>
	void OnTriggerStay( Collider other )
	{
		if( !isHit ) OnTriggerEnter( other );
	}
	
	protected virtual void OnTrigger()
	{
		// isHit blocks both trigger paths; it is set here and not cleared by init.
		isHit = true;
	}

	public override void Delete()
	{
		if( isChildTrigger && triggerType == triggerTypeState.ColliderHit )
		{
			childTriggerSender[] sender = GetComponentsInChildren<childTriggerSender>();
			// Unsubscribing keeps pooled or destroyed objects from receiving hits from their
			// former children.
			foreach( childTriggerSender s in sender ) s.OnSend -= OnTriggerEnter;
		}
		base.Delete();
	}
}
