/*
 * One reward row of a login stamp for a given day, with a type, quantity and four generic values.
 * Timestamps are MySQL text converted to int Unix seconds on each read.
 */
using UnityEngine;


namespace Data
{
public class LoginStampRewardsData
{
	public LoginStampRewardsData(){}

	public int login_stamp_id			{get;set;}
	public int day						{get;set;}
	public int reward_sequence_no		{get;set;}
	public int reward_type				{get;set;}
	public int quantity					{get;set;}
	/// <summary>
	/// The four value slots have no type-specific names.
	/// </summary>
	public int reward_value_1			{get;set;}
	public int reward_value_2			{get;set;}
	public int reward_value_3			{get;set;}
	public int reward_value_4			{get;set;}
	public string created_at			{get;protected set;}
	public int CreatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (created_at);}}
	public string updated_at			{get;protected set;}
	public int UpdatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (updated_at);}}
}


}
