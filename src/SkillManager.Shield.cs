using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shield item and skill: the effect object stays on the player and the next damage is
/// blocked (RunGame checks IsShield); checkShield spends it on that hit.
/// </summary>
public partial class SkillManager
{
	//盾スキル (エフェクトを指定)
	public void SetShield(GameObject gameObject, int num)
	{
		// One damage event runs every registered shield entry, so only one shield is kept;
		// a second pickup while shielded is dropped like a duplicate timed item.
		if (num <= 0 || rungame.IsShield)
		{
			Destroy(gameObject);
			return;
		}

		gameObject.name = "shield";
		Transform trans = gameObject.transform;
		trans.parent = rungame.Player.EffectTransform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;

		if (hitDataList.ContainsKey(HitData.HitType.Damage) == false)
		{
			hitDataList.Add(HitData.HitType.Damage, new List<HitData>());
		}
		hitDataList[HitData.HitType.Damage].Add(new HitData(checkShield, gameObject, 0, 0, 0, num));
		rungame.IsShield = true;
	}
}
