/*
 * Enemy that belongs to a scoring group. It registers with RunGame on init and turns toward the
 * player's lane once close. When hit, physics knocks it away, it scores, it tells the group, and
 * it is deleted a second later. Delete reports a miss for an enemy that was never hit and resets
 * physics when the object is cached for reuse.
 */
using UnityEngine;

public class Enemy : EnemyBase, IGroupBonus
{
    [SerializeField]
    private int groupBonus = 10;
    private bool isLook;

	protected override void Awake()
    {
		// Set before base.Awake so EnemyBase sets up the shadow.
		UseShadow = true;

        // Random.Range(0, 2) on ints yields 0 or 1, so each hit effect is chosen half the time.
        int rnd = Random.Range(0, 2);
        if(rnd == 0)
            hit_effect_id = CommonEffectID.EnemyHit1;
        else
            hit_effect_id = CommonEffectID.EnemyHit2;
            
        // Score and group bonus are kept at 1 or more.
        if(add_score <= 0)
            add_score = 1;
        
        if(GroupBonus <= 0)
            GroupBonus = 1;
                
		base.Awake();

        // The parent's name starts with a three-digit number: 013 gives Pawn, and 014 or above
        // gives Ninjya. int.Parse throws if those characters are not digits.
        int num = int.Parse(gameObject.transform.parent.name.Substring(0, 3));
        
        if(num < 14)
            type = EnemyBase.EnemyType.Pawn;
        else
            type = EnemyBase.EnemyType.Ninjya;
    }
    
	protected override void init()
	{
		base.init();
        
        onMagnet = false;
        isLook = false;
        
        rungame.setEnemyGroup(this);
    }

    protected override void procDistance()
    {
        if(!onHit && !onMagnet)
        {
            float px;
            float pz;
            Vector3 pos = rungame.Player.NyankoLocalPosition;
            px = pos.x * 1.0f;
            pz = transform.parent.localPosition.x * 1.0f;

            if(isLook)
            {
                // Pitch is distance-30, and yaw is 180 plus the lateral offset times (10 -
                // distance/3). At distance 30 it faces straight back; at 15 with an offset of 2
                // the yaw is 190.
                transform.localRotation = Quaternion.Euler(new Vector3((distance - 30f), 180 + ((pz - px) * (10 - distance / 3.0f)), 0.0f));          
                shadow.transform.rotation = transform.parent.rotation;
            }
            else
            {
                // isLook stays set after the first frame at distance 30 or less, and only init
                // clears it.
                if(distance <= 30)
                   isLook = true;
            }
        }
        
        base.procDistance();
    }

    protected override void hit()
    {
        // Picks a random forward-leaning upward direction of length 0.8 in the player's frame;
        // with the factor of 50 the launch speed is 40.
        Vector3 vec = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.1f, 0.3f), Random.Range(0.1f, 1.0f));
        vec = vec.normalized * 0.8f;
        Vector3 quat = rungame.Player.transform.TransformDirection(vec);
        
        GetComponent<Rigidbody>().AddForce(quat * 50, ForceMode.VelocityChange);
        // The z torque comes out as either -100 or 100.
        GetComponent<Rigidbody>().AddTorque(0, 0, Random.Range(0, 2) * 200 - 100);

        GetComponent<Rigidbody>().useGravity = true;
        // With the collider off, the enemy cannot be hit again during its one-second flight.
        GetComponent<Collider>().enabled = false;
        GameObject effect = createHitEffect(transform.position, Quaternion.identity);
		effect.transform.parent = SingletonMonoBehaviour<Navi>.Instance.Transform;
		effect.transform.localRotation  = Quaternion.identity;
        SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundSE.EnemyBirth, SoundManager.Port.Hit, 30);
		rungame.Skill.HitEnemy(add_score, type);
        rungame.enemyGroupAttack(this);
        shadow.SetActive(false);
        
        // Set before Delete runs, so Delete does not report a miss.
        onHit = true;
        if(ParentRoad != null)
        {
            ParentRoad.removeItemObject(parentObject);
            ParentRoad = null;
        }
        
        Invoke("Delete", 1.0f);
    }

    public override void Delete()
    {
        if(!onHit)
            rungame.enemyGroupMiss(this);
        
        // Cached enemies have their physics put back to the unhit state, so a reused enemy starts
        // still, without gravity and collidable.
        if(IsCache)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Collider>().enabled = true;
        }
        
        base.Delete();
    }

    public int GroupId { get; set; }
    public int GroupNo { get; set; }
    public int GroupBonus
    {
        get{ return groupBonus; }
        set{ groupBonus = value; }
    }

    private void setKaeenNoJyutsu()
    {
		SingletonMonoBehaviour<EffectManager>.Instance.Create((int)CommonEffectID.KaeenNoJyutsu, transform.position, transform.parent.rotation);
    }
}
