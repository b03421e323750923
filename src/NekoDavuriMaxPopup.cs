/*
 * Shows a result popup for one character and a reward. Setup copies the character, soul value and
 * close callback from the passed param into the popup's own param object. It then instantiates the
 * character icon and one reward icon, chosen by reward_type, under their nodes, and adds an
 * inactive copy of the success direct prefab. OnStart must run first, because it creates the param
 * object that Setup fills and that NyankoData reads. OnTouchOk asks PopupManager to hide the popup
 * and then runs the stored close callback.
 */
using UnityEngine;

/// <summary>
/// ネコ最大到達画面
/// </summary>
public class NekoDavuriMaxPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiTitle;

	[SerializeField]
	private GameObject prefabNyankoIcon;
	[SerializeField]
	private GameObject objNyankoNode;

	[SerializeField]
	private GameObject prefabItemIcon;
	[SerializeField]
	private GameObject prefabSoubiIcon;
	[SerializeField]
	private GameObject prefabRewardNekoIcon;
	[SerializeField]
	private GameObject prefabRewardToriIcon;
	[SerializeField]
	private GameObject objItemNode;

	[SerializeField]
	private GameObject m_prefSuccessDirect;

	/// <summary>
	/// Display name of the reward, set by the reward branch in Setup. It stays empty for
	/// reward_type -1, or when the icon prefab lacks the component that branch expects.
	/// </summary>
	private string m_name;
	private GameObject m_objDirect;

	private NekoDavuriMaxPopupParam Param { get; set; }

	/// <summary>
	/// Returns null until OnStart has created Param. Other components, such as
	/// NekoDavuriMaxPopupParameter, read the character through this property.
	/// </summary>
	public Network.Api.DataModel.MainCharacter NyankoData
	{
		get
		{
			if (Param != null)
			{
				return Param.NyankoData;
			}
			return null;
		}
	}

	protected override void OnStart()
	{
		Initialize();
		Param = new NekoDavuriMaxPopupParam();
	}

	protected override void OnFinishedTranslateAppear()
	{
	}

	public override void Setup(PopupParamBase param)
	{
		// Only NyankoData, Soul and CallbackClose are copied into Param; RewardData is read
		// directly from wk further down.
		NekoDavuriMaxPopupParam wk = ((param as NekoDavuriMaxPopupParam));
		Param.NyankoData     = wk.NyankoData;
		Param.Soul           = wk.Soul;
		Param.CallbackClose  = wk.CallbackClose;

		if (m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(25);
		}

		//ネコアイコン
		if (objNyankoNode != null)
		{
			// The instance is kept only if the prefab carries PartsRootNyankoIcon0. It is then
			// parented under the node, reset to unit scale at the node's origin, and moved to the
			// popup's layer; otherwise it is destroyed. Every reward branch below follows the same
			// pattern.
			GameObject obj = MonoBehaviour.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 icon = obj.GetComponent<PartsRootNyankoIcon0>();
			if (icon != null)
			{
				obj.transform.parent = objNyankoNode.transform;
				obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				icon.NyankoData = NyankoData;
				icon.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
				UIUtil.SetLayer(gameObject.layer, obj.transform);
			}
			else
			{
				Destroy(obj);
			}
		}

		//報酬アイコン
		m_name = string.Empty;
		if (objItemNode != null)
		{
			// Type 2 gives a character with reward_value_1 as its id and 3 gives a support
			// character. Type 4 gives an equipment that also uses reward_value_2. -1 shows no
			// icon, and any other value is treated as an item id in reward_value_1.
			switch (wk.RewardData.reward_type)
			{
			case 2:
				{
					GameObject obj = MonoBehaviour.Instantiate(prefabRewardNekoIcon) as GameObject;
					PartsRootNyankoIcon0 icon = obj.GetComponent<PartsRootNyankoIcon0>();
					if (icon != null)
					{
						obj.transform.parent = objItemNode.transform;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						// A fresh MainCharacter with only its id set is enough for the icon. The
						// name is read from its BaseData after the id has been assigned.
						icon.NyankoData = new Network.Api.DataModel.MainCharacter();
						icon.NyankoData.main_character_id = wk.RewardData.reward_value_1;
						m_name = icon.NyankoData.BaseData.name;
						icon.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
						UIUtil.SetLayer(gameObject.layer, obj.transform);
					}
					else
					{
						Destroy(obj);
					}
				}
				break;
			case 3:
				{
					GameObject obj = MonoBehaviour.Instantiate(prefabRewardToriIcon) as GameObject;
					PartsRootToriIcon0 icon = obj.GetComponent<PartsRootToriIcon0>();
					if (icon != null)
					{
						obj.transform.parent = objItemNode.transform;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						icon.ToriData = new Network.Api.DataModel.SupportCharacter();
						icon.ToriData.support_character_id = wk.RewardData.reward_value_1;
						m_name = icon.ToriData.BaseData.name;
						icon.Mode = PartsRootToriIcon0.eMode.IconOnly;
						UIUtil.SetLayer(gameObject.layer, obj.transform);
					}
					else
					{
						Destroy(obj);
					}
				}
				break;
			case 4:
				{
					GameObject obj = MonoBehaviour.Instantiate(prefabSoubiIcon) as GameObject;
					PartsRootSoubiIcon0 icon = obj.GetComponent<PartsRootSoubiIcon0>();
					if (icon != null)
					{
						obj.transform.parent = objItemNode.transform;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						icon.EquipmentData = new Network.Api.DataModel.Equipment();
						// Equipment is the only reward that needs both values: reward_value_2
						// becomes sequence_id and reward_value_1 becomes equipment_id.
						icon.EquipmentData.sequence_id = wk.RewardData.reward_value_2;
						icon.EquipmentData.equipment_id = wk.RewardData.reward_value_1;
						m_name = icon.EquipmentData.BaseData.name;
						icon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
						UIUtil.SetLayer(gameObject.layer, obj.transform);
					}
					else
					{
						Destroy(obj);
					}
				}
				break;
			case -1:
				break;
			default:
				{
					GameObject obj = MonoBehaviour.Instantiate(prefabItemIcon) as GameObject;
					PartsRootItemIcon0 icon = obj.GetComponent<PartsRootItemIcon0>();
					if (icon != null)
					{
						obj.transform.parent = objItemNode.transform;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						icon.ItemID = wk.RewardData.reward_value_1;
						// Items get no data object here, so the display name is fetched from
						// DataUtil by the same id.
						m_name = DataUtil.GetItemNameByID(wk.RewardData.reward_value_1);
						icon.Mode = PartsRootItemIcon0.eMode.IconOnly;
						UIUtil.SetLayer(gameObject.layer, obj.transform);
					}
					else
					{
						Destroy(obj);
					}
				}
				break;
			}
		}

		if (m_prefSuccessDirect != null)
		{
			// The direct is created as a child of the popup, put on the popup's layer and left
			// inactive.
			m_objDirect = NGUITools.AddChild(gameObject, m_prefSuccessDirect);
			UIUtil.SetLayer(gameObject.layer, m_objDirect.transform);
			m_objDirect.SetActive(false);
		}
	}

	public void OnTouchOk()
	{
		// Hide is requested before the close callback runs, and the callback is optional.
		PopupManager.Instance.Hide();

		if (Param.CallbackClose != null)
		{
			Param.CallbackClose();
		}
	}
}
