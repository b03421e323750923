/*
 * Ties a skill to a series and to a target between a start time and a limit time. The period
 * strings can be set but not read back as text; callers get them only as Unix seconds.
 */
using UnityEngine;
using System;


namespace Data
{
public class LimitedSkillData
{
	public LimitedSkillData(){}

	/// <summary>
	/// Values begin at 2; target_type is a plain int, so cast these before comparing.
	/// </summary>
	public enum Type
	{
		// 対象がSTAGE番号の場合
		StageId		= 2,
		// 対象がSTAGEタイプの場合
		StageType	= 3,
	}

	// ID
	public int id					{get;set;}
	
	// シリーズID 
	public int series_id			{get;set;}
	
	// ターゲットの種類
	public int target_type			{get;set;}
	
	// ターゲットのID（タイプ別）
	public int target_id			{get;set;}
	
	// スキルのID
	public int skill_id				{get;set;}
	
	public string effective_start	{private get;set;}
	/// <summary>
	/// Returned as long, unlike CreatedAt and UpdatedAt, which narrow to int.
	/// </summary>
	public long EffectiveStart		{get{ return Network.Utils.MysqlDateTime2UnixTime (effective_start);}}
	public string effective_limit	{private get;set;}
	public long EffectiveLimit		{get{ return Network.Utils.MysqlDateTime2UnixTime (effective_limit);}}
	
	// データ保存日時
	public string created_at		{get;protected set;}
	public int CreatedAt			{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (created_at);}}
	
	// データ更新日時
	public string updated_at		{get;protected set;}
	public int UpdatedAt			{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (updated_at);}}

}


}
