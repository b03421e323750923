/*
 * Holds shared character state. Health and element live in a CharacterParameter that subclasses
 * must set before these accessors are used, and damage and healing both go through it. AddDamage
 * turns fractional damage into whole points via calcDamage, subtracts them and calls the
 * overridable setDeath once health reaches zero. rungame and the Animator are taken in Awake,
 * after GameBase has set up controller.
 */
using UnityEngine;

public class CharacterBase : GameBase
{
	protected RunGame rungame;
	protected Animator animeData;
	protected CharacterParameter parameter;
    
    public CharacterParameter Parameter { get { return parameter; } }
    
    [HideInInspector]
	public bool IsDeath = false;
    
    /// <summary>
    /// Running remainder of fractional damage; init resets it, and it goes negative after each
    /// round-up.
    /// </summary>
    private float keepDamageValue = 0;

    public float Health { get { return parameter.Health; } set { parameter.Health = value; } }    //HPの直指定
    
    public float HealthMax { get { return parameter.HealthMax; } set { parameter.HealthMax = value; } }    //HPの直指定

    public NKBDefine.ElementType Element { get { return parameter.Element; } }   //属性取得（使いやすい様に再定義）


	protected override void Awake()
	{
		base.Awake();

		rungame = controller.rungame;
		animeData = GetComponent<Animator>();
	}

	protected override void init()
	{
		base.init();
		keepDamageValue = 0;
	}
    
    /// <summary>
    /// Returns the whole-point damage actually applied, or 0 when the character is already dead or
    /// calcDamage gives nothing.
    /// </summary>
    public virtual int AddDamage(float baseDamage)
    {
        if(!IsDeath)
        {
            int damage = calcDamage(baseDamage);
            
            if(damage <= 0)
                return 0;
            
            parameter.Health -= damage;

            // Death triggers when health reaches zero or goes below it.
            if(parameter.Health <= 0)
            {
                parameter.Health = 0;
                setDeath();
            }

            return damage;
        }

        return 0;
    }
    
    protected int calcDamage(float baseDamage)
    {
        int damage = (int)baseDamage;
        
        // Fractions build up and round a hit up by one whenever the total turns positive, which
        // pushes the total negative. With 2.3 each time the hits are 3 (keep -0.7), 2 (-0.4), 2
        // (-0.1), 3 (-0.8), averaging about 2.3.
        if((baseDamage - damage) > 0)
        {
            keepDamageValue += (baseDamage - damage);
            
            if(keepDamageValue > 0)
            {
                damage += 1;
                keepDamageValue -= 1;
            }
        }

        return damage;
    }
    
	public void SetHealth(float health)
	{
		parameter.Health = health;
        
        // Only the upper bound is clamped, so AddHealth with a negative amount can push Health
        // below zero without the death check that AddDamage makes.
        if(parameter.Health > parameter.HealthMax)
            parameter.Health = parameter.HealthMax;
    }
    public void AddHealth(float health)
    {
		SetHealth(parameter.Health + health);
    }
    
	virtual protected void setDeath()
	{
		IsDeath = true;
	}

	virtual public bool IsAnimation(string str, int layer = 0)
	{
        // Compares against the current state on the given layer, not a state being transitioned
        // into.
        return animeData.GetCurrentAnimatorStateInfo(layer).IsName(str);
	}
}
