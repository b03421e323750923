using System;

/// <summary>
/// ポップアップのパラメータです。
/// </summary>
public class SoubiShosaiPopupParam : PopupParamBase
{
    /// <summary>
    /// 装備データを取得または設定します。
    /// </summary>
    public Network.Api.DataModel.Equipment EquipmentData { get; set; }
    
    /// <summary>
    /// ウィンドウの種類を取得または設定します
    /// </summary>
    public int WindowType { get; set; }

    /// <summary>
    /// 閉じるボタンを押した時のコールバック
    /// </summary>
    public Action CallbackCloseBtn { get; set; }

    /// <summary>
    /// 強化ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackKyoukaBtn { get; set; }

    /// <summary>
    /// 売却ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackSellBtn { get; set; }

    /// <summary>
    /// 装備ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackSoubiBtn { get; set; }

    /// <summary>
    /// とじるボタンを押した時のコールバック
    /// </summary>
    public Action CallbackShutBtn { get; set; }

    /// <summary>
    /// 解除ボタンを押した時のコールバック
    /// </summary>
    public Action CallbackRemove { get; set; }


    /// <summary>
    /// 情報を初期化します。
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        // After Clear, there is no equipment and WindowType is 0.
        this.EquipmentData = null;
        this.WindowType = 0;
        this.CallbackCloseBtn = null;
        this.CallbackKyoukaBtn = null;
        this.CallbackSellBtn = null;
        this.CallbackSoubiBtn = null;
        this.CallbackShutBtn = null;
        this.CallbackRemove = null;
    }
}
