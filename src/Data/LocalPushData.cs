/*
 * Plain settable record for one local push entry: its type, OS, id, title, text and a count time
 * kept as a string.
 */
using UnityEngine;


namespace Data
{
public class LocalPushData
{
	public LocalPushData(){}

	/// <summary>
	/// Numbers are not in day order: Retention1day is 6.
	/// </summary>
	public enum ShowType
	{
		// ハート満タン通知
		HeartMax		= 1,
		Retention3day	= 2,
		Retention7day	= 3,
		Retention14day	= 4,
		Retention30day	= 5,
		Retention1day	= 6,
	}
	public int type							{get;set;}
	public int os							{get;set;}
	public int id							{get;set;}
	public string title						{get;set;}
	public string discription				{get;set;}
	public string count_time				{get;set;}

}


}
