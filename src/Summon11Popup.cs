/*
 * Shows the summon results popup and keeps its list in step with the current draw. OnStart creates
 * an empty Param. Setup copies the caller's callbacks into it, sets the title and wires BodyView's
 * buttons. Setup therefore depends on OnStart having run first. When the appear transition
 * finishes, or when the display is switched, a coroutine rebuilds the list through
 * Summon11ListView. Closing hides the popup and then runs the caller's close callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Summon11PopupParam : PopupParamBase
{
	public System.Action CallbackClose { get; set; }
	public System.Action CallbackRecievePresent { get; set; }

	public override void Clear()
	{
		// Both callbacks are dropped as well, so a reused param keeps no handlers.
		base.Clear();
		CallbackClose = null;
		CallbackRecievePresent = null;
	}
}

public class Summon11Popup : PopupBase
{
	enum eMode
	{
		Present,
	}
	private eMode Mode { get; set; }
	private Summon11PopupParam Param { get; set; }

	[SerializeField]
	private UILabel m_uiTitle;

	[SerializeField]
	private Summon11BodyView BodyView;
	protected override void OnStart()
	{
		Initialize();
		Param = new Summon11PopupParam();
	}

	protected override void OnBeginTranslateAppear()
	{
		Mode = eMode.Present;
		BodyView.SwitchDisplay(Summon11BodyView.eMode.Present);
	}

	protected override void OnFinishedTranslateAppear()
	{
		StartCoroutine(SummonListViewRefresh());
	}

	/// <summary>セットアップ.</summary>
	public override void Setup(PopupParamBase param)
	{
		Summon11PopupParam pm = param as Summon11PopupParam;
		// param must be a Summon11PopupParam; otherwise as gives null and this line throws.
		Param.CallbackClose = pm.CallbackClose;
		Param.CallbackRecievePresent = pm.CallbackRecievePresent;

		if (m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(63);
		}

		BodyView.CallbackClose = OnTouchClose;
		BodyView.CallbackSwitchDisplay = OnTouchSwitchDisplay;
	}

	/// <summary>閉じる.</summary>
	public void OnTouchClose()
	{
		// Hide is requested before the close callback runs.
		PopupManager.Instance.Hide();
		
		if (Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}

	public void OnTouchSwitchDisplay()
	{
		Mode = eMode.Present;
		BodyView.SwitchDisplay(Summon11BodyView.eMode.Present);
		
		StartCoroutine(SummonListViewRefresh());
	}

	/// <summary>
	/// Fills the list, waits until IsRequesting is false, then draws it.
	/// </summary>
	private IEnumerator SummonListViewRefresh()
	{
		BodyView.Summon11ListView.OnStartGetSummonList();
		// The do-while always yields at least one frame, even if IsRequesting is already false.
		do
		{
			yield return null;
		}
		while (BodyView.Summon11ListView.IsRequesting);
		BodyView.Summon11ListView.RefreshView();
	}

	private IEnumerator UserDataRefresh(Action onFinichCallback)
	{
		yield return null;
		
		List<Network.ApiReqBase> apiReqList = new List<Network.ApiReqBase>();
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqUserGet>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqCheatItemList>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqMainCharacterList>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqSupportCharacterList>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqEquipmentList>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqSummonsMaterialList>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqEvolutionMaterial>());
		apiReqList.Add(Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqSummonsRecipelist>());

		bool isFailed = false;
		// Requests are sent one at a time, and each waits until its state reaches End before the
		// next is pushed.
		foreach (var apiReq in apiReqList)
		{
			Network.ApiFlowManager.Instance.PushApi(apiReq, true);
			do
			{
				yield return null;
			}
			while (apiReq.ApiState != Network.ApiReqBase.eState.End);
			// The first failed request stops the remaining ones, and onFinichCallback is then
			// never called.
			if (apiReq.IsFailed)
			{
				isFailed = true;
				break;
			}
		}
		apiReqList.Clear();
		apiReqList = null;

		if (isFailed)
		{
			yield break;
		}
		
		yield return null;
		
		if (onFinichCallback != null)
		{
			onFinichCallback();
		}
	}

	private int OnGetPresentTakeSuccessResult(Network.ApiReqBase apiReq)
	{
		int presentCount = 0;


		return presentCount;
	}
}
