/*
 * Shows a paged tutorial image popup. Setup builds a new param from the caller's page number, mask
 * flag and close callback, may create a mask under the Popup-layer camera, and shows the requested
 * page. The previous and next buttons wrap between 1 and the number of NKBDefine.TutorialPageNo
 * members. Each refresh sets the sprite name and the "page/total" label. Closing hides the popup,
 * destroys the mask if one was requested, and then calls the callback.
 */
using UnityEngine;
using System;
using Data;
using Network.Api.DataModel;


public class GameMainTutorialPopupParam : PopupParamBase
{
	//==============================================================
	// プロパティ
	//==============================================================
	public int pageNo = 1;
	/// <summary>
	/// pageNo is 1-based and starts at 1.
	/// </summary>
	public Boolean isPopupMask = false;
	//==============================================================
	/// <summary>
	/// 閉じたタイミングのコールバック
	/// </summary>
	public Action Callback;

	// クラス（メソッドインターフェース）
	//==============================================================

	/// <summary>
	/// リセット物リセット関数
	/// </summary>
	public override void Clear()
	{
		base.Clear();

		// Clear resets only Callback; pageNo and isPopupMask keep their values.
		Callback = null;
	}
}

public class GameMainTutorialPopup : PopupBase
{
    [SerializeField]
    private UISprite tutorialSprite;

    [SerializeField]
    private UILabel pageLabel;

    [SerializeField]
    private GameObject m_mask;

    private GameObject maskObj;

    //管理してるページ数（チュートリアルページNOのEnumと秒数）
    private int maxPage
    {
        get
        {
            // The page count is the number of enum members, so adding a page needs both a new
            // member and a matching sprite.
            return Enum.GetValues(typeof(NKBDefine.TutorialPageNo)).Length;
        }
    }

    //画像ファイル名（チュートリアルページNOのEnumと秒数合わせてね）
    private string tutorialSpriteName
    {
        get
        {
            // For page 3 this gives "ingame3_img".
            return "ingame" + Param.pageNo + "_img";
        }
    }

	/// <summary>
	/// ポップアップパラメーター
	/// </summary>
	public GameMainTutorialPopupParam Param { get; set; }

    /// <summary>
    /// ポップアップ表示時にポップアップシステムから呼ばれる
    /// </summary>
    /// <param name="param">パラメータ</param>
    public override void Setup(PopupParamBase param)
    {
		GameMainTutorialPopupParam _param = param as GameMainTutorialPopupParam;
		// Each Setup replaces Param with a fresh object, since this popup does not create one in
		// OnStart.
		Param = new GameMainTutorialPopupParam ();
		Param.pageNo = _param.pageNo;
		Param.isPopupMask = _param.isPopupMask;
		Param.Callback = _param.Callback;
		if (Param.isPopupMask)
        {
            // The mask is created at the origin and parented with worldPositionStays false, so it
            // takes its position in the camera's local space. maskObj keeps only the most recently
            // created mask.
            maskObj = Instantiate(m_mask, new Vector3( 0, 0, 0 ), Quaternion.identity) as GameObject;
            maskObj.transform.SetParent(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Popup")).transform, false);
        }

        this.Reflesh();
    }

    /// <summary>
    /// 現在のPageNoに応じて画像変更
    /// </summary>
    private void Reflesh()
    {
        // Without a sprite, the method returns before the page label is touched as well.
        if (tutorialSprite == null)
        {
            return;
        }

        tutorialSprite.spriteName = tutorialSpriteName;

        if (pageLabel == null)
        {
            return;
        }

        // With 4 enum members, page 2 shows "2/4".
        pageLabel.text = Param.pageNo + "/" + maxPage;
    }

	/// <summary>
	/// ポップアップの「前へ」ボタンをタッチした時に呼ばれる
	/// </summary>
    public void OnPrevTouch ()
    {
        // The pages wrap around: with 4 pages, Prev on page 1 goes to page 4.
        if (Param.pageNo <= 1)
        {
            Param.pageNo = maxPage;
        }
        else
        {
            --Param.pageNo;
        }

        Reflesh();
    }

	/// <summary>
	/// ポップアップの「次へ」ボタンをタッチした時に呼ばれる
	/// </summary>
	public void OnNextTouch ()
    {
        // Next on the last page wraps to page 1; with 4 pages, 4 goes to 1.
        if (Param.pageNo >= maxPage)
        {
            Param.pageNo = 1;
        }
        else
        {
            ++Param.pageNo;
        }

        Reflesh();
    }

	/// <summary>
	/// ポップアップの「閉じる」ボタンをタッチした時に呼ばれる
	/// </summary>
    public void OnCloseTouch()
    {
        PopupManager.Instance.Hide();
		// マスクを消す
		if (Param.isPopupMask) {
			// The mask is destroyed only when this popup asked for one.
			UnityEngine.Object.DestroyImmediate (maskObj);
		}
        if (Param.Callback != null)
        {
            Param.Callback();
        }
    }
}
