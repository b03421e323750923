/*
 * A basic popup whose parameter carries a title and a message; Setup copies both into their labels
 * when those labels are assigned.
 */
using UnityEngine;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SortPopupParam : PopupParamBase
{
    /// <summary>
    /// タイトルを取得または設定します。
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// メッセージを取得または設定します。
    /// </summary>
    public string Message { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        // Both strings are reset to empty after the base clear.
        base.Clear();
        this.Title = string.Empty;
        this.Message = string.Empty;
    }
}


/// <summary>
/// ソートポップアップのクラスです。
/// </summary>
public class SortPopup : PopupBase
{
    /// <summary>
    /// タイトル
    /// </summary>
    [SerializeField]
    UILabel m_uiTitle = null;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    UILabel m_uiMessage = null;


    protected override void OnStart()
    {
        this.Initialize();
    }

    public override void Setup(PopupParamBase param)
    {
        // param must be a SortPopupParam. For any other type the as cast yields null, and reading
        // Title then throws.
        SortPopupParam popupParam = param as SortPopupParam;

        if (m_uiTitle != null)
        {
            m_uiTitle.text = popupParam.Title;
        }
        if (m_uiMessage != null)
        {
            m_uiMessage.text = popupParam.Message;
        }
    }
}
