/*
 * Describes one summon material: its name and description, a max_show display limit and a max_own
 * holding limit. Every setter is private, so other classes only read it, and the timestamp getters
 * convert the stored strings to int through Network.Utils.
 */
using UnityEngine;

namespace Data
{
	public class SummonsMaterialData
	{
		/// <summary>召喚素材ID</summary>
		public int id { get; private set; }
		/// <summary>名称</summary>
		public string name { get; private set;		}
		/// <summary>詳細</summary>
		public string description { get; private set;	}
		/// <summary>最大表示数</summary>
		public int max_show { get; private set; }
		/// <summary>最大所持数</summary>
		public int max_own { get; private set; }
		//! 制作日時
		public string created_at { get; private set; }
		//! 更新日時
		public string updated_at { get; private set; }
		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( created_at );
			}
		}
		public int UpdatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime( updated_at );
			}
		}
	}
}
