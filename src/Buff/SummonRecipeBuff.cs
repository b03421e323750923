using System.Collections.Generic;

namespace Buff
{
	/// <summary>
	/// The user's summon recipes (結界石レシピ) by recipe id, as ApiReqSummonsRecipelist gave
	/// them; ApiReqSummonsDo spends one use of a recipe per summon.
	/// </summary>
	public class SummonRecipeBuff
	{
		/// <summary>
		/// One held recipe: its id, the uses left and the unix time it stays valid until.
		/// </summary>
		public class Recipe
		{
			public Recipe()
			{
				ID = 0;
				Num = 0;
				Date = 0;
			}

			// レシピID
			public int ID { get; set; }

			// 残り回数
			public int Num { get; set; }

			// 有効期限 (unix time)
			public int Date { get; set; }
		}

		private List<Recipe> list = new List<Recipe>();

		public SummonRecipeBuff()
		{
		}

		/// <summary>
		/// The held recipes themselves (not a copy), in the order they were set.
		/// </summary>
		public List<Recipe> List
		{
			get { return list; }
		}

		public void Clear()
		{
			list.Clear();
		}

		// レシピを設定 (同じIDがあれば置き換え、無ければ追加)
		public void SetData(int id, Recipe recipe)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ID == id)
				{
					list[i] = recipe;
					return;
				}
			}
			list.Add(recipe);
		}

		// レシピを取得 (無ければnull)
		public Recipe GetRecipe(int id)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ID == id)
				{
					return list[i];
				}
			}
			return null;
		}

		// レシピを削除
		public void DeleteData(int id)
		{
			list.RemoveAll(r => r.ID == id);
		}

		// レシピの残り回数 (無ければ0)
		public int GetNum(int id)
		{
			Recipe recipe = GetRecipe(id);
			return (recipe != null) ? recipe.Num : 0;
		}

		// 所持しているレシピの種類数
		public int GetRecipeNum()
		{
			return list.Count;
		}

		// 所持しているレシピの残り回数の合計
		public int GetAllRecipeNum()
		{
			int num = 0;
			for (int i = 0; i < list.Count; i++)
			{
				num += list[i].Num;
			}
			return num;
		}
	}
}
