/*
 * Adds the support character's master description to the icon root, returning an empty string when
 * no character is set.
 */
using UnityEngine;

//------------------------------------------------------------------------
//	詳細
//------------------------------------------------------------------------
public class PartsRootToriInfo0 : PartsRootToriIcon0
{
	public string Description
	{
		get
		{
			if( null != ToriData )
			{
				return ToriData.BaseData.description;
			}

			return string.Empty;
		}
	}
}
