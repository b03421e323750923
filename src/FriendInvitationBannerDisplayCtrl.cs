/*
 * Banner for a fixed place that loads its banner when awakened and does nothing on click.
 */
using UnityEngine;
using UI;

/// <summary>
/// フレンド招待バナー表示の表示制御
/// </summary>
public class FriendInvitationBannerDisplayCtrl : BannerDisplayCtrl
{
	public void Awake()
	{
		this.UpdateBannerData();
	}

	protected override void OnBannerClicked(string linkTo)
	{
	}
}
