/*
 * Handles NGUI touch events on the menu character. A drag turns the model node by the horizontal
 * drag. A click locks input, plays the Summon motion and, one second later, opens the character
 * organize popup and unlocks input. The other event handlers are empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム起動演出シーンタッチにゃんこ処理
/// </summary>
public class TouchNyanko : MonoBehaviour {
	[SerializeField]
	private BodyGameMain bodyGameMain;

	// Use this for initialization
	void Start () {
	}
	
	private void OnPress(bool isDown){

	}

	private void OnClick(){
		// ロック中は操作不可
		if (Controller.getInstance().is_lock) return;

		// Null判定
		if (bodyGameMain == null || bodyGameMain.nekoModel == null)  return;

		//操作ロック
		Controller.getInstance().is_lock = true;

		//召喚アニメ開始
		bodyGameMain.nekoModel.SetMotion(MenuModelNyanko.MenuMotion.Summon);
		StartCoroutine(touchNyankoCoroutine());
	}

	private void OnDoubleClick(){
	}

	private void OnDragStart(){
	}
	
	private void OnDrag(Vector2 delta){
		// ロック中は操作不可
		if (Controller.getInstance().is_lock) return;

		// Null判定
		if (bodyGameMain == null || bodyGameMain.objModelNekoNode == null) return;

		// Rotate applies the vector relative to the current rotation. The y term subtracts
		// delta.x, so dragging right turns the node toward negative y.
		bodyGameMain.objModelNekoNode.transform.Rotate(new Vector3(bodyGameMain.objModelNekoNode.transform.localRotation.x, bodyGameMain.objModelNekoNode.transform.localRotation.y - delta.x, bodyGameMain.objModelNekoNode.transform.localRotation.z));
	}
	
	private void OnDragOver(GameObject draggedObject){
	}
	
	private void OnDragOut(GameObject draggedObject){
	}
	
	private void OnDragEnd(){
	}
	

	// ねこにアクションをしてにゃんこ整理した画面へ遷移します
	private IEnumerator touchNyankoCoroutine(){
			// 1秒待ってから
			yield return new WaitForSeconds(1.0f);

		// ポップアップのパラメータ作成
		var param = PopupManager.Instance.GetParam<NyankoOrganizePopupParam>();
		param.isOrganize = true;
		// The popup's selection starts at the character set for sortie, while CurrentNyankoId
		// holds the currently selected character.
		param.SelectNyankoId = SingletonBase<Data.UserData>.Instance.GetShutujinMainCharacter().main_character_id ;
		param.CurrentNyankoId = SingletonBase<Data.UserData>.Instance.SelectedNyankoData.main_character_id;
		
		// ボタンが押された時の処理
		param.CallbackSelectButton = () =>
		{
			// The select and close buttons both just hide the popup.
			PopupManager.Instance.Hide();
		};
		
		param.CallbackCloseButton = () =>
		{
			PopupManager.Instance.Hide();
		};
		PopupManager.Instance.ShowPut<NyankoOrganizePopup>(param); 
		// The lock is released as soon as the popup is shown, not when it closes.
		Controller.getInstance().is_lock = false;
	    yield return 1;
	}
}
