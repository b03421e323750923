/*
 * Fills one part of the popup from NekoDavuriMaxPopup, chosen by paramId in the inspector.
 * LevelInfo passes the popup's character to a PartsRootNyankoInfo0 on the same object and
 * reapplies it. SoulMessage writes a master-data message into a UILabel on the same object. Start
 * runs this once, and MSGCMD_ImmediateUpdate can be called again to refresh.
 */
using UnityEngine;

public class NekoDavuriMaxPopupParameter : UIParameterComponentBase
{
    public enum eParamId
    {
        None = 0,

        LevelInfo,
        SoulMessage,
    };

    [SerializeField]
    public NekoDavuriMaxPopup objNekoTokugiSPopup;
    [SerializeField]
    private eParamId paramId;
	
	// refresh the parameters now.
	public override void MSGCMD_ImmediateUpdate()
	{
        // Without a linked popup nothing is updated. None, or a missing component on this object,
        // also leaves everything unchanged.
        if( objNekoTokugiSPopup == null ) return;
		
		switch( paramId ){

            //レベルの表示
		    case eParamId.LevelInfo: {

                    PartsRootNyankoInfo0 root = base.GetComponent<PartsRootNyankoInfo0>();
                    if (root != null)
                    {
                        root.NyankoData = objNekoTokugiSPopup.NyankoData;
                        root.ApplyParts();
                    }

                }break;
            case eParamId.SoulMessage: {
                    var num = GetComponent<UILabel>();
                    if (num != null)
                    {
                        num.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(59);
                    }
                }break;
		}
	}

	public void Start()
	{
		// refresh the parameters now.
		MSGCMD_ImmediateUpdate();
	}
}
