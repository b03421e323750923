using UnityEngine;

public class HitData
{
	/// <summary>
	/// 攻撃ヒットエフェクトの種類.
	/// </summary>
	public enum HitType
	{
		Enemy,
		Damage,
		Koban,

		/// <summary>
		/// Count of hit types, not a real type; keep it last.
		/// </summary>
		Num,
	};

	/// <summary>
	/// 攻撃ヒット時の処理.
	/// </summary>
	public delegate void hitCheckFunc( int index );

	public HitData() { }

	/// <summary>
	/// activateMax of -1 means unlimited for IsDelete, but a caller comparing with &gt;= directly
	/// would stop at once.
	/// </summary>
	public HitData( hitCheckFunc func, GameObject gameObject, int current, int max, int activate, int activateMax )
	{
		Func = func;
		RefObject = gameObject;
		CurrentCount = current;
		CountMax = max;
		ActivateCount = activate;
		ActivateMax = activateMax;
	}

	/// <summary>
	/// 関数ポインタ.
	/// </summary>
	public hitCheckFunc Func { get; set; }

	/// <summary>
	/// 現在敵を倒した回数.
	/// </summary>
	public int CurrentCount { get; set; }

	/// <summary>
	/// 規定回数（何体倒すと発動するか).
	/// </summary>
	public int CountMax { get; set; }

	/// <summary>
	/// 発動回数.
	/// </summary>
	public int ActivateCount { get; set; }

	/// <summary>
	/// 発動回数オーバー（この数値になったら終了）.
	/// </summary>
	public int ActivateMax { get; set; }

	/// <summary>
	/// ゲームオブジェクト自体の参照.
	/// </summary>
	public GameObject RefObject { get; set; }

	/// <summary>
	/// 削除フラグ.
	/// </summary>
	public bool IsDelete
	{
		get
		{
			// -1 exempts the entry from deletion; e.g. ActivateMax 3 deletes once ActivateCount
			// reaches 3.
			if ( ActivateMax != -1 && ActivateCount >= ActivateMax ) return true;
			return false;
		}
	}
}
