/*
 * Holds the arguments for the enhancement popup: tori ID (default int.MinValue), levels before and
 * after (default 1), the reward and the OK callback.
 */
using System;

/// <summary>
/// とり強化演出ポップアップの引数.
/// </summary>
public class ToriKyoukaPopupParam : PopupParamBase
{
    public System.Action CallbackOK;
    public int ToriID = int.MinValue;
    public int PreLevel = 1;
    public int NextLevel = 1;

    /// <summary>
    /// 報酬データ.
    /// </summary>
    public Network.Api.DataModel.Reward RewardData { get; set; }

    public override void Clear()
    {
        base.Clear();
    }
}
