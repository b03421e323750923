/*
 * Spawns the dragon boss's attack effects through loadEffect and plays its shot sound; the indices
 * passed to loadEffect follow the EffectID order 0 to 3. Small attacks appear in world space at a
 * random road X, with a second one 0.5 s later during an anger attack, while middle, large and
 * splash effects are parented to the boss.
 */
using UnityEngine;

public class BossDragon : BossBase
{
	protected enum EffectID
	{
		AttackS,
		AttackM,
		AttackL,
		AttackL_Splash,
		Length
	}

	protected static class RandomAtk
	{
		public static float[] Height = new float[2] { 0f, 2f };

		public static Vector3[] TargetLeftPos = new Vector3[5]
		{
			new Vector3(-2f, 0f, -17f),
			new Vector3(4f, 0f, -17f),
			new Vector3(0f, 0f, -17f),
			new Vector3(-4f, 0f, -17f),
			new Vector3(-1f, 0f, -17f)
		};

		public static Vector3[] TargetRightPos = new Vector3[5]
		{
			new Vector3(-4f, 0f, -17f),
			new Vector3(2f, 0f, -17f),
			new Vector3(0f, 0f, -17f),
			new Vector3(4f, 0f, -17f),
			new Vector3(1f, 0f, -17f)
		};
	}

	private const int ShotSeIndex = 1;

	protected override void init()
	{
		base.init();
	}

	protected override void reset()
	{
		base.reset();
	}

	protected void effectAttackSmall()
	{
		createEffectAttackSmall();
		if (IsAngerAttack)
		{
			// Invoke resolves the method by its name string, so renaming createEffectAttackSmall
			// would silently stop the delayed second shot.
			Invoke("createEffectAttackSmall", 0.5f);
		}
	}

	protected GameObject effectAttackMiddle(out float out_height)
	{
		// Random.Range with ints excludes the upper bound, so the height is index 0 or 1 (0 or 2)
		// and the lane is −1, 0 or 1 times 2.5, giving x of −2.5, 0 or 2.5.
		out_height = RandomAtk.Height[UnityEngine.Random.Range(0, 2)];
		// The 0.01 lift keeps the effect just above the chosen height.
		Vector3 position = new Vector3((float)UnityEngine.Random.Range(-1, 2) * 2.5f, out_height + 0.01f, 0f);
		return loadEffect(1, AttackEffect.ParentType.Boss, position);
	}

	protected GameObject effectAttackLarge(Vector3 in_createPos)
	{
		return loadEffect(2, AttackEffect.ParentType.Boss, in_createPos);
	}

	public void CreateEffectAttackLarge_Splash(Vector3 in_createPos)
	{
		loadEffect(3, AttackEffect.ParentType.Boss, in_createPos);
	}

	private void createEffectAttackSmall()
	{
		// Vector3.left negates the value, so the effect lands at the mirror of the random road X.
		Vector3 position = Vector3.left * Road.GetRandomPositionX();
		loadEffect(0, AttackEffect.ParentType.World, position);
	}

	public void PlayShotSe()
	{
		// Index 1 is the value of ShotSeIndex; SoundIds must therefore hold at least two entries.
		SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundIds[1], SoundManager.Port.Boss);
	}
}
