/*
 * Holds one item's master data; setters are protected, so only this class or a subclass can assign
 * values. Created and updated times are kept as MySQL datetime text and turned into Unix seconds
 * on each read.
 */
using UnityEngine;


namespace Data
{
public class ItemDataBase
{
	public ItemDataBase(){}

	// アイテムのＩＤ
	public int id						{get;protected set;}

	// カテゴリーのＩＤ
	public int category_id				{get;protected set;}

	// アイテムの表示名
	public string name					{get;protected set;}

	// アイテムの説明文
	public string description			{get;protected set;}

	public int use_cost					{get;protected set;}

	public int max_show					{get;protected set;}

	// 所持できる最大数
	public int max_own					{get;protected set;}

	public string created_at			{get;protected set;}
	/// <summary>
	/// Nothing is cached: each read parses the string again, and the long result is narrowed to
	/// int.
	/// </summary>
	public int CreatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (created_at);}}
	public string updated_at			{get;protected set;}
	public int UpdatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (updated_at);}}
}


}
