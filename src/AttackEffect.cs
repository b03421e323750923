/*
 * Base behaviour for boss attack effects: it scales hit damage by the active boss's attack, holds
 * off its per-frame work for a delay, and shuts itself down when no boss is active or the boss
 * raises OnEffectDelete. Awake subscribes particleDelete to that event and OnDestroy removes it,
 * so the two must stay paired. Every frame runs alwaysProc. While controller.is_lock is false,
 * delayTime counts down; then preStartNormalProc is called once and normalProc every frame after.
 */
using UnityEngine;

public class AttackEffect : hitObject {
	public enum ParentType{
		World,
		Boss,
		Navi,
	}
	protected BossBase parentBoss;

	protected float delayTime;
	
	// inifite_particleとか昔のディレクトリ切り替え仕様変えるのめんどいからここだけ設定でいれとく
	private	Transform _effectTrans = null;
	/// <summary>
	/// Resolves once to the parent transform if there is one, otherwise to this one, so destroying
	/// it also removes this object and everything under that parent.
	/// </summary>
	protected Transform effectTrans
	{
		get
		{
			if( _effectTrans == null )
			{
				if( this.gameObject.transform.parent!=null ){
					_effectTrans = this.transform.parent;
				}else{
					_effectTrans = this.transform;
				}
			}
			return _effectTrans;
		}
	}

	float attack = 0f;
	
	////////////////////////////////////////////////////////////////////////
	//
	//プロパティ
	//
	public float DelayTime{
		set{ delayTime=value; }
		get{ return delayTime;}
	}
	

	protected override void Awake()
	{
		base.Awake();
		parentObject = effectTrans.gameObject;
		parentBoss=rungame.BossManager.CurrentActiveBoss;
		if( parentBoss!=null ){
			parentBoss.OnEffectDelete += particleDelete;
		}
		Destroy(effectTrans.gameObject, 15f);	// 保険
	}

	protected virtual void OnDestroy()
	{
		if( parentBoss!=null ){
			parentBoss.OnEffectDelete -= particleDelete;
		}
	}




	protected override void init()
	{
		base.init();
		if(rungame.BossManager.CurrentActiveBoss!=null){
			// Attack divided by 10, for example 25 becomes 2.5, and hitDamage uses it as the
			// damage multiplier.
			attack = (float)rungame.BossManager.CurrentActiveBoss.Parameter.Attack/10;
		}
	}

	bool isCalledPreStart;

	protected virtual void preStartNormalProc(){}

	void Update()
	{
		alwaysProc();
		if(controller.is_lock==false)
		{

			if(rungame.BossManager.CurrentActiveBoss==null)
			{
				attack = 0;
				particleDelete();
			}
			if(delayTime > 0)
			{
				delayTime -= Time.deltaTime;
			}
			else
			{
				if( isCalledPreStart == false )
				{
					preStartNormalProc();
					isCalledPreStart=true;
				}
				normalProc();
			}
		}
	}

	public virtual void ChangeAngryEffectSize(){
	}

	public virtual void ChangeAngryEffectSpeed(){
	}

	protected override void hitDamage ()
	{
		// もともと０下回った時にはもう壊してたが要求仕様的にあおりがバクだったため
		if(rungame.BossManager.CurrentActiveBoss!=null){
			// The product is truncated toward zero: add_damage 3 with attack 2.5 gives 7.5, stored
			// as 7.
			add_damage = (int)(add_damage * attack);
			base.hitDamage();
		}
	}
	
	protected override void hitDestroy ()
	{
		base.hitDestroy();
		Object.Destroy(effectTrans.gameObject);
	}

	

	
	private void particleDelete()
	{
		ParticleSystem[] parts;
		parts = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem child in parts){
			child.enableEmission = false;
		}
		
		Collider[] colls;
		colls = this.gameObject.GetComponentsInChildren<Collider>();
		foreach( Collider child in colls){
			child.enabled = false;
		}
		
		// Emission and colliders are switched off first, so the effect stops spawning and touching
		// things during the 0.1 s before it is destroyed.
		Destroy(effectTrans.gameObject ,0.1f);
	}

}
