using System.Collections.Generic;
using Network.Api.DataModel;

namespace Buff
{
	/// <summary>
	/// The user's state of each territory of the current period, one entry per territory id
	/// (ApiReqTerritoryList fills it).
	/// </summary>
	public class TerritoryBuff
	{
		private List<Territory> list = new List<Territory>();

		public TerritoryBuff()
		{
		}

		public List<Territory> DataList
		{
			get { return list; }
		}

		public void Clear()
		{
			list.Clear();
		}

		// 領地情報を取得 (無ければnull)
		public Territory GetData(int territoryId)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].territory_id == territoryId)
				{
					return list[i];
				}
			}
			return null;
		}

		// 領地情報を設定 (同じ領地IDがあれば置き換え、無ければ追加)
		public void SetData(Territory territory)
		{
			if (territory == null)
			{
				return;
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].territory_id == territory.territory_id)
				{
					list[i] = territory;
					return;
				}
			}
			list.Add(territory);
		}
	}
}
