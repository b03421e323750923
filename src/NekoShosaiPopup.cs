/*
 * Shows a detail popup for one main character and an optional support character, with icons and
 * buttons that forward to callbacks held in Param. Setup copies every field of the incoming param
 * into the Param created in OnStart and builds the icons. The tori icon goes under one of two
 * nodes, depending on whether the best partner bonus is active. Refresh copies only NyankoData and
 * broadcasts an immediate-update message so child parts reread it; the icons, tori data and
 * callbacks stay as Setup left them. The read-only string properties pull message text from master
 * data.
 */
using System;
using UnityEngine;

public class NekoShosaiPopupParam : PopupParamBase
{
	public Network.Api.DataModel.MainCharacter NyankoData{ get; set; }
	public Network.Api.DataModel.SupportCharacter ToriData{ get; set; }
	public System.Action CallbackCloseBtn{ get; set; }
	public System.Action CallbackKyoukaBtn{ get; set; }
	public System.Action CallbackSkillKyoukaBtn{ get; set; }
	public System.Action CallbackShinkakaBtn{ get; set; }
	public System.Action CallbackTorikoBtn{ get; set; }
	public System.Action CallbackShokanBtn{ get; set; }

	public override void Clear()
	{
		base.Clear();
		NyankoData = null;
		ToriData = null;
		CallbackCloseBtn = null;
		CallbackKyoukaBtn = null;
		CallbackSkillKyoukaBtn = null;
		CallbackShinkakaBtn = null;
		CallbackTorikoBtn = null;
		CallbackShokanBtn = null;
	}
}

// ねこ図鑑匠用ポップアップ
public class NekoShosaiPopup : PopupBase
{
	[SerializeField] GameObject prefabNyankoIcon;		// にゃんこのアイコン
	[SerializeField] GameObject prefabToriIcon;			// とりのアイコン
	[SerializeField] GameObject objNyankoNode;			// にゃんこのアイコンノード
	[SerializeField] GameObject objToriNodeOnInvoke;	// とりのアイコンノード( 発動状態 )
	[SerializeField] GameObject objToriNodeOffInvoke;	// とりのアイコンノード( 非発動状態 )

	// パラメータ参照
	public NekoShosaiPopupParam Param{ get; private set; }

	// にゃんこデータ取得
	public Network.Api.DataModel.MainCharacter NyankoData 
	{
		get
		{
			if(Param != null)
			{
				return Param.NyankoData;
			}
			return null;
		}
	}

	// とりデータ取得
	public Network.Api.DataModel.SupportCharacter ToriData 
	{
		get 
		{
			if(Param != null)
			{
				return Param.ToriData;
			}
			return null;
		}
	}

	// ベストパートナーボーナス発動しているのか
	public bool IsInvokeBestPartnerBonus
	{
		get
		{
			if(Param != null && Param.NyankoData != null && Param.ToriData != null)
			{
				// Active only when both characters have position 1; for example, positions 1 and 2
				// give false.
				bool isInvoke = (Param.NyankoData.position == 1);
				isInvoke &= (Param.ToriData.position == 1);
				return isInvoke;
			}
			// Also false when Param or either character is missing.
			return false;
		}
	}

	// 発動条件文
	public string BestPartnerCondition
	{ 
		get
		{
			if(Param != null && Param.NyankoData != null && Param.ToriData != null)
			{
				// The master text is used as a format string with the tori's name as argument 0.
				// If BaseData is null it is returned unformatted.
				string strFormat = SingletonBase<Data.MasterData>.Instance.GetMessagText(12);
				if(Param.ToriData.BaseData != null)
				{
					strFormat = string.Format(strFormat, Param.ToriData.BaseData.name);
				}
				return strFormat;
			}
			return string.Empty;
		}
	}

	// 進化メッセージ
	public string EvolutionMessage
	{
		get
		{
			return SingletonBase<Data.MasterData>.Instance.GetMessagText(15);
		}
	}

	// ベストパートナー発動中
	public string BestPartnerInvoke
	{
		get
		{
			return SingletonBase<Data.MasterData>.Instance.GetMessagText(13);
		}
	}

	protected override void OnStart()
	{
		Initialize();

		// パラメータ作成
		Param = new NekoShosaiPopupParam();
	}

