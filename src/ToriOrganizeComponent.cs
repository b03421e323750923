/*
 * Drives the popups and the server call for one support character chosen by id. Each Start flow
 * stores the id, resolves the data through the ToriData lookup and returns silently if nothing is
 * found. The detail popup can lead into the partner popup. The sortie flow queues a set-position
 * request and shows a communication popup. On success the owner is notified, a result popup names
 * the character, and closing it hides every popup and fires a second notification.
 */
using UnityEngine;
using System;


public class ToriOrganizeComponent : MonoBehaviour
{
	/// <summary>
	/// Every flow and the success handler share this id, so starting a new flow changes which
	/// character later callbacks read.
	/// </summary>
	private int	mCurrentID;


	public Func<int, Network.Api.DataModel.SupportCharacter>	ToriData { get; set; }

	public Action	OnFinishedSetting { get; set; }
	public Action	OnFinishedSettingPopup { get; set; }

	public Action	OnTouchSetNyanko { get; set; }
	public Action	OnTouchSummonNyanko { get; set; }


	/// <summary>
	/// Calls the lookup on every read, and is null when no lookup is set.
	/// </summary>
	private Network.Api.DataModel.SupportCharacter	CurrentData
	{
		get
		{
			if ( ToriData != null )
			{
				return ToriData( mCurrentID );
			}
			else
			{
				return null;
			}
		}
	}

	public void StartToriDetailFlow( int id )
	{
		mCurrentID = id;

		if ( CurrentData == null )
		{
			return;
		}


		// ポップアップ表示 > 詳細

		ToriShosaiPopupParam param = PopupManager.Instance.GetParam<ToriShosaiPopupParam>();
		param.ToriData = CurrentData;
		param.CallbackCloseBtn = () =>
			{
				PopupManager.Instance.Hide();
			};
		// The bonus button reads mCurrentID when it is pressed, not when the popup opened.
		param.CallbackBonusBtn = () => 
			{
				StartToriShukumeiFlow( mCurrentID );
			};
			
		PopupManager.Instance.ShowPut<ToriShosaiPopup>( param );
		
	}

	public void StartToriSyutuzinFlow( int id )
	{
		mCurrentID = id;

		if ( CurrentData == null )
		{
			return;
		}

		// サポート変更のAPI接続

		Network.ApiReqSupportCharacterSetPosition api = Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqSupportCharacterSetPosition>();
		api.ToriId = CurrentData.support_character_id;

		api.OnSuccessCallbak = OnSetPositionSuccessResultTori;
		api.OnFailedCallbak  = OnSetPositionFailureResultTori;

		Network.ApiFlowManager.Instance.PushApi( api, true );


		// ポップアップ表示 > CNメッセージ
		
		CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		PopupManager.Instance.Show<CommunicationPopup> (param, false);

	}

	public void StartToriShukumeiFlow( int id )
	{
		mCurrentID = id;

		if ( CurrentData == null )
		{
			return;
		}


		// ポップアップ表示
		
		ToriShukumeiPopupParam param = PopupManager.Instance.GetParam<ToriShukumeiPopupParam>();
		param.ToriData = CurrentData;
        param.CallbackOKBtn = () =>
			{
				PopupManager.Instance.Hide();
			};
		param.CallbackNyankoSetBtn = () =>
			{
				PopupManager.Instance.HideAll();
				if ( OnTouchSetNyanko != null ) {
					OnTouchSetNyanko();
				}
			};
		param.CallbackSummonBtn = () =>
			{
				PopupManager.Instance.HideAll();
				if ( OnTouchSummonNyanko != null )	{
					OnTouchSummonNyanko();
				}
			};

		PopupManager.Instance.Show<ToriShukumeiPopup>( param, false );
		

	}

	private void OnTouchToriIcon( Network.Api.DataModel.SupportCharacter selectCharaData )
	{
		
	}
	
	private int OnSetPositionSuccessResultTori( Network.ApiReqBase obj )
	{
		if ( OnFinishedSetting != null )
		{
			OnFinishedSetting.Invoke();
		}

		
		// ポップアップ表示
		
		Common1ButtonPopupParam paramPopup = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		paramPopup.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText( 27 );
		paramPopup.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText( 28 );

		if ( CurrentData != null )
		{
			// The text from message 28 is used as a format string, with the character name as
			// argument {0}.
			paramPopup.Text = string.Format ( paramPopup.Text, CurrentData.BaseData.name );
		}

		paramPopup.ButtonImg =Common1ButtonPopupParam.eButtonImg.OK;
		paramPopup.CallbackBtn = () => {

			PopupManager.Instance.HideAll();

			if ( OnFinishedSettingPopup != null )
			{
				OnFinishedSettingPopup.Invoke();
			}
		};
		PopupManager.Instance.Show<Common1ButtonPopup>(paramPopup, true) ;


		// Both handlers return 0; on failure nothing further happens.
		return 0;
	}

	private int OnSetPositionFailureResultTori( Network.ApiReqBase obj )
	{
		return 0;
	}
}
