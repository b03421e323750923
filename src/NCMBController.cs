/*
 * Saves and loads a player's backup string as a "BackUp" record in the NCMB data store, matched by
 * its "uid" field. Being logged in means currentPlayerName is set, which happens only inside the
 * asynchronous login or sign-up callbacks. Until then, SaveBackUp and LoadBackUp start a login and
 * return false, so callers retry once IsReadyNifty is true. A failed login falls back to signing
 * up with the same id.
 */
using System;
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using Network.Api;


public class NCMBController : SingletonMonoBehaviour<NCMBController> {

	private const string password = "YOUR_BACKUP_PASSWORD";

	/// <summary>
	/// Stays empty until a login or sign-up callback succeeds.
	/// </summary>
	private string currentPlayerName = string.Empty;

	public bool SaveBackUp(string backupStr, NCMBCallback callback) {
		if(currentPlayerName == string.Empty) {
			//ログインしていなかったらログインする
			logIn(ApiRequestManager.Instance.UserID);
			return false;
		}
		NCMBObject backupData = null;
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("BackUp");
		query.WhereEqualTo("uid", currentPlayerName);
		query.Find((List<NCMBObject> objectList ,NCMBException e) =>{
			//クエリ発行後の処理
			if(e != null){
				if(callback != null) callback(e);
				return;
			}
			// Only the first matching record is updated; when none matches, a new record is
			// created carrying the uid.
			if(objectList.Count > 0){
				//セーブデータがあった場合
				backupData = objectList[0];
				backupData["json"] = backupStr;
				backupData.Save(callback);
				Debug.Log("セーブデータ更新 : " + backupData.ObjectId);
			}else{
				//セーブデータがなかった場合（あるとは思えないが）
				backupData = new NCMBObject("BackUp");
				backupData["uid"] = currentPlayerName;
				backupData["json"] = backupStr;
				backupData.Save(callback);
				Debug.Log("セーブデータ追加 : ");
			}
		});
		return true;
	}

	public bool LoadBackUp(NCMBQueryCallback<NCMBObject> callback){
		if(currentPlayerName == string.Empty) {
			//ログインしていなかったらログインする
			logIn(ApiRequestManager.Instance.UserID);
			return false;
		}
		//ログインしているのでロードする
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("BackUp");
		query.WhereEqualTo("uid", currentPlayerName);
		//データストアの検索を行う
		query.Find((callback));
		return true;
	}

	public void logIn(string id) {
		if(currentPlayerName != string.Empty ) {
			return;
		}
		NCMBUser.LogInAsync(id, password, (NCMBException e) => {
			if (e == null){
				//ログイン成功
				Debug.Log("Nifty mBaas Login Success");
				currentPlayerName = id;
			}else{
				//ログイン失敗
				Debug.Log("Nifty mBaas SingUp");
				// Any login error leads to a sign-up attempt with the same id.
				signUp(id);
			}
		});
	}

	public bool IsReadyNifty() {
		return !string.IsNullOrEmpty (currentPlayerName);
	}

	public void DeleteBackupData(NCMBObject backupData, NCMBCallback callback) {
		// Only the ObjectId is copied onto a fresh object, and the delete targets the stored
		// record by that id.
		NCMBObject deleteData = new NCMBObject("BackUp");
		deleteData.ObjectId = backupData.ObjectId;
		deleteData.DeleteAsync(callback);
	}

	private void signUp(string id) {
		NCMBUser user = new NCMBUser();
		user.UserName = id;
		user.Password = password;
		user.SignUpAsync((NCMBException e) => {
			if (e == null){
				//登録成功
				Debug.Log("Nifty mBaas SingUp Success");
				currentPlayerName = id;
			}else{
				//失敗時の処理
				Debug.Log("Nifty mBaas SingUp Exception : " + e.ToString());
			}
		});
	}
}
