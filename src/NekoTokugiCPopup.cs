/*
 * Shows a before-and-after comparison for one owned character between PreLevel and NextLevel.
 * Setup copies the param into the private Param made in OnStart and sets title and message from
 * master data. It then builds PreNyankoData and NextNyankoData from the owned character's record,
 * and Cost and IsPossibleKyouka read the after state. The icon shows the before data, and the
 * buttons forward to optional callbacks.
 */
using System;
using UnityEngine;

public class NekoTokugiCPopupParam : PopupParamBase
{
	public int NekoID{ get; set; }
	public int PreLevel{ get; set; }
	public int NextLevel{ get; set; }
	public System.Action CallbackClose{ get; set; }
	public System.Action CallbackKyoukaBtn{ get; set; }
	public System.Action CallbackSkillKyoukaBtn{ get; set; }

	public override void Clear()
	{
		base.Clear();
		NekoID = int.MinValue;
		PreLevel = 0;
		NextLevel = 0;
		CallbackClose = null;
		CallbackKyoukaBtn = null;
		CallbackSkillKyoukaBtn = null;
	}
}

// ねこ図鑑特技強化用ポップアップ
public class NekoTokugiCPopup : PopupBase
{
	[SerializeField] UILabel				m_uiTitle;				// タイトル
	[SerializeField] UILabel				m_uiMessage;			// メッセージ
	[SerializeField] GameObject 			prefabNyankoIcon;		// にゃんこのアイコン
	[SerializeField] GameObject 			objNyankoNode;			// にゃんこのアイコンノード

	private NekoTokugiCPopupParam Param { get; set; }

	public Network.Api.DataModel.MainCharacter PreNyankoData{get; private set;}
	public Network.Api.DataModel.MainCharacter NextNyankoData{get; private set;}

	// 強化費用
	public int Cost
	{
		get
		{
			if(NextNyankoData != null && NextNyankoData.SkillLvData != null)
			{
				// Cost comes from the after data's SkillLvData, and is 0 when either is missing.
				return NextNyankoData.SkillLvData.reinforcement_cost;
			}
			return 0;
		}
	}

	// 強化可能かどうか
	public bool IsPossibleKyouka
	{
		get
		{
			// True whenever the after data exists and has LvData.
			if(NextNyankoData != null && NextNyankoData.LvData != null)
			{
				return true;
			}
			return false;
		}
	}
	
	protected override void OnStart()
	{
		Initialize();

		// パラメータ作成
		Param = new NekoTokugiCPopupParam();
	}
	
	// 初期値設定
	public override void Setup( PopupParamBase param )
	{
		// param must be a NekoTokugiCPopupParam; any other type makes popupParam null and the next
		// line throws.
		NekoTokugiCPopupParam popupParam = param as NekoTokugiCPopupParam;
		
		Param.NekoID = popupParam.NekoID;
		Param.PreLevel = popupParam.PreLevel;
		Param.NextLevel = popupParam.NextLevel;		
		Param.CallbackClose = popupParam.CallbackClose;
		Param.CallbackKyoukaBtn = popupParam.CallbackKyoukaBtn;
		Param.CallbackSkillKyoukaBtn = popupParam.CallbackSkillKyoukaBtn;

		// 画面反映
		if(m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(20);
		}

		if(m_uiMessage != null)
		{
			m_uiMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(21);
		}

		// 強化前データ作製
		var beforeNeko = DataUtil.GetOwnMainCharaByID( Param.NekoID );
		// NekoID must belong to an owned character, since a null lookup result throws here. Both
		// records share level, luck, exp, position and created_at, with the sixth argument fixed
		// at 0. They differ only in the fifth argument, PreLevel or NextLevel; for example,
		// PreLevel 2 and NextLevel 3 give two records one apart there.
		PreNyankoData = DataUtil.CreateMainCharaData(Param.NekoID, beforeNeko.level, beforeNeko.luck, beforeNeko.exp, Param.PreLevel, 0, beforeNeko.position, beforeNeko.created_at);
		
		// 強化後データ作製
		NextNyankoData = DataUtil.CreateMainCharaData(Param.NekoID, beforeNeko.level, beforeNeko.luck, beforeNeko.exp, Param.NextLevel, 0, beforeNeko.position, beforeNeko.created_at);

		// にゃんこアイコン生成
		if(objNyankoNode != null)
		{
			GameObject nyankoIconObj = GameObject.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 nyankoIconISC = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
			if(nyankoIconISC != null)
			{
				nyankoIconObj.transform.parent = objNyankoNode.transform;
				nyankoIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
				nyankoIconObj.transform.localPosition = new Vector3(0, 0, 0);
				// The icon shows the state before the change.
				nyankoIconISC.NyankoData = PreNyankoData;
				nyankoIconISC.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
				UIUtil.SetLayer(gameObject.layer,nyankoIconObj.transform);
			} 
			else 
			{
				Destroy (nyankoIconObj);
			}
		}
	}

	public void OnTouchClose()
	{
		// Hides first, then runs the close callback only if one was given.
		PopupManager.Instance.Hide();
		
		if(Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}

	public void OnTouchKyouka()
	{
		// Neither this handler nor OnTouchSkillKyouka hides the popup.
		if(Param.CallbackKyoukaBtn != null)
		{
			Param.CallbackKyoukaBtn();
		}
	}

	public void OnTouchSkillKyouka()
	{
		if(Param.CallbackSkillKyoukaBtn != null)
		{
			Param.CallbackSkillKyoukaBtn();
		}
	}
}
