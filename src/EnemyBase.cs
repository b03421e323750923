/*
 * Base for enemies on top of Itembase: it adds an enemy type and a hit flag, flattens the shadow
 * when one is used, and resets the flag and shows the shadow again on init.
 */
using UnityEngine;

public class EnemyBase : Itembase
{
	public enum EnemyType { Pawn, Ninjya, Num };
    protected EnemyType type;
    protected bool isHit = false;
    
    public EnemyType Type { get{ return type; }}

	protected override void Awake()
	{
        base.Awake();
        
        // The shadow becomes a flat disc 0.7 wide, centred on the enemy.
        if(UseShadow)
        {
            Transform shadowFormTransform = shadow.transform;
            shadowFormTransform.localPosition = Vector3.zero;
            shadowFormTransform.localScale = new Vector3(0.7f, 0.01f, 0.7f);
        }
    }

	protected override void init()
    {
		base.init();

        isHit = false;
        shadow.SetActive(true);
    }

	protected override void alwaysProc()
	{
		base.alwaysProc();
    }

    protected override void normalProc()
    {
        base.normalProc();
    }
}
