using UnityEngine;

public class RewardItem : MonoBehaviour
{
	/// <summary>
	/// 報酬アイテムカテゴリ
	/// </summary>
	public enum Category
	{
		/// <summary>
		/// 経験値、コインなど
		/// </summary>
		PointItem = 1,
		/// <summary>
		/// キャラクター
		/// </summary>
		Character = 2,
		/// <summary>
		/// ペット
		/// </summary>
		Pet = 3,
		/// <summary>
		/// アクセサリー
		/// </summary>
		Accessory = 4,
		/// <summary>
		/// 称号
		/// </summary>
		Title = 5,
		/// <summary>
		/// 救済アイテム
		/// </summary>
		CheatItem = 6,
		/// <summary>
		///  召喚素材カテゴリ
		/// </summary>
		SummonMaterial = 7,
		/// <summary>
		///  進化素材カテゴリ
		/// </summary>
		EvolutionMaterial = 8,
		/// <summary>
		///  召喚レシピカテゴリ
		/// </summary>
		SummonsRecipe = 9,
		/// <summary>
		/// 課金アイテム
		/// </summary>
		BillingItem = 999,
	}

	public Category ItemCategory { get; set; }

	public int Id { get; set; }

	public int Quantity { get; set; }

	public void Setup()
	{
		// The category's numeric value is passed straight through as the icon category.
		icon.Initialize((int)ItemCategory, Id, Icon.Size.S, 92, 0);
		QuantityUI.Value = Quantity;
	}

	CountUpValue QuantityUI
	{
		get
		{
			if (m_Quantity.Formatter == null)
			{
				// Quantities show as "x3"; a formatter set in the inspector is kept.
				m_Quantity.Formatter = value => "x" + value.ToString();
			}
			return m_Quantity;
		}
	}
	[SerializeField]
	CountUpValue m_Quantity;
	[SerializeField]

	Icon.Icon icon;
}
