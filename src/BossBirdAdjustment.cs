/// <summary>
/// Holds tuning values for a bird boss's attacks as public fields with defaults and no logic of its
/// own. They cover per-mode velocity sets (one zero vector normally; three in anger, fanned at x
/// −6, 0 and 6 with z 17), parent and offset choices, appear height, fall speed, lifetime after
/// impact, and launch counts and delays: 2 launches 0.5 s apart normally, 3 launches 0.3 s apart in
/// anger.
/// </summary>
public class BossBirdAdjustment : BossAdjustmentBase
{
	public AttackEffect.ParentType sAttackParentNormal;

	public UnityEngine.Vector3[] sAttackVelocitysNormal = new UnityEngine.Vector3[1] { new UnityEngine.Vector3(0f, 0f, 0f) };

	public UnityEngine.Vector3[] sAttackVelocitysAnger = new UnityEngine.Vector3[3]
	{
		new UnityEngine.Vector3(-6f, 0f, 17f),
		new UnityEngine.Vector3(0f, 0f, 17f),
		new UnityEngine.Vector3(6f, 0f, 17f)
	};

	public AttackEffect.ParentType sAttackParentAnger = AttackEffect.ParentType.Boss;

	public UnityEngine.Vector3 sAttackOffsetPositionAnger = new UnityEngine.Vector3(0f, 0.3f, 0f);

	public UnityEngine.Vector3 mAttackVelocity = new UnityEngine.Vector3(5f, 0f, 15f);

	public float mAttackReverseXTime = 0.5f;

	public float mAttackSpaceRadiusAnger = 2.8f;

	public float lAttackAppearPositionY = 10f;

	public float lAttackAppearOffsetPositionZ = -1.5f;

	public float lAttackFallSpeed = 30f;

	public float lAttackDestroyTimeAfterImpact = 3f;

	public int lAttackLaunchNumNormal = 2;

	public float lAttackLaunchDelayTimeNormal = 0.5f;

	public int lAttackLaunchNumAnger = 3;

	public float lAttackLaunchDelayTimeAnger = 0.3f;
}
