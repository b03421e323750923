/*
 * Runs the world map scene. Start sets the controller's game flag from the saved request info,
 * wires the view's castle touch and the HUD's buttons to this class, initialises both, and shows
 * the castle of the player's current stage. endScene destroys the view and the HUD after the base
 * has ended the scene.
 */
using UnityEngine;
using Data;
using Kayac.Lobi.SDK;

/// <summary>
/// 世界地図シーン
/// </summary>
public class WorldMapViewScene : SceneBase
{
	[SerializeField]
	private WorldMapView m_view = null;
	[SerializeField]
	private WorldMapViewHud m_hud = null;

	protected override void Start()
	{
		base.Start();

		// 通常表示か出撃先の選択か
		WorldMapSaveInfo info = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetRequestSceneInfo<WorldMapSaveInfo>();
		// Missing info counts as the plain map, not the choice of where to sortie.
		if (info != null && info.Mode == WorldMapSaveInfo.eMode.Prepare)
		{
			controller.game_flg = Controller.GAME_FLG.PREPARE_WORLDMAP;
		}
		else
		{
			controller.game_flg = Controller.GAME_FLG.WORLDMAP;
		}

		// The callbacks are set before Initialize, so they are in place when the view and HUD
		// start up.
		m_view.CallbackOnTouchCastle = OnTouchCastle;
		m_view.Initialize();

		m_hud.CallbackOnTouchRanking = OnTouchRanking;
		// Both ranking buttons open the same ranking.
		m_hud.CallbackOnTouchCastleRanking = OnTouchRanking;
		m_hud.CallbackOnTouchBack = OnTouchBack;
		m_hud.Initialize();
		m_hud.OnSetupmAllDominateCastle();

		// 今いる城の情報を表示しておく
		StageData stage = SingletonBase<MasterData>.Instance.GetStageData(SingletonBase<UserData>.Instance.CurrentStageId);
		// An unknown stage id leaves the HUD without a selected castle.
		if (stage != null)
		{
			OnTouchCastle(stage.start_territory_id);
		}
	}

	protected override void endScene()
	{
		base.endScene();

		m_view.Destroy();
		m_hud.Destroy();
	}

	/// <summary>
	/// 城タッチ時：その城の情報をHUDに表示
	/// </summary>
	private void OnTouchCastle(int castleId)
	{
		m_hud.CastleId = castleId;
		m_hud.OnSetupSelectTerritoryInfo();
	}

	/// <summary>
	/// ランキングボタンタッチ時
	/// </summary>
	private void OnTouchRanking()
	{
		if (controller.is_lock)
		{
			return;
		}
		// Nothing happens when the player is not signed in to Lobi.
		if (LobiCoreBridge.IsSignedIn())
		{
			LobiRankingBridge.PresentRanking();
		}
	}

	/// <summary>
	/// 戻るボタン：保存されているシーンへ戻る
	/// </summary>
	public void OnTouchBack()
	{
		if (controller.is_lock)
		{
			return;
		}
		requestSavedScene();
	}
}
