/*
 * Writes a fixed text into the sibling UILabel when the id is StayCastleRank; other ids leave the
 * label unchanged.
 */
using UnityEngine;

public class ParamComponent : MonoBehaviour 
{
	public enum ParamId
	{
		None = 0,
		StayCastleRank,
	}

	[SerializeField]
	private ParamId paramId = ParamId.None;

	public void MsgcmdApplay()
	{
		UILabel label = GetComponent<UILabel>();
		if( label == null ) return;

		if( this.paramId == ParamId.StayCastleRank )
		{
			label.text = "12";
		}
	}

}
