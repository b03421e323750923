using System.Collections.Generic;

namespace Buff
{
	/// <summary>
	/// Common part of the user's item counts kept by id (cheat items, summon materials,
	/// evolution materials): id -> quantity.
	/// </summary>
	public abstract class ItemNumBuff
	{
		protected Dictionary<int, int> numList = new Dictionary<int, int>();

		// 全クリア
		public void Clear()
		{
			numList.Clear();
		}

		// 所持数を取得 (未所持は0)
		public int GetNum(int id)
		{
			int num;
			if (numList.TryGetValue(id, out num))
			{
				return num;
			}
			return 0;
		}

		// 所持数を設定 (同じIDは後から設定した数で上書き)
		public void SetNum(int id, int num)
		{
			numList[id] = num;
		}

		// 所持数を減算 (0未満にはしない)
		public void SubNum(int id, int num)
		{
			int rest = GetNum(id) - num;
			SetNum(id, rest < 0 ? 0 : rest);
		}

		// id -> 所持数 の一覧
		public Dictionary<int, int> GetList()
		{
			return numList;
		}
	}
}
