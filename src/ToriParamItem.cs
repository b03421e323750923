/*
 * Pushes its ToriData into a PartsRootToriInfo0 part and applies it on each immediate update;
 * Awake logs an error if that part is unassigned.
 */
using UnityEngine;

/// <summary>
/// 解説.
/// </summary>
public class ToriParamItem : UIParameterComponentBase
{	
	[SerializeField]
	private PartsRootToriInfo0	m_partsRootToriInfo;

	public Network.Api.DataModel.SupportCharacter ToriData
	{
		get;
		set;
	}


	private void Awake()
	{
		if ( m_partsRootToriInfo == null ) {
			Debug.LogError( "There is not a necessary object." );
		}
	}

	
	public override void MSGCMD_ImmediateUpdate()
	{
		m_partsRootToriInfo.ToriData = ToriData;
		m_partsRootToriInfo.ApplyParts();
	}
}
