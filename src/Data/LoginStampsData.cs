/*
 * Defines a login stamp: its name, description, number of days and validity period. Period and
 * timestamp strings have protected setters, while the other fields are publicly settable.
 */
using UnityEngine;


namespace Data
{
public class LoginStampsData
{
	public LoginStampsData(){}

	public int id						{get;set;}
	public string effective_period_from	{get;protected set;}
	/// <summary>
	/// Each read parses the string again and casts the long result to int.
	/// </summary>
	public int EffectivePeriodFrom		{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (effective_period_from);}}
	public string effective_period_to	{get;protected set;}
	public int EffectivePeriodTo		{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (effective_period_to);}}
	public string name					{get;set;}
	public string description			{get;set;}
	public int days						{get;set;}
	public string created_at			{get;protected set;}
	public int CreatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (created_at);}}
	public string updated_at			{get;protected set;}
	public int UpdatedAt				{get{ return (int) Network.Utils.MysqlDateTime2UnixTime (updated_at);}}
}


}
