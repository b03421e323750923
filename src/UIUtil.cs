using UnityEngine;
using Data;

/// <summary>
/// Helpers the screens share: layers of object trees, the sprite names of elements, rarity stars
/// and castle names, and the names of stages, characters and rewards.
/// </summary>
public class UIUtil
{
	#region layer
	/// <summary>
	/// Puts the transform and everything under it on a layer.
	/// </summary>
	public static void SetLayer(int layer, Transform transform)
	{
		if (transform == null)
		{
			return;
		}
		transform.gameObject.layer = layer;
		for (int i = 0; i < transform.childCount; i++)
		{
			SetLayer(layer, transform.GetChild(i));
		}
	}

	public static void SetLayer(string layerName, Transform transform)
	{
		SetLayer(LayerMask.NameToLayer(layerName), transform);
	}

	public static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		if (gameObject == null)
		{
			return;
		}
		SetLayer(layer, gameObject.transform);
	}
	#endregion

	#region sprite
	/// <summary>
	/// The element icon (e.g. "element_fire"); no sprite for no element.
	/// </summary>
	public static void SetElement(ref UISprite sprite, int element)
	{
		if (sprite == null)
		{
			return;
		}
		string name = elementName(element);
		sprite.spriteName = string.IsNullOrEmpty(name) ? string.Empty : "element_" + name;
	}

	/// <summary>
	/// The mark of the element a boss is weak to (e.g. "weak_water").
	/// </summary>
	public static void SetWeakElement(ref UISprite sprite, int element)
	{
		if (sprite == null)
		{
			return;
		}
		string name = elementName(element);
		sprite.spriteName = string.IsNullOrEmpty(name) ? string.Empty : "weak_" + name;
	}

	/// <summary>
	/// A rarity star of a character, coloured by its element: "star_fire_on", "star_fire_off";
	/// size 1 is the small star ("s_star_fire_on").
	/// </summary>
	public static void SetRarityStar(ref UISprite sprite, int element, bool isOn, int size)
	{
		if (sprite == null)
		{
			return;
		}
		string name = elementName(element);
		if (string.IsNullOrEmpty(name))
		{
			name = "normal";
		}
		sprite.spriteName = sizePrefix(size) + "star_" + name + (isOn ? "_on" : "_off");
	}

	public static void SetRarityStar(ref UISprite sprite, int element, bool isOn)
	{
		SetRarityStar(ref sprite, element, isOn, 0);
	}

	/// <summary>
	/// A plain rarity star, with no element colour.
	/// </summary>
	public static void SetRarityStar(ref UISprite sprite, bool isOn, int size)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = sizePrefix(size) + "star_normal" + (isOn ? "_on" : "_off");
	}

	/// <summary>
	/// A rarity star of a support bird ("tori_star_on").
	/// </summary>
	public static void SetToriRarityStar(ref UISprite sprite, bool isOn, int size)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = sizePrefix(size) + "tori_star" + (isOn ? "_on" : "_off");
	}

	public static void SetToriRarityStar(ref UISprite sprite, bool isOn)
	{
		SetToriRarityStar(ref sprite, isOn, 0);
	}

	/// <summary>
	/// A rarity star of an accessory ("soubi_star_on").
	/// </summary>
	public static void SetSoubiRarityStar(ref UISprite sprite, bool isOn)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = "soubi_star" + (isOn ? "_on" : "_off");
	}

	/// <summary>
	/// The castle name sprite of a territory; type is a UIDef.CastleNameType value.
	/// </summary>
	public static void SetCastleName(ref UISprite sprite, int territoryId, int type)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = GetCastleSpriteName(territoryId, (UIDef.CastleNameType)type);
	}

	public static string GetCastleSpriteName(int territoryId, UIDef.CastleNameType type)
	{
		return UIDef.GetCastleSpriteName(territoryId, type);
	}
	#endregion

	#region text
	public static void SetNyankotName(ref UILabel label, NyankoDamaBaseData data)
	{
		if (label == null)
		{
			return;
		}
		label.text = (data != null && data.name != null) ? data.name : string.Empty;
	}

	public static void SetStagetName(ref UILabel label, int stageId)
	{
		if (label == null)
		{
			return;
		}
		StageData stage = SingletonBase<MasterData>.Instance.GetStageData(stageId);
		label.text = (stage != null && stage.name != null) ? stage.name : string.Empty;
	}

	/// <summary>
	/// The name of a reward given by its item category (reward_type) and id.
	/// </summary>
	public static string GetRewardName(int rewardType, int id)
	{
		if (rewardType == ItemCategory.CHARA)
		{
			return GetRewardName(Icon.Category.Character, id);
		}
		if (rewardType == ItemCategory.PET)
		{
			return GetRewardName(Icon.Category.Pet, id);
		}
		if (rewardType == ItemCategory.ACCESSORY)
		{
			return GetRewardName(Icon.Category.Accessory, id);
		}
		ItemDataBase item = SingletonBase<MasterData>.Instance.GetItemData(id, rewardType);
		if (item != null)
		{
			return item.name;
		}
		return DataUtil.GetItemNameByID(id);
	}

	/// <summary>
	/// The name of a reward given by its icon category and id; empty when unknown.
	/// </summary>
	public static string GetRewardName(Icon.Category category, int id)
	{
		switch (category)
		{
			case Icon.Category.Character:
				{
					NyankoDamaBaseData data = DataUtil.GetNyankoBaseDataByID(id);
					return (data != null) ? data.name : string.Empty;
				}
			case Icon.Category.Pet:
				{
					ToriGunshiBaseData data;
					SingletonBase<MasterData>.Instance.ToriGunshiBaseDatas.TryGetValue(id.ToString("D5"), out data);
					return (data != null) ? data.name : string.Empty;
				}
			case Icon.Category.Accessory:
				{
					AccessoryBaseData data;
					SingletonBase<MasterData>.Instance.AccessoryBaseDatas.TryGetValue(id.ToString("D5"), out data);
					return (data != null) ? data.name : string.Empty;
				}
		}
		return DataUtil.GetItemNameByID(id);
	}

	/// <summary>
	/// The description of a reward given by its item category (reward_type) and id.
	/// </summary>
	public static string GetRewardDescription(int rewardType, int id)
	{
		if (rewardType == ItemCategory.CHARA)
		{
			NyankoDamaBaseData data = DataUtil.GetNyankoBaseDataByID(id);
			return (data != null) ? data.description : string.Empty;
		}
		if (rewardType == ItemCategory.PET)
		{
			ToriGunshiBaseData data;
			SingletonBase<MasterData>.Instance.ToriGunshiBaseDatas.TryGetValue(id.ToString("D5"), out data);
			return (data != null) ? data.description : string.Empty;
		}
		if (rewardType == ItemCategory.ACCESSORY)
		{
			AccessoryBaseData data;
			SingletonBase<MasterData>.Instance.AccessoryBaseDatas.TryGetValue(id.ToString("D5"), out data);
			return (data != null) ? data.description : string.Empty;
		}
		ItemDataBase item = SingletonBase<MasterData>.Instance.GetItemData(id, rewardType);
		if (item != null)
		{
			return item.description;
		}
		return DataUtil.GetItemDescriptionByID(id);
	}
	#endregion

	private static string elementName(int element)
	{
		switch ((NKBDefine.ElementType)element)
		{
			case NKBDefine.ElementType.Fire:
				return "fire";
			case NKBDefine.ElementType.Water:
				return "water";
			case NKBDefine.ElementType.Thunder:
				return "thunder";
			case NKBDefine.ElementType.Tree:
				return "tree";
		}
		return string.Empty;
	}

	private static string sizePrefix(int size)
	{
		return (size == 1) ? "s_" : string.Empty;
	}
}
