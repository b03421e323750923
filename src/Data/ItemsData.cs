/*
 * Item record whose constructor starts use_cost at zero.
 */
using UnityEngine;
using Network;


namespace Data
{
public class ItemsData : ItemDataBase
{

	public ItemsData()
	{
		use_cost = 0;
	}
}


}
