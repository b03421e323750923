/*
 * Restores save data from an NCMB backup. Setup logs in to NCMB with the API user id, and the load
 * button hides this popup and requests the backup. The load callback writes the json of the first
 * returned object into the local save, authenticates Unity's Social.localUser and asks NCMB to
 * delete the backup. The delete callback then shows either an error popup that returns to the
 * default scene or a completion popup whose button runs the caller's OK callback.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

using NCMB;
using Network.Api;

public class RestorePopup : PopupBase
{
	public RestorePopup()
	{
	}

	/// <summary>
	/// Set only in Setup; the close button and the completion popup read their callbacks from it.
	/// </summary>
	private RestorePopupParam Param
	{
		get;
		set;
	}

	public override void Setup(PopupParamBase param)
	{
		Param = param as RestorePopupParam;
		SingletonMonoBehaviour<NCMBController>.Instance.logIn(SingletonMonoBehaviour<ApiRequestManager>.Instance.UserID);
	}

	public void OnTouchLoadBtn()
	{
		PopupManager.Instance.Hide();
		// When LoadBackUp reports false the callback is still invoked with null list and null
		// error, which takes the failure branch.
		if ( !SingletonMonoBehaviour<NCMBController>.Instance.LoadBackUp( loadCallBack ) )
		{
			//失敗
			loadCallBack( null, null);
		}
	}

	public void loadCallBack(System.Collections.Generic.List<NCMBObject> objectList, NCMBException error)
	{
		if (error == null)
		{
			Debug.Log("Error Null");
		}
		if (error != null)
		{
			Debug.Log( "Error Message" + error.Message);
		}

		// Success needs no error, or an error with an empty message, plus a non-null list; every
		// other case shows the load-failure popup.
		if ((error == null || string.IsNullOrEmpty(error.Message)) && objectList != null)

		{
			// An empty list takes neither branch, so nothing is loaded and no popup appears.
			if ( objectList.Count!=0){
				
				NCMBObject obj = objectList[0];
				string json = (string)obj["json"];
				
				// The json is loaded into the save manager and then saved, before the server copy
				// is deleted.
				Controller.getInstance().SaveDataManager.LoadUserData(json);
				Controller.getInstance().SaveDataManager.SaveUserData();
				
				Social.localUser.Authenticate ((bool success) =>
				                                {
					Debug.Log("login: "+success);
					if (success) {
						Debug.Log("Success");
						Debug.Log ("Social.localUser.id : " + Social.localUser.id);
						Debug.Log ("Social.localUser.userName : " + Social.localUser.userName);
						SingletonMonoBehaviour<ApiRequestManager>.Instance.UserID = Social.localUser.id;
					}else{
						Debug.Log( "Not Success");
					}
				});
				// Called right after Authenticate is started, not inside its callback, so the
				// deletion does not wait for the login result.
				SingletonMonoBehaviour<NCMBController>.Instance.DeleteBackupData(obj,  deleteCallback);
			}
		}
		else
		{
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = "読み込みに失敗しました";
			param.CallbackBtn = ()=>
			{
				Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
				PopupManager.Instance.HideAll();
			};
			PopupManager.Instance.Show<Common1ButtonPopup>(param, true);
		}
	}
	
	void deleteCallback( NCMBException e )
	{
		if (e!=null){
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = "データ削除に失敗しました";
			param.CallbackBtn = ()=>
			{
				Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
				PopupManager.Instance.HideAll();
			};
			PopupManager.Instance.Show<Common1ButtonPopup>(param, true);
		}else
		{
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
			param.Title = "ダウンロード完了";
			param.Text = "データダウンロードが完了しました！"+ Environment.NewLine +"※サーバーのセーブデータは削除されます。" + Environment.NewLine +Environment.NewLine +"引き続きゴロニャ！をお楽しみください！";
			param.CallbackBtn = ()=>
			{
				PopupManager.Instance.HideAll();
				// Runs after HideAll has been requested, as the last step of the completion popup.
				Param.CallbackOkBtn();
			};
			PopupManager.Instance.Show<Common1ButtonPopup>(param, false);
		}
	}
	
	
	public void OnTouchCloseBtn()
	{
		if(Param.CallbackCloseBtn != null)
		{
			Param.CallbackCloseBtn();
		}
	}
}
