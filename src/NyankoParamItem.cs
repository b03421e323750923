/*
 * Shows one character's parameter panel: SetNyankoData stores the data on the parts root and
 * MSGCMD_ImmediateUpdate applies it, so the data must be set first.
 */
using UnityEngine;
using Network.Api.DataModel;

public class NyankoParamItem : UIParameterComponentBase
{
	[SerializeField]
	private PartsRootNyankoInfo0 m_partsRootNyankoInfo = null;

	void Awake()
	{
		if(m_partsRootNyankoInfo == null)
		{
			Debug.LogError("There is not a necessary object.");
		}
	}

	public void SetNyankoData(MainCharacter nyankoData)
	{
		m_partsRootNyankoInfo.NyankoData = nyankoData;
	}

	public override void MSGCMD_ImmediateUpdate()
	{
		m_partsRootNyankoInfo.ApplyParts();
	}
}
