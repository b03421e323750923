using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the run game effects by id. The common effects (ids 0 to CommonEffectID.Num - 1) load
/// with LoadCommon from EffectDefine.CommonEffectPath; each boss loads its own effects with
/// LoadSpecialEffect under ids from its SpecialEffectTopId on. Create instantiates a copy of the
/// prefab; every effect made carries an EffectBase. Release drops the prefabs when the run ends.
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	/// <summary>Effects made at named places of the run game; the values are common effect ids.</summary>
	public enum EFFECT_ENUM
	{
		RUNGAME_CANNON_SMOKE = (int)CommonEffectID.CannonSmoke,
		RUNGAME_NYANKO_SPARKLE = (int)CommonEffectID.NyankoSparkle,
	}

	private Dictionary<int, GameObject> prefabs = new Dictionary<int, GameObject>();
	private Dictionary<int, string> names = new Dictionary<int, string>();
	private int loadingCount = 0;

	/// <summary>
	/// Loads every common effect prefab.
	/// </summary>
	public void LoadCommon()
	{
		string[] effects = EffectDefine.CommonEffects;
		for (int i = 0; i < effects.Length; i++)
		{
			load(i, EffectDefine.CommonEffectPath + effects[i], effects[i]);
		}
	}

	/// <summary>
	/// Loads a boss's effects; the i-th name gets the id topId + i.
	/// </summary>
	public void LoadSpecialEffect(string bossName, string[] effectNames, int topId)
	{
		if (effectNames == null)
		{
			return;
		}
		for (int i = 0; i < effectNames.Length; i++)
		{
			load(topId + i, string.Format(EffectDefine.BossEffectPathFormat, bossName, effectNames[i]), effectNames[i]);
		}
	}

	/// <summary>
	/// True when no effect is still loading.
	/// </summary>
	public bool IsReady()
	{
		return loadingCount <= 0;
	}

	public GameObject Create(int id)
	{
		return Create(id, Vector3.zero, Quaternion.identity);
	}

	public GameObject Create(EffectEnum id, Vector3 position, Quaternion rotation)
	{
		return Create((int)id, position, rotation);
	}

	/// <summary>
	/// A new copy of effect id at the given place. A common effect not loaded yet is loaded on
	/// the spot; an id with no prefab gives an empty effect object, so callers can always parent
	/// and tint it.
	/// </summary>
	public GameObject Create(int id, Vector3 position, Quaternion rotation)
	{
		GameObject prefab;
		if (!prefabs.TryGetValue(id, out prefab) || prefab == null)
		{
			if (id >= 0 && id < EffectDefine.CommonEffects.Length)
			{
				load(id, EffectDefine.CommonEffectPath + EffectDefine.CommonEffects[id], EffectDefine.CommonEffects[id]);
				prefabs.TryGetValue(id, out prefab);
			}
		}

		string effectName;
		if (!names.TryGetValue(id, out effectName))
		{
			effectName = "effect_" + id.ToString();
		}

		GameObject effect = null;
		if (prefab != null)
		{
			effect = Instantiate(prefab, position, rotation) as GameObject;
		}
		if (effect == null)
		{
			effect = new GameObject(effectName);
			effect.transform.position = position;
			effect.transform.rotation = rotation;
		}
		effect.name = effectName;
		if (effect.GetComponent<EffectBase>() == null)
		{
			effect.AddComponent<EffectBase>();
		}
		return effect;
	}

	/// <summary>
	/// Drops every loaded prefab.
	/// </summary>
	public void Release()
	{
		prefabs.Clear();
		names.Clear();
		loadingCount = 0;
	}

	private void load(int id, string path, string effectName)
	{
		loadingCount++;
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
		{
			Debug.LogWarning("Effect not found : " + path);
		}
		prefabs[id] = prefab;
		names[id] = effectName;
		loadingCount--;
	}
}
