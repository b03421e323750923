/*
 * Backs up and restores play data through NCMBController. Setup keeps the parameter and logs in
 * with the current API user ID. The save button serializes the user data and uploads it. The load
 * button asks for confirmation before it downloads. The results come back through saveCallBack and
 * loadCallBack, which show a one-button notice or, after a successful load, apply the data, save
 * it again and ask the current scene to return to its default scene. A request that fails to start
 * goes to the same failure notice as a failed result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using Network.Api;

/// <summary>
/// バックアップ表示
/// </summary>
public class BackUpPopup : PopupBase
{
    /// <summary>
    /// パラメータ
    /// </summary>
    private BackUpPopupParam Param { get; set; }

    /// <summary>
    /// パラメータのセットアップ
    /// </summary>
    /// <param name="param">パラメータ</param>
    public override void Setup(PopupParamBase param)
    {
        // The parameter is kept only so OnTouchCloseBtn can reach the close callback; a param of
        // any other type leaves it null.
        Param = param as BackUpPopupParam;
		//auth
		NCMBController.Instance.logIn( ApiRequestManager.Instance.UserID );
        return;
    }

    public void OnTouchSaveBtn() 
    {
    	//Preferenceに保存してから、セーブを書き込む
    	string str = Controller.getInstance().SaveDataManager.SaveUserData();
		if ( !NCMBController.Instance.SaveBackUp( str , saveCallBack ) )
		{
			// When SaveBackUp returns false the request was not started, so the failure notice is shown.
			showSaveFailed();
		}
    }
    
    public void saveCallBack( NCMB.NCMBException error )
	{
		if( error == null )
		{
			Debug.Log( "Error Null" );
		}
		if( error != null )
		{
			Debug.Log( "Error Message" + error.Message );
		}
    	// A save counts as successful when there is no exception or the exception has an empty
    	// message; the two log calls above are only diagnostics.
    	if ( error == null || string.IsNullOrEmpty( error.Message ) )
		{
		    //プレイデータ保存完了表示
		    Common1ButtonPopupParam popupParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		    popupParam.Title = "保存完了";
		    popupParam.Text = "データをサーバーに保存しました";
		    // OK closes every popup and then asks the current scene to return to its default
		    // scene.
		    popupParam.CallbackBtn = () => {
				
				PopupManager.Instance.HideAll();
				Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
				return;
		    };
		    PopupManager.Instance.Show<Common1ButtonPopup>( popupParam );
		    return;
		}
		else
		{
		    showSaveFailed();
		    return;
		}
    }

    //プレイデータ保存失敗表示
    private void showSaveFailed()
    {
	    Common1ButtonPopupParam popupParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
	    popupParam.Title = Data.MasterData.Instance.GetMessagText((int)Data.MessageType.Notice_Up);
	    popupParam.Text = "保存に失敗しました";
	    // This path only closes the popups; unlike the success path, it asks for no scene change.
	    popupParam.CallbackBtn = () => {
			PopupManager.Instance.HideAll();
			return;
	    };
	    PopupManager.Instance.Show<Common1ButtonPopup>( popupParam );
    }

    public void OnTouchLoadBtn()
	{
      	//プレイデータ読み込む
	    Common2ButtonPopupParam popupParam = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
	    popupParam.Title = "データの読み込み";
	    popupParam.Text = "データを読み込むと、" + System.Environment.NewLine + "現在のプレイデータが上書きされます。" + System.Environment.NewLine + "よろしいですか？";
	    popupParam.RightImg = Common2ButtonPopupParam.eButtonImg.Hai;
	    popupParam.LeftImg = Common2ButtonPopupParam.eButtonImg.Iie;
	    // The left button only hides the confirmation, and the right button hides it and starts
	    // the download.
	    popupParam.CallbackLeftBtn = () => {
			PopupManager.Instance.Hide();
			return;
	    };
	    popupParam.CallbackRightBtn = () => {
			PopupManager.Instance.Hide();
			
			// When LoadBackUp returns false, loadCallBack gets null for both arguments, and the
			// missing list shows the failure notice.
			if( !NCMBController.Instance.LoadBackUp( loadCallBack ) )
			{
				loadCallBack( null , null );
			}
			return;
	    };
	    PopupManager.Instance.Show<Common2ButtonPopup>( popupParam );
	    return;
    }
    
    public void loadCallBack( List<NCMB.NCMBObject> objectList , NCMB.NCMBException error )
	{
		if( error == null )
		{
			Debug.Log( "Error Null" );
		}
		if( error != null )
		{
			Debug.Log( "Error Message" + error.Message );
		}
    	// Success needs no error message and a non-null list; an empty list passes this test, but
    	// the inner check then does nothing, so neither data nor a notice appears.
    	if ( ( error == null || string.IsNullOrEmpty( error.Message ) ) && objectList != null )
		{
			//プレイデータを書き込む
			if( objectList != null && objectList.Count != 0 )
			{
				// Only the first returned object is used; its "json" field holds the serialized
				// user data that LoadUserData takes.
				NCMB.NCMBObject item = objectList[0];
        		string data = (string)item["json"];
        		Controller.getInstance().SaveDataManager.LoadUserData( data );
        		
        		//連携して、現在までのデータを回収
        		Controller.getInstance().SaveDataManager.SaveUserData();

				// After a successful load the scene change happens at once, with no confirmation
				// popup as in the save path.
				Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
			}
		}
		else
		{
		    //プレイデータ読み込み失敗表示
		    Common1ButtonPopupParam popupParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		    popupParam.Title = Data.MasterData.Instance.GetMessagText((int)Data.MessageType.Notice_Up);
		    popupParam.Text = "読み込みに失敗しました";
		    popupParam.CallbackBtn = () => {
				PopupManager.Instance.HideAll();
				return;
		    };
		    PopupManager.Instance.Show<Common1ButtonPopup>( popupParam );
		    return;
		}
    }

    public void OnTouchCloseBtn()
    {
        // This requires that Setup has already run with a BackUpPopupParam; the callback itself is
        // optional.
        if ( Param.CallbackCloseBtn != null )
        {
        	Param.CallbackCloseBtn();
        }
    }
}
