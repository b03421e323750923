/*
 * Attack orb fired from the player at the boss. init parents it to the player at the character's
 * position, tilts its rotating child upward with a random yaw, and tints the trail and particles
 * by damage and element. normalProc then flies it over seven updates toward a point ahead in the
 * player's frame. On arrival it damages the BossManager on the object named Boss, spawns a
 * recoloured hit effect on the active boss and destroys itself. Values from SetParameter affect
 * the colour only if it runs before init.
 */
using UnityEngine;

public class Kougekidama : GameBase
{
	/// <summary>
	/// Flight steps left, starting at COUNT.
	/// </summary>
	int count;
	float baseDamage = 10;
    NKBDefine.ElementType element{ get; set;}
    Transform rotateObject;
    Vector3 target;
	bool isHit;
    Color color;
    CommonEffectID hitEffectId = CommonEffectID.KougekidamaSHit;
    int COUNT = 7;

	protected override void Awake()
	{
		base.Awake();
        rotateObject = transform.FindChild("rotation");
	}

	protected override void init()
	{
		base.init();
		count = COUNT;
		isHit = false;
		transform.parent = controller.rungame.Player.transform;
		transform.localRotation = Quaternion.identity;
		transform.localPosition = controller.rungame.Player.NyankoLocalPosition;
        rotateObject.localRotation = Quaternion.Euler(-40, Random.Range(-50, 50), 0);
        rotateObject.localPosition = Vector3.zero;
        target = new Vector3(0, 3, 14);

        // At the default damage of 10, defaultValue is 230 and subValue is 70, giving white
        // (230,230,230) and red, blue, yellow and green variants.
        byte defaultValue = (byte)(210+baseDamage*2);
        byte subValue = (byte)(100-baseDamage*3);
        color = new Color32(defaultValue,defaultValue,defaultValue, 255);
        Color32[] colors = {  new Color32(defaultValue,defaultValue,defaultValue, 255),
                              new Color32(defaultValue,subValue,subValue, 255),
                              new Color32(subValue,subValue,defaultValue, 255),
                              new Color32(defaultValue,defaultValue,subValue, 255),
                              new Color32(subValue,defaultValue,subValue, 255)};
        // element is read as a set of flags. The first matching flag replaces the colour fully,
        // and each later one mixes it halfway. Fire plus Water gives (230,70,70) and then
        // (150,70,150).
        float lerpValue = 1;
        if ((element & NKBDefine.ElementType.Fire) == NKBDefine.ElementType.Fire)
        {
            color = Color.Lerp(color, colors[1],lerpValue);
            lerpValue = 0.5f;
        }
        if ((element & NKBDefine.ElementType.Water) == NKBDefine.ElementType.Water)
        {
            color = Color.Lerp(color, colors[2],lerpValue);
            lerpValue = 0.5f;
        }
        if ((element & NKBDefine.ElementType.Thunder) == NKBDefine.ElementType.Thunder)
        {
            color = Color.Lerp(color, colors[3],lerpValue);
            lerpValue = 0.5f;
        }
        if ((element & NKBDefine.ElementType.Tree) == NKBDefine.ElementType.Tree)
        {
            color = Color.Lerp(color, colors[4],lerpValue);
            lerpValue = 0.5f;
        }
        TrailRenderer trailRenderer = transform.FindChild("rotation/Flash/TRAIL").GetComponent<TrailRenderer>();
        trailRenderer.material.SetColor("_TintColor", color);

        ParticleSystem[] pss = transform.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem pShuriken in pss)
        {
            pShuriken.startColor = color;
        }


	}

	protected override void normalProc()
	{
		base.normalProc();
		if(count > 0)
		{
			// The target is in the player's local space. Each step covers distance/(count+1), so
			// the last step (count 1) covers half the remaining gap. Meanwhile the heading turns
			// only 2/7 of the way toward the target, so the orb curves rather than flying
			// straight.
			Quaternion r = Quaternion.LookRotation(target - transform.localPosition);
            float d = Vector3.Distance(transform.localPosition, target);
            float s = d / (count+1);
            rotateObject.localRotation = Quaternion.Lerp(rotateObject.localRotation, r, 2f/COUNT);
            transform.position += rotateObject.TransformDirection(Vector3.forward) * s;
            count--;
		}
		else if(!isHit)
		{
            // isHit keeps damage from being dealt again in the frames before Destroy takes effect
            // 0.2 s later.
            isHit = true;
            var bm = GameObject.Find("Boss").GetComponent<BossManager>();
            bm.AddDamage(baseDamage);
            GameObject hit_effect = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)hitEffectId, transform.position, transform.rotation);
            if(this.controller.rungame.BossManager.CurrentActiveBoss != null)
            {
                hit_effect.transform.parent = this.controller.rungame.BossManager.CurrentActiveBoss.transform;
            }
        	ParticleSystem[] pss = hit_effect.transform.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem pShuriken in pss)
            {
                // Particles named holyLights keep their own colour; all others take the orb colour
                // with a white tint.
                if(pShuriken.name != "holyLights"){
                    pShuriken.startColor = color;
                    pShuriken.GetComponent<Renderer>().material.SetColor("_TintColor", Color.white);
                }
            }
            Destroy(gameObject,0.2f);
		}
	}

    /// <summary>
    /// Only stores the values; the colour is computed in init.
    /// </summary>
    public void SetParameter(int baseDamage, NKBDefine.ElementType element, CommonEffectID effectId )
    {
        this.baseDamage = baseDamage;
        this.element = element;
        this.hitEffectId = effectId;

    }
}