	// 初期値設定
	public override void Setup( PopupParamBase param )
	{
		// param must be a NekoShosaiPopupParam; `as` yields null for any other type and the next
		// line throws.
		NekoShosaiPopupParam popupParam = param as NekoShosaiPopupParam;
		
		Param.NyankoData = popupParam.NyankoData;
		Param.ToriData = popupParam.ToriData;
		Param.CallbackCloseBtn = popupParam.CallbackCloseBtn;
		Param.CallbackKyoukaBtn = popupParam.CallbackKyoukaBtn;
		Param.CallbackShinkakaBtn = popupParam.CallbackShinkakaBtn;
		Param.CallbackShokanBtn = popupParam.CallbackShokanBtn;
		Param.CallbackSkillKyoukaBtn = popupParam.CallbackSkillKyoukaBtn;
		Param.CallbackTorikoBtn = popupParam.CallbackTorikoBtn;
	
		// 選択にゃんこアイコン生成
		if(objNyankoNode != null)
		{
			GameObject nyankoIconObj = GameObject.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 nyankoIconISC = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
			if(nyankoIconISC != null)
			{
				nyankoIconObj.transform.parent = objNyankoNode.transform;
				nyankoIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
				nyankoIconObj.transform.localPosition = new Vector3(0, 0, 0);
				nyankoIconISC.NyankoData = Param.NyankoData;
				nyankoIconISC.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
				// Puts the new icon on the popup's layer.
				UIUtil.SetLayer(gameObject.layer,nyankoIconObj.transform);
			} 
			else 
			{
				Destroy (nyankoIconObj);
			}
		}

		// とりアイコン表示
		GameObject objToriNode = null;
		// Read only after Param is filled, since the property checks Param's two characters.
		if( IsInvokeBestPartnerBonus )
		{
			objToriNode = objToriNodeOnInvoke;
		}
		else
		{
			objToriNode = objToriNodeOffInvoke;
		}
		
		// Without ToriData no tori icon is created at either node.
		if(objToriNode != null && Param.ToriData != null)
		{
			GameObject toriIconObj = GameObject.Instantiate(prefabToriIcon) as GameObject;
			PartsRootToriIcon0 toriIconISC = toriIconObj.GetComponent<PartsRootToriIcon0>();
			if(toriIconISC != null)
			{
				toriIconObj.transform.parent = objToriNode.transform;
				toriIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
				toriIconObj.transform.localPosition = new Vector3(0, 0, 0);
				toriIconISC.ToriData = Param.ToriData;
				toriIconISC.Mode = PartsRootToriIcon0.eMode.IconOnly;
				UIUtil.SetLayer(gameObject.layer,toriIconObj.transform);
			}
			else
			{
				Destroy(toriIconObj);
			}
		}
	}

	// 再構成
	public override void Refresh( PopupParamBase param )
	{
		NekoShosaiPopupParam popupParam = param as NekoShosaiPopupParam;

		// Only NyankoData changes here; the icons built in Setup keep the data they were given.
		Param.NyankoData = popupParam.NyankoData;

		BroadcastMessage(MSGCMD.IMMEDIATEUPDATE,SendMessageOptions.DontRequireReceiver);
	}

	// 閉じる
	public void OnTouchClose()
	{
		// Hides first, then runs the close callback only if one was given.
		PopupManager.Instance.Hide();
		
		if(Param.CallbackCloseBtn != null)
		{
			Param.CallbackCloseBtn();
		}
	}

	// きょうか
	public void OnTouchKyouka()
	{
		// This handler and the others below run their callback only if it is set, and none of them
		// hides the popup.
		if(Param.CallbackKyoukaBtn != null)
		{
			Param.CallbackKyoukaBtn();
		}
	}

	// 特技強化
	public void OnTouchSkillKyouka()
	{
		if(Param.CallbackSkillKyoukaBtn != null )
		{
			Param.CallbackSkillKyoukaBtn();
		}
	}

	// とり
	public void OnTouchTori()
	{
		if(Param.CallbackTorikoBtn != null)
		{
			Param.CallbackTorikoBtn();
		}
	}

	// 召喚
	public void OnTouchShokan()
	{
		if(Param.CallbackShokanBtn != null)
		{
			Param.CallbackShokanBtn();
		}
	}

	// 進化
	public void OnTouchShinka()
	{
		if(Param.CallbackShinkakaBtn != null)
		{
			Param.CallbackShinkakaBtn();
		}
	}
}
