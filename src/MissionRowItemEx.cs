/*
 * Fills a mission row as the base class does, then writes the mission's level, formatted by
 * Formatter.FormatMissionNo, into an extra label.
 */
using UnityEngine;
using Network.Api.DataModel;
using Belvonix;


/// <summary>
/// ミッションポップアップの行アイテム
/// </summary>
public class MissionRowItemEx : MissionRowItem
{
    [SerializeField] private UILabel m_MissionNo;

    private UILabel MissionNo { get { return m_MissionNo; } }

    public override void SetData(Mission data)
    {
        base.SetData(data);
        MissionNo.text = Formatter.FormatMissionNo(data.level);
    }
}
