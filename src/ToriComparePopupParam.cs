using System;

/// <summary>
/// とり比較ポップアップ.
/// </summary>
public class ToriComparePopupParam : PopupParamBase
{

    /// <summary>
    /// 自分のID
    /// </summary>
    public int MyId {get;set;}
    /// <summary>
    /// 他人のID
    /// </summary>
    public int AnotherId {get;set;}
    
    /// <summary>
    /// 選択コールバック処理.
    /// </summary>
    public System.Action CallbackSelectButton {get;set;}

    /// <summary>
    /// 上昇ボタンコールバック処理.
    /// </summary>
    public System.Action CallbackJousyuButton {get;set;}
    /// <summary>
    /// 戻るボタンコールバック処理.
    /// </summary>
    public System.Action CallbackCloseButton {get;set;}

    /// <summary>
    /// 宿命ボーナスボタンコールバック処理.
    /// </summary>
    public System.Action CallbackShukumeiBonusButton {get;set;}
}
