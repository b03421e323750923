/*
 * Copies the NyankoData of a linked NekoShinkaSPopup into a PartsRootNyankoInfo0 on the same
 * object and applies it. This happens once in Start and again on each immediate-update message.
 */
using UnityEngine;

public class NekoShinkaSPopupParameter : UIParameterComponentBase 
{
	public enum eParamId
	{
		None = 0,
		NyankoInfo
	}

	[SerializeField] public NekoShinkaSPopup objNekoShinkaSPopup;
	[SerializeField] eParamId paramId;

	public override void MSGCMD_ImmediateUpdate()
	{
		if(objNekoShinkaSPopup == null)
			return;

		switch(paramId)
		{
			// Only NyankoInfo does anything; None, or a missing PartsRootNyankoInfo0, leaves the
			// object untouched.
			case eParamId.NyankoInfo:
			{
				PartsRootNyankoInfo0 nyankoInfo = GetComponent<PartsRootNyankoInfo0>();
				if(nyankoInfo != null)
				{
					nyankoInfo.NyankoData = objNekoShinkaSPopup.NyankoData;
					nyankoInfo.ApplyParts();
				}
			}
			break;
		}
	}

	public void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
}
