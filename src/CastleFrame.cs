/*
 * Shows the starting castle of the running stage. OnStart maps the stage id through master stage
 * data to a territory id, then sets and resizes the sprite; content display finishes on the first
 * call.
 */
using UnityEngine;
using Data;


/// <summary>
/// 城ノ進軍ページの城名表示フレーム
/// </summary>
public class CastleFrame : FrameBase
{
	UISprite CastleName { get; set; }

	protected override void OnAwake()
	{
		CastleName = transform.FindChild("CastleName").GetComponent<UISprite>();
	}

	protected override void OnStart()
	{
		int stageId = Controller.getInstance().GameData.RunGameLoad.StageId;
		int castleId = SingletonBase<MasterData>.Instance.StagesDatas[stageId].start_territory_id;
		CastleName.spriteName = UIUtil.GetCastleSpriteName(castleId, UIDef.CastleNameType.ForMapHud);
		CastleName.MakePixelPerfect();
	}

	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);
		isShowContentEnd = true;
	}
}
