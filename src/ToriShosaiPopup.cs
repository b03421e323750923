/*
 * Defines a support character detail popup together with its param type. Setup copies the
 * character data and three callbacks into a Param instance created in OnStart. It then fills the
 * bonus message from master data and spawns an icon under a node. The touch handlers invoke their
 * callback only when it is set, and Clear resets every field the param adds.
 */
using System;
using UnityEngine;

using PopupRequestParams = System.Collections.Generic.Dictionary<string,string>;

/// <summary>
/// ToriShosaiPopup
/// </summary>
public class ToriShosaiPopupParam : PopupParamBase
{
	public Network.Api.DataModel.SupportCharacter ToriData {get;set;}

	public Action CallbackCloseBtn {get;set;}

	public Action CallbackOkBtn {get;set;}

	public Action CallbackBonusBtn {get;set;}

	override public void Clear()
	{
		base.Clear();
		ToriData = null;
		CallbackCloseBtn = null;
		CallbackOkBtn = null;
		CallbackBonusBtn = null;
	}
}

/// <summary>
/// ToriShosaiPopup
/// </summary>
public class ToriShosaiPopup : PopupBase
{
	#region UnityInspector x public
	[SerializeField]
	private UILabel m_uiBonusMessage;
	#endregion

	#region UnityInspector x private
	[SerializeField]
	private GameObject prefabToriIcon;
	[SerializeField]
	private GameObject objToriNode;
	#endregion

	#region public
	public ToriShosaiPopupParam Param { get; set; }
	#endregion

	protected override void OnStart()
	{
		Initialize();
		// Setup copies fields into this separate instance, so clearing the caller's param
		// afterwards leaves these references in place. OnStart must run before Setup.
		Param = new ToriShosaiPopupParam();
	}

	/// <summary>
	/// Setup.
	/// </summary>
	public override void Setup(PopupParamBase param)
	{
		ToriShosaiPopupParam p = param as ToriShosaiPopupParam;
		Param.ToriData = p.ToriData;
		Param.CallbackCloseBtn = p.CallbackCloseBtn;
		Param.CallbackOkBtn = p.CallbackOkBtn;
		Param.CallbackBonusBtn = p.CallbackBonusBtn;

		if(m_uiBonusMessage != null)
		{
			// The label is optional, and its text comes from the master data message table.
			m_uiBonusMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(0x1D);
		}

		// トリ
		if(objToriNode != null)
		{
			// A new icon is instantiated on every Setup. It is kept only if it carries
			// PartsRootToriIcon0 and is destroyed otherwise.
			GameObject objToriIcon = GameObject.Instantiate(prefabToriIcon);
			PartsRootToriIcon0 ptik = objToriIcon.GetComponent<PartsRootToriIcon0>();
			if(ptik != null)
			{
				objToriIcon.transform.parent = objToriNode.transform;
				objToriIcon.transform.localScale = new Vector3(1f,1f,1f);
				objToriIcon.transform.localPosition = new Vector3(0f,0f,0f);
				ptik.ToriData = Param.ToriData;
				ptik.Mode = PartsRootToriIcon0.eMode.IconOnly;
				// Copies the popup's layer onto the icon's hierarchy.
				UIUtil.SetLayer(gameObject.layer,objToriIcon.transform);
			}
			else
			{
				GameObject.Destroy(objToriIcon);
			}
		}
		// Sent to all descendants with no receiver required, so any child components that handle
		// it can refresh at once with the new data.
		transform.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE,SendMessageOptions.DontRequireReceiver);
	}


	public void OnTouchClose()
	{
		if(Param.CallbackCloseBtn != null)
		{
			Param.CallbackCloseBtn();
		}
	}

	public void OnTouchOk()
	{
		if(Param.CallbackOkBtn != null)
		{
			Param.CallbackOkBtn();
		}
	}

	public void OnTouchBonus()
	{
		if(Param.CallbackBonusBtn != null)
		{
			Param.CallbackBonusBtn();
		}
	}
}
