/*
 * Passes the popup's before and after nyanko data to the PartsRootNyankoInfo1 on the same object
 * and has it redraw. Start runs this once.
 */
using UnityEngine;

public class NekoKyoukaSPopupParameter : UIParameterComponentBase
{
	//ネコ強化成功ポップアップオブジェクト.
	[SerializeField]public NekoKyoukaSPopup objNekoKyoukaSPopup;

	//ID.
	public enum eParamId{
		None	=	0,
		ResultInfo,
	}		
	
	[SerializeField] private eParamId paramId;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objNekoKyoukaSPopup == null ){
			return;
		}
		
		switch( paramId ){
			
		//強化結果情報.
		case eParamId.ResultInfo:{
			
			PartsRootNyankoInfo1	pr = base.GetComponent<PartsRootNyankoInfo1>();
			if( pr != null ){
				pr.PreNyankoData	=	objNekoKyoukaSPopup.PreNyankoData;
				pr.NextNyankoData	=	objNekoKyoukaSPopup.NextNyankoData;
				// ApplyParts runs after both fields are set, so the parts draw from the current
				// pair.
				pr.ApplyParts();
			}
		}break;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// イベント送出.
		MSGCMD_ImmediateUpdate();
	}
}
