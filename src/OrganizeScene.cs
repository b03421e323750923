/*
 * Sets up the organize scene. Start reads the request info the menu left to choose which of the
 * three panels (ネコ, トリ, 装備) is shown, then wires each panel's touch callbacks to popups or to API
 * calls pushed through ApiFlowManager. Each API's success callback refreshes its panel so the list
 * shows the server's reply. Both equipment APIs share OnSoubiChanged, and the back button returns
 * to the saved scene unless the controller is locked.
 */
using UnityEngine;
using Network;

/// <summary>
/// 編成シーン
/// </summary>
public class OrganizeScene : SceneBase
{
	[SerializeField]
	private OrganizeNyanko m_nyanko = null;
	[SerializeField]
	private OrganizeTori m_tori = null;
	[SerializeField]
	private OrganizeSoubi m_soubi = null;
	[SerializeField]
	private OrganizeNekoController m_nekoController = null;
	[SerializeField]
	private ToriOrganizeComponent m_toriOrganizeFlow = null;

	protected override void Start()
	{
		base.Start();

		controller.game_flg = Controller.GAME_FLG.ORGANIZE;

		// メニューから指定された編成画面を表示
		OrganizeSaveInfo info = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetRequestSceneInfo<OrganizeSaveInfo>();
		// With no request info the scene opens the Nyanko panel in Normal mode.
		OrganizeSaveInfo.eMode mode = (info != null) ? info.Mode : OrganizeSaveInfo.eMode.Nyanko;
		m_nyanko.gameObject.SetActive(mode == OrganizeSaveInfo.eMode.Nyanko);
		m_tori.gameObject.SetActive(mode == OrganizeSaveInfo.eMode.Tori);
		m_soubi.gameObject.SetActive(mode == OrganizeSaveInfo.eMode.Soubi);
		// The mode is set even when the Nyanko panel is hidden, so it is already right if that
		// panel is shown later.
		m_nyanko.ChangeMode((info != null && info.IsReinforge) ? OrganizeNyanko.eMode.Reinforge : OrganizeNyanko.eMode.Normal);

		m_nekoController.OnMenuTap = (flg) => {
			requestChangeScene(flg, SCENE_CHANGE_DEFAULT_TIME);
		};

		// ネコ
		m_nyanko.CallbackOnTouchDetail = (data) => {
			NekoShosaiSPopupParam param = PopupManager.Instance.GetParam<NekoShosaiSPopupParam>();
			param.NyankoData = data;
			PopupManager.Instance.Show<NekoShosaiSPopup>(param);
		};
		m_nyanko.CallbackOnTouchSetting = (data) => {
			ApiReqMainCharacterSetPosition api = ApiFlowManager.Instance.CreateApi<ApiReqMainCharacterSetPosition>();
			api.KickoffNyankoId = data.main_character_id;
			// The panel is refreshed only after the server accepts the new position.
			api.OnSuccessCallbak = (obj) => {
				m_nyanko.MSGCMD_RefreshAll();
				return 0;
			};
			ApiFlowManager.Instance.PushApi(api, true);
		};
		m_nyanko.CallbackOnTouchSkillReinforce = (data) => {
			NekoTokugiCPopupParam param = PopupManager.Instance.GetParam<NekoTokugiCPopupParam>();
			param.NekoID = data.main_character_id;
			param.PreLevel = data.skill_level;
			// The popup shows the step from the current level to the next, e.g. skill level 3
			// shows 3 -> 4.
			param.NextLevel = data.skill_level + 1;
			param.CallbackSkillKyoukaBtn = () => {
				ApiReqMainCharacterReinforceSkill api = ApiFlowManager.Instance.CreateApi<ApiReqMainCharacterReinforceSkill>();
				api.NyankoID = data.main_character_id;
				api.OnSuccessCallbak = (obj) => {
					// Every popup is closed first, including the confirm popup this button came
					// from, and then the list is refreshed.
					PopupManager.Instance.HideAll();
					m_nyanko.MSGCMD_RefreshAll();
					return 0;
				};
				ApiFlowManager.Instance.PushApi(api, true);
			};
			PopupManager.Instance.Show<NekoTokugiCPopup>(param);
		};

		// トリ
		m_toriOrganizeFlow.ToriData = m_tori.GetToriDataByID;
		m_toriOrganizeFlow.OnFinishedSetting = m_tori.MSGCMD_RefreshAll;
		m_tori.CallbackOnTouchDetail = (data) => {
			m_toriOrganizeFlow.StartToriDetailFlow(data.support_character_id);
		};
		m_tori.CallbackOnTouchSetting = (data) => {
			m_toriOrganizeFlow.StartToriSyutuzinFlow(data.support_character_id);
		};
		m_tori.CallbackOnTouchShukumei = (data) => {
			m_toriOrganizeFlow.StartToriShukumeiFlow(data.support_character_id);
		};

		// 装備（空の箱はnull）
		m_soubi.CallbackOnTouchDetail = (data, boxId) => {
			// An empty box has no detail to show, while the change callback below still runs for
			// it so the box can be filled.
			if (data == null)
			{
				return;
			}
			SoubiShosaiPopupParam param = PopupManager.Instance.GetParam<SoubiShosaiPopupParam>();
			param.EquipmentData = data;
			param.WindowType = (int)SoubiShosaiPopup.WindowType.Simple;
			PopupManager.Instance.Show<SoubiShosaiPopup>(param);
		};
		m_soubi.CallbackOnTouchChange = (data, boxId) => {
			SoubiChangePopupParam param = PopupManager.Instance.GetParam<SoubiChangePopupParam>();
			param.BoxID = boxId;
			param.CallbackEquip = (sequenceId) => {
				ApiReqEquipmentSetBox api = ApiFlowManager.Instance.CreateApi<ApiReqEquipmentSetBox>();
				api.BoxId = boxId;
				// The box comes from the touched slot and the sequence id from the item picked in
				// the popup.
				api.SequenceId = sequenceId;
				api.OnSuccessCallbak = OnSoubiChanged;
				ApiFlowManager.Instance.PushApi(api, true);
			};
			PopupManager.Instance.Show<SoubiChangePopup>(param);
		};
		m_soubi.CallbackOnTouchReinforce = (data, boxId) => {
			if (data == null)
			{
				return;
			}
			SoubiKyoukaCPopupParam param = PopupManager.Instance.GetParam<SoubiKyoukaCPopupParam>();
			param.SequenceID = data.sequence_id;
			param.PreLevel = data.level;
			param.NextLevel = data.level + 1;
			param.CallbackSureKyoukaBtn = () => {
				ApiReqEquipmentReinforceWithoutFail api = ApiFlowManager.Instance.CreateApi<ApiReqEquipmentReinforceWithoutFail>();
				api.SequenceId = data.sequence_id;
				api.OnSuccessCallbak = OnSoubiChanged;
				ApiFlowManager.Instance.PushApi(api, true);
			};
			PopupManager.Instance.Show<SoubiKyoukaCPopup>(param);
		};
	}

	/// <summary>
	/// Shared success handler for equip and reinforce: closes all popups, then updates the
	/// equipment list at once.
	/// </summary>
	private int OnSoubiChanged(ApiReqBase api)
	{
		PopupManager.Instance.HideAll();
		m_soubi.MSGCMD_ImmediateUpdate();
		return 0;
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
