/*
 * Common base for the API requests: Request resets the per-call state and hands off to the
 * subclass's DoRequest, which passes BaseResultCall to ApiRequestManager so the reply is stored in
 * ResultData and the state set to End. Success and Failed run the subclass hook first and the
 * caller's callbacks after. Failed also consults per-result-code callbacks and uses the last value
 * returned to decide whether and how the common error popup is shown. The emulation pair builds a
 * fresh ApiRequestResult instead of a server reply before calling the matching hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.Response;
using Network.Api.DataModel;

namespace Network
{
	public class ApiReqBase
	{
		/// <summary>
		/// The getter returns false and the setter discards its value, so this stays false whatever
		/// is assigned.
		/// </summary>
		public bool IsEmulation{ get{ return false;} set {}}
		/// <summary>
		/// Always reads 0 for the same reason; FailedEmulation casts this into the emulated result
		/// code.
		/// </summary>
		public int EmulationApiResultCode{ get{ return 0;} set {}}

		public enum eState  {
			None = 0,	// 状態なし
			Wait,		// request呼び出し待ち
			Doing,		// request呼び出し後
			End,		// レスポンスコードを受け取った後
		}
		public enum eErrType
		{
			Normal=0,//普通にエラーダイアログを出すのみ
			ErrWindowOver,//エラーダイアログウィンドウのみ出して以降何もしない
			NotWindow	//エラーダイアログウィンドウ出さずにあとはエラーデフォルトに返す
		}
		/// <summary>
		/// Return values of the result callbacks, read by Failed: SUCCESS and FAIL leave the common
		/// error dialog to show, ERROR_DESCRIPTION_HIDE shows none (the caller shows its own).
		/// </summary>
		public static class OnResultCode
		{
			public const int SUCCESS = (int)eErrType.Normal;
			public const int FAIL = (int)eErrType.Normal;
			public const int ERROR_DESCRIPTION_HIDE = (int)eErrType.NotWindow;
		}
		/// <summary>
		/// Return values of result callbacks by who handles the reply: PRI_NORMAL leaves it to the
		/// common handling, PRI_EVENT means the callback handled it itself (no error dialog).
		/// </summary>
		public enum eParsePriority
		{
			PRI_NORMAL = eErrType.Normal,
			PRI_EVENT = eErrType.NotWindow,
		}

		/// <summary>
		/// Failed reads the returned int as an eErrType value: 0 or 1 shows the error popup, and
		/// any other value shows none.
		/// </summary>
		public delegate int OnResultCallback(ApiReqBase obj);

		/// <summary>
		/// Keyed by result code; Failed calls the entry matching ResultData.result_code after
		/// OnFailedCallbak. Request does not reset it, so entries stay across repeated calls.
		/// </summary>
		private Dictionary<int,OnResultCallback> failedCallbackList;
		public void SetFailedCallbak(int code,OnResultCallback callback)
		{
			// Dictionary.Add throws if the code is already registered, so a second callback for
			// one code needs ClearFailedCallbak first.
			failedCallbackList.Add(code,callback);
		}
		public void SetFailedCallbak(ApiResultCode code,OnResultCallback callback)
		{
			SetFailedCallbak((int)code,callback);
		}
		public void ClearFailedCallbak()
		{
			failedCallbackList.Clear();
		}

		public eState ApiState { get;set; }
		public bool IsSuccess { get;set; }
		public bool IsFailed { get;set; }
		public bool IsReLogin{ get;set;}//失敗したら再ログインする
		public OnResultCallback OnSuccessCallbak{ get; set; }
		public OnResultCallback OnFailedCallbak{ get; set; }

		private static System.Action pt = null;
		public ApiRequestResult ResultData{ get;set;}

		public ApiReqBase()
		{
			this.ApiState = eState.None;
			this.IsSuccess = false;
			this.IsFailed = false;
			this.IsReLogin = true;
			this.ResultData = null;
			this.failedCallbackList = new Dictionary<int, OnResultCallback>();
		}
		protected virtual void DoRequest(){}
		protected virtual void DoSuccess(){}
		protected virtual void DoFailed(){}
		protected virtual void DoSuccessEmulation(){}
		protected virtual void DoFailedEmulation(){}


		/// <summary>
		/// Leaves IsReLogin, the callbacks and the per-code table untouched, so they carry over to
		/// the next Request.
		/// </summary>
		private void Clear()
		{
			this.ApiState = eState.None;
			this.IsSuccess = false;
			this.IsFailed = false;
			this.ResultData = null;
		}

		public void Request()
		{
			this.Clear ();
			this.DoRequest ();
		}
		/// <summary>
		/// Subclasses pass this as the reply callback; it only records the reply and does not call
		/// Success or Failed.
		/// </summary>
		protected void BaseResultCall(ApiRequestResult ret)
		{
			ResultData = ret;
			ApiState = eState.End;
		}
		public void Success()
		{
			this.IsSuccess = true;
			this.DoSuccess ();
			if(this.OnSuccessCallbak != null){
				this.OnSuccessCallbak(this);
			}
		}
		public void Failed()
		{
			// Example: OnFailedCallbak returns 2 (ERROR_DESCRIPTION_HIDE) but a per-code callback
			// for this result code returns 0; the later value wins and the popup still opens.
			int nRet = 0;
			this.IsFailed = true;
			this.DoFailed();
			if (this.OnFailedCallbak != null) {
				nRet = this.OnFailedCallbak (this);
			}
			if(this.ResultData.result_code != ApiResultCode.Unknown)
			{
				foreach(int code in failedCallbackList.Keys)
				{
					if(code ==(int)this.ResultData.result_code)
					{
						nRet = failedCallbackList[code](this);
					}
				}
			}
			if(nRet == 0 || nRet == 1)
			{
				OpenErrorWindow(nRet);
			}
		}
		public void SuccessEmulation()
		{
			this.IsSuccess = true;
			// A fresh result is made so the subclass hook has a ResultData to attach its parsed
			// response to.
			this.ResultData = new ApiRequestResult ();
			this.DoSuccessEmulation ();
			if(this.OnSuccessCallbak != null){
				this.OnSuccessCallbak(this);
			}
		}
		public void FailedEmulation()
		{
			int nRet = 0;
			this.IsFailed = true;
			this.ResultData = new ApiRequestResult ();
			this.ResultData.result_code = (ApiResultCode)this.EmulationApiResultCode;
			
			this.DoFailedEmulation();
			if (this.OnFailedCallbak != null) {
				nRet = this.OnFailedCallbak (this);
			}
			if(this.ResultData.result_code != ApiResultCode.Unknown)
			{
				foreach(int code in failedCallbackList.Keys)
				{
					if(code ==(int)this.ResultData.result_code)
					{
						nRet = failedCallbackList[code](this);
					}
				}
			}
			if(nRet == 0 || nRet == 1)
			{
				OpenErrorWindow(nRet);
			}
		}
		protected void OpenErrorWindow(int err_type)
		{
			// With error dialogs turned off in ApiFlowManager nothing is shown, whatever err_type
			// is.
			if (!SingletonMonoBehaviour<ApiFlowManager>.Instance.IsEnabledErrorDialog)
				return;
			var one_button_popup_param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			one_button_popup_param.Title = Data.MasterData.Instance.GetMessagText(150);
			one_button_popup_param.Text = Data.MasterData.Instance.GetErrorMessage(this.ResultData);
			// Closing the popup sends the current scene back to its error default scene and hides
			// every popup.
			one_button_popup_param.CallbackBtn = () => 
			{
				Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
				PopupManager.Instance.HideAll();
			};
			// ErrWindowOver (1) uses ShowPut; Normal (0) uses Show with true.
			if (err_type == (int)eErrType.ErrWindowOver) {
				PopupManager.Instance.ShowPut<Common1ButtonPopup> (one_button_popup_param);
			} else {
				PopupManager.Instance.Show<Common1ButtonPopup> (one_button_popup_param, true);
			}
		}

		protected void SetupUserInfoObject( UserGetResponse obj )
		{
			SetupUserInfoObject(obj.user, obj.server_time);
		}

		protected void SetupUserInfoObject( User user, int server_time)
		{
			Data.UserData.Instance.UpdataUserData(user, server_time);
		}
	}
}
