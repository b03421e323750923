/*
 * An inspector-set tag giving the kind of material a UI element stands for and the item id it
 * refers to; code can only read both values.
 */
using UnityEngine;

public class NekoMaterialPlaceInfo : MonoBehaviour
{
	public enum eMaterialType
	{
		EvolutionMaterial,	// 進化素材
		SummonMaterial,		// 合成素材
		SummonRecipe,		// 合成レシピ
	};

	[SerializeField]
	private eMaterialType m_materialType;
	public eMaterialType MaterialType
	{
		get { return m_materialType; }
	}

	[SerializeField]
	private int m_itemID;
	public int ItemID
	{
		get { return m_itemID; }
	}
}
