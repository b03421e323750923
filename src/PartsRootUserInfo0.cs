/*
 * Reads the player's money, jewels, hearts and skill souls from the UserData singleton on every
 * get and caches nothing; ApplyParts broadcasts MSG_ChildApply so child labels re-read the current
 * totals after they change.
 */
using UnityEngine;

//------------------------------------------------------------------------
//	ユーザーinfo
//------------------------------------------------------------------------
public class PartsRootUserInfo0 : MonoBehaviour
{
	public int Money
	{
		get
		{
			return Data.UserData.Instance.Money;
		}
	}
	
	public int Jewel
	{
		get
		{
			return Data.UserData.Instance.Jewel;
		}
	}

	public int Heart
	{
		get
		{
			return Data.UserData.Instance.Heart;
		}
	}

	public int Soul
	{
		get
		{
			return Data.UserData.Instance.SkillSoul;
		}
	}

	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
}
