/*
 * Creates this boss's attacks as effects at the boss's origin. Awake loads a tuning component from
 * a prefab, and the attack effects read it through Adjust. StareFixedly raises OnStare, which
 * middle attack effects subscribe to so they can enlarge while alive.
 */
using System;
using UnityEngine;

public class BossOnionna : BossBase
{
    protected const float angerSpeed = 2f;

    protected const float angerSpeedLimit = 2.5f;

    protected const float angerAccel = 0.1f;

    /// <summary>
    /// Starts with an empty handler, so invoking it with no subscribers does not throw.
    /// </summary>
    public Action OnStare = delegate
    {
    };

    public BossOnionnaAdjustment Adjust { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // Instantiated and parented under the boss in Awake, so Adjust is available from Awake
        // onward.
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("GamePrefabs/BossAdjustment/BossOnionnaAdjustment")) as GameObject;
        gameObject.transform.parent = base.transform;
        this.Adjust = gameObject.GetComponent<BossOnionnaAdjustment>();
    }

    protected override void init()
    {
        base.init();
        base.transform.FindChild("Sprite_boss_hagoromo").gameObject.SetActive(true);
    }

    protected GameObject effectAttackSmall()
    {
        return this.loadEffect(0, AttackEffect.ParentType.Boss, Vector3.zero, 5f);
    }

    protected void effectAttackMiddle()
    {
        this.loadEffect(1, AttackEffect.ParentType.Boss, Vector3.zero, 5f);
    }

    protected void effectAttackLarge()
    {
        this.loadEffect(2, AttackEffect.ParentType.Boss, Vector3.zero, 5f);
    }

    private GameObject createCommonAttackEffect(out Vector3 in_outPos, out Vector3 in_outDir, BossOnionna.EffectID _id)
    {
        GameObject gameObject = this.createSpecialEffect((int)_id);
        Transform frontTransform = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform(3, 0f);
        // Position is one unit above the transform returned by GetFrontTransform(3, 0f), along
        // that transform's own up axis. Direction is the boss's left.
        in_outPos = frontTransform.position + frontTransform.TransformDirection(Vector3.up) * 1f;
        in_outDir = this.baseTransform.TransformDirection(Vector3.left);
        return gameObject;
    }

    public void StareFixedly()
    {
        this.OnStare();
    }

    protected enum EffectID
    {
        AttackS,
        AttackM,
        AttackL,
        Length
    }
}
