/*
 * Runs a boss whose three attacks read their tuning from a BossTigerAdjustment component that
 * Awake loads from Resources, instantiates and parents under the boss. The small attack launches
 * several projectiles through coroutines with accumulating delays, alternating sides, or choosing
 * each side at random on anger attacks. The middle attack spawns strikes spaced by a fixed delay,
 * aimed at the player when angry. The large attack spawns one effect and hands it both anger
 * flags. EffectID values line up with the order of specialEffects.
 */
using System;
using UnityEngine;
using System.Collections;

public class Boss11 : BossBase
{
    private enum EffectID
    {
        AttackS,
        AttackM,
        AttackL,
        Length
    }

    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss11_attack_s", "boss11_attack_m", "boss11_attack_l" };

    // SE番号
    private static readonly int[] soundIds = new int[] { 860, 850, 814, 851 };   // Blow, ThunderEndStart , #ThunderInLoop , Rock

    /// <summary>
    /// Indices into soundIds: 0 is used for each small shot and 1 for the thunder sound.
    /// </summary>
    private const int ShotSeIndex = 0;
    private const int ThunderSeIndex = 1;

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }

    /// <summary>
    /// Assigned in Awake, so the attack methods and PlayThunderSe rely on Awake having run first.
    /// </summary>
    public BossTigerAdjustment Adjust { get; private set; }

    protected override void Awake()
    {
        // The base Awake runs before the adjustment prefab is instantiated and attached as a
        // child.
        base.Awake();

        var prefab = Resources.Load( "GamePrefabs/BossAdjustment/BossTigerAdjustment" ) as GameObject;
        var adjustment = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		adjustment.transform.parent = transform;
        Adjust = adjustment.GetComponent<BossTigerAdjustment>();
    }

    private void effectAttackSmall()
    {
       
        // Normal values are the default and are replaced by the anger set only when the current
        // attack is an anger attack.
        var attackDelay = Adjust.sAttackAppearDelayTimeNormal;
        var attackNum = Adjust.sAttackLaunchNumNormal;
        bool isAngerAttack = false;
        if (IsAngerAttack) {
            attackDelay = Adjust.sAttackAppearDelayTimeAnger;
            attackNum = Adjust.sAttackLaunchNumAnger;
            isAngerAttack = true;
        }
       
        var right = choiceAttackSmallAppearRight();
        float delay = 0f;
        // Example: with attackNum 3 and attackDelay 0.2, coroutines spawn shots at 0, 0.2 and 0.4
        // s. Outside anger the sides then run right, left, right when the first pick is right.
        for( int i = 0; i < attackNum; i++ ){
            StartCoroutine(craeteEffectAttackSmall(right, delay));
            delay += attackDelay;

            if (isAngerAttack) {
                right = choiceAttackSmallAppearRight();
            }
            else {
                right = !right;
            }
        }
    }
    /// <summary>
    /// Random.Range(0, 2) yields 0 or 1, so each side is picked with even odds.
    /// </summary>
    bool choiceAttackSmallAppearRight()
    {
       return UnityEngine.Random.Range(0, 2) == 0;
    }

    private IEnumerator craeteEffectAttackSmall(bool right, float delay = 0f )
    {
        // A zero delay skips the wait, so the first shot spawns and plays its sound in the same
        // frame the attack starts.
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }

        // SE
        SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundIds[ShotSeIndex], SoundManager.Port.Boss, 0, 100);

        // 右からくるか左からくるか
        Vector3 pos = Vector3.zero;
        // The effect is spawned at the origin because Initialize on boss11_attack_s moves it to
        // the left or right start offset.
        GameObject obj = loadEffect((int)EffectID.AttackS, AttackEffect.ParentType.Boss, pos, 5);
        boss11_attack_s attackS = obj.transform.FindChild("effect_hit").GetComponent<boss11_attack_s>();
        // パラメーターセット
        float delayTime = IsAnger ? Adjust.sAttackMoveWaitTimeAnger : Adjust.sAttackMoveWaitTimeNormal;
        attackS.Initialize(delayTime, right);
    }

    private void effectAttackMiddle()
    {
        // 直後から生成するので生成タイミングサウンドはなし
        var delay = 0f;
        // The flag is read once, so every strike in the volley uses the same mode even though
        // later strikes spawn after delays.
        var isAngerAttack = IsAngerAttack;
        var attackNum = isAngerAttack ? Adjust.mAttackLaunchNumAnger : Adjust.mAttackLaunchNumNormal;
        // Example: with three strikes and mAttackLaunchDelayTime 0.5, strikes appear at 0, 0.5 and
        // 1.0 s.
        for(int i =0; i < attackNum; ++i)
        {
            StartCoroutine(createEffectAttackMiddle(isAngerAttack, delay));
            delay += Adjust.mAttackLaunchDelayTime;
        }
    }

    // ディレイから生成をする必要があるので、コルーチンに変更
    private IEnumerator createEffectAttackMiddle(bool anger, float delay )
    {
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        Vector3 pos = Vector3.zero;
        if (anger) {
            // 怒り時はにゃんこの位置
            pos = rungame.Player.NyankoLocalPosition;
        }
        else {
            // Outside anger each strike lands at a random X taken from the configured range, with
            // Y and Z at zero.
            pos.x += Adjust.mAttackPositionXRange.GetRandomValue();
        }
        loadEffect((int)EffectID.AttackM, AttackEffect.ParentType.Navi, pos, 5);
    }
    
    private void effectAttackLarge()
    {
        // 生成位置調整
        Vector3 pos = new Vector3(Adjust.lAttackOffsetPositionX.GetRandomValue(), 0f, Adjust.lAttackOffsetPositionZ);
        
        // 生成
        GameObject obj = loadEffect( (int)EffectID.AttackL, AttackEffect.ParentType.Boss, pos, 5);
        boss11_attack_l attackL = obj.transform.FindChild("effect_hit").GetComponent<boss11_attack_l>();
        // Both flags are passed on so boss11_attack_l can choose between its normal, anger and
        // anger-attack speed sets.
        attackL.SetParameter(IsAnger, IsAngerAttack);
    }

    /// <summary>
    /// Public so that the middle-attack effect can trigger the thunder sound from its own state
    /// machine.
    /// </summary>
    public void PlayThunderSe() {
        SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundIds[ThunderSeIndex], SoundManager.Port.Boss, 0, 100);
    }
}
