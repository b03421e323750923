/*
 * Adds nothing to CharaSetPopupParam beyond giving the cheat-item popup its own type.
 */
using UnityEngine;

public class CheatItemPopupParam : CharaSetPopupParam
{
	public CheatItemPopupParam()
	{
	}
}
