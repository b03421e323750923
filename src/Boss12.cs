/*
 * Runs a boss whose small attack spawns at a random lateral position and whose middle attack is
 * placed ahead of the Navi transform. Its large attack is a normal or anger variant kept in
 * largeAttack so it can be switched or stopped later. Awake caches eight body sprites and their
 * rest positions. After OnQuake, LateUpdate jitters them 0.1 units left and right each frame;
 * OffQuake restores the cached positions. faintProc stops both the large attack and the quake.
 */
using System;
using UnityEngine;

public class Boss12 : BossBase
{
    /// <summary>
    /// Values index specialEffects in the same order, so the two lists must stay aligned.
    /// </summary>
    private enum EffectID
    {
        AttackS,
        AttackM,
        AttackM_Smoke,
        AttackL_Normal,
        AttackL_Anger,
        Length
    }

    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss12_attack_s", "boss12_attack_m", "boss12_attack_m_smoke", "boss12_attack_l_normal", "boss12_attack_l_anger" };

    // SE番号
    private static readonly int[] soundIds = new int[] { 831, 851, 815, 853, 852 }; // AttackSmCry, Rock, TentacleA, FireA01, FireA02

    /// <summary>
    /// Prefix shared by the names of all eight body-part children looked up in Awake.
    /// </summary>
    private const string boss12SpritePath = "Sprite_boss_0012_";

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }

    protected override void Awake() {
        base.Awake();

        // The eight lookups fill spriteArray and logPosition, which are both sized 8. Rest
        // positions are captured once here, so every quake offset is measured from the pose at
        // Awake.
        spriteArray[0] = transform.FindChild(boss12SpritePath + "hebi4").gameObject;
        spriteArray[1] = transform.FindChild(boss12SpritePath + "karada").gameObject;
        spriteArray[2] = transform.FindChild(boss12SpritePath + "usiroasi").gameObject;
        spriteArray[3] = transform.FindChild(boss12SpritePath + "usiroasi 2").gameObject;
        spriteArray[4] = transform.FindChild(boss12SpritePath + "maeasi 2").gameObject;
        spriteArray[5] = transform.FindChild(boss12SpritePath + "maeasi").gameObject;
        spriteArray[6] = transform.FindChild(boss12SpritePath + "atama").gameObject;
        spriteArray[7] = transform.FindChild(boss12SpritePath + "atama2").gameObject;
        for (int i = 0; i < spriteArray.Length; ++i) {
            logPosition[i] = spriteArray[i].transform.localPosition;
        }
    }

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void init() {
        base.init();
    }

    /// <summary>
    /// Parallel arrays: logPosition[i] holds the rest local position of spriteArray[i].
    /// </summary>
    private GameObject[] spriteArray = new GameObject[8];
    private Vector3[] logPosition = new Vector3[8];

    private bool quakeEnable = false;
    private bool dirFlag = false;

    /// <summary>
    /// Each frame while quaking, X is set to rest.x plus +0.1 or -0.1 in turn, and Y and Z are
    /// reset to their rest values. For example, rest x 1.0 gives 1.1, 0.9, 1.1 and so on.
    /// </summary>
    private void LateUpdate() {
        if (quakeEnable) {
            float delta = dirFlag ? 0.1f : -0.1f;
            for (int i = 0; i < spriteArray.Length; ++i) {
                spriteArray[i].transform.localPosition = new Vector3(logPosition[i].x + delta, logPosition[i].y, logPosition[i].z);
            }
            dirFlag = !dirFlag;
        }
    }

   // ひるみ
    protected override void faintProc() {
        // 大技攻撃を強制的に外す。
        stopEffectAttackLarge();
        OffQuake();
    }

    private void effectAttackSmall()
    {
        Vector3 pos = Vector3.zero;

		// The float overload of Random.Range includes both ends, so X falls anywhere from -3.5 to
		// 3.5.
		pos = new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), 0, 0);

        GameObject effect = loadEffect((int)EffectID.AttackS, AttackEffect.ParentType.Boss, pos, 5.0f);

        if (IsAngerAttack) {
            effect.transform.FindChild("effect_hit").GetComponent<boss12_attack_s>().ChangeAngryEffectSpeed();
        }
    }

    private void effectAttackMiddle()
    {
        var naviTrans = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform( 3, 0f );
        
        Vector3 pos = Vector3.zero;
        // The effect is spawned under the World parent and then placed by world coordinates. Its
        // position is the Navi front transform shifted up to 3.5 units either way along that
        // transform's left axis, and it takes the same rotation.
        GameObject effect = loadEffect((int)EffectID.AttackM, AttackEffect.ParentType.World, pos, 5.0f);
        effect.transform.position = naviTrans.position + naviTrans.TransformDirection( Vector3.left ) * UnityEngine.Random.Range(-3.5f, 3.5f);
        effect.transform.rotation = naviTrans.rotation;

        if (IsAngerAttack) {
            effect.transform.FindChild("effect_hit").GetComponent<boss12_attack_m>().ChangeAngryEffectSize();
        }
    }


    private void effectAttackLarge()
    {
        Vector3 pos = Vector3.zero;
		// The large attack always starts from this fixed offset relative to the boss.
		pos = new Vector3(0.8f, 1.65f, 0);

        // The prefab choice and the component lookup below both follow IsAngerAttack.
        int effectNo = IsAngerAttack ? (int)EffectID.AttackL_Anger : (int)EffectID.AttackL_Normal;
        GameObject effect = loadEffect(effectNo, AttackEffect.ParentType.Boss, pos, 5.0f);

        Transform childEffect = effect.transform.FindChild("effect");
        if (IsAngerAttack) {
            // Both variants derive from boss12_attack_l_base, so largeAttack can hold either one
            // for the later switch and stop calls.
            largeAttack = childEffect.GetComponent<boss12_attack_l_anger>();
        }
        else {
            largeAttack = childEffect.GetComponent<boss12_attack_l_normal>();
        }
        // The angle is set before the child is activated, so the effect starts already facing its
        // start rotation.
        largeAttack.SetEffectAngle();
        childEffect.gameObject.SetActive(true);
    }

    private void createStumpSmokeLeft()
    {
        // The two stump smoke points are fixed positions at z 2, one on each side of the boss.
        createStumpSmoke(-2.23f, -2.89f);
    }
    private void createStumpSmokeRight()
    {
        createStumpSmoke(2.35f, -2.55f);
    }

    private void createStumpSmoke(float _x, float _y) {
        Vector3 pos = Vector3.zero;
        pos = new Vector3(_x, _y, 2f);
        loadEffect((int)EffectID.AttackM_Smoke, AttackEffect.ParentType.Boss, pos, 5.0f);
    }

    /// <summary>
    /// Null until the first large attack spawns. stopEffectAttackLarge checks for null, but
    /// switchEffectAttackLarge does not, so a switch needs a large attack to exist first.
    /// </summary>
    private boss12_attack_l_base largeAttack;

    private void switchEffectAttackLarge()
    {
        largeAttack.SwitchEffectAttackLarge();
    }

    private void stopEffectAttackLarge()
    {
        if (largeAttack != null) {
            largeAttack.StopEffectAttack();
        }
    }

    private void OnQuake() {
        quakeEnable = true;
    }

    private void OffQuake() {
        // Positions are restored only if the quake was running; the flag is cleared either way.
        if (quakeEnable) { 
            for (int i = 0; i < spriteArray.Length; ++i) {
                spriteArray[i].transform.localPosition = logPosition[i];
            }
        }
        quakeEnable = false;
    }
}
