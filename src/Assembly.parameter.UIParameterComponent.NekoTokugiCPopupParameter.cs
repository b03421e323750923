/*
 * Each instance fills one part of the NekoTokugiC popup from objNekoTokugiCPopup. The two info ids
 * hand the before or after nyanko data to a PartsRootNyankoInfo0 and redraw it. ButtonState uses
 * the after data. Start runs the update once.
 */
using UnityEngine;

public class NekoTokugiCPopupParameter : UIParameterComponentBase
{
	//ネコ特技Cポップアップオブジェクト.
	[SerializeField]public NekoTokugiCPopup objNekoTokugiCPopup;
	
	//ID.
	public enum eParamId{
		None	=	0,
		PreLevelInfo,
		NextLevelInfo,
		ButtonState,
	}	
	
	[SerializeField] private eParamId paramId;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objNekoTokugiCPopup == null ){
			return;
		}
		
		switch( paramId ){
			
		//遷移前のレベルアップ情報.
		case eParamId.PreLevelInfo:{
			PartsRootNyankoInfo0	pr = base.GetComponent<PartsRootNyankoInfo0>();
			if( pr != null ){
				pr.NyankoData = objNekoTokugiCPopup.PreNyankoData;
				pr.ApplyParts();
			}
		}break;
		//遷移先のレベルアップ情報.
		case eParamId.NextLevelInfo:{
			PartsRootNyankoInfo0	pr = base.GetComponent<PartsRootNyankoInfo0>();
			if( pr != null ){
				pr.NyankoData = objNekoTokugiCPopup.NextNyankoData;
				pr.ApplyParts();
			}
		}break;
		
		//ボタン状態.
		case eParamId.ButtonState:{
			PartsRootNyankoButtonState0	pr = base.GetComponent<PartsRootNyankoButtonState0>();
			if( pr != null ){
				// The button state is judged from the after data, not the before data.
				pr.NyankoData = objNekoTokugiCPopup.NextNyankoData;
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
