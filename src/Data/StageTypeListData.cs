/*
 * Template for one run-game stage whose map kind is picked at random from the candidates listed in
 * FieldType; Map returns Forest until SetMapKind runs.
 */
using UnityEngine;

namespace Data
{
	/// <summary>
	/// ステージのデータ雛形
	/// </summary>
	public class StageTypeListData
	{
		RunGameDefine.MapKind	mapKind;

		public StageTypeListData()
		{
			mapKind	=	RunGameDefine.MapKind.Forest;
		}
		
		/// <summary>ID</summary>
		public string StageId { get; set; }

		/// <summary>名前</summary>
		public string Name { get; set; }

		//スタートエリア
		public	string	StartAreaId	{ get; set; }

		//ルーキーエリア
		public	string	RookieAreaId	{ get; set; }

		//ボスの最大数
		public int MaxBoss { get; set; }

		//FEVERの最大数
		public int MaxFever { get; set; }

		//フィールドの種類
		public string	FieldType { get; set; }

		//FEVERの判定回数
		public int FeverCheckCount { get; set; }

		//FEVERの持続機能
		public int FeverPersistency { get; set; }

		//マップ種別
		public RunGameDefine.MapKind Map
		{
			get
			{
				return	mapKind;
			}
		}
		public	void SetMapKind()
		{
			string[]	typeData	=	FieldType.Split( '_' );
			// A FieldType of 2_5 splits into 2 and 5, and the int Random.Range excludes its upper
			// bound, so each entry is equally likely; a null FieldType or a non-numeric entry
			// throws.
			int	id	=	int.Parse( typeData[ Random.Range( 0, typeData.Length ) ] );
			
			mapKind	=	(RunGameDefine.MapKind)id;
		}
	}
}
