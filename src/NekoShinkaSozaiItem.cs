/*
 * Backs one evolution material row by looking up the owned record and the master record for
 * MaterialID. It exposes label texts that NekoShinkaSozaiItemParameter reads. MaterialID must be
 * set before Start or an immediate-update message, since both lookups use it.
 */
using UnityEngine;

public class NekoShinkaSozaiItem : UIParameterComponentBase 
{
	[SerializeField] GameObject m_iconNode;

	/// <summary>
	/// Owned record for MaterialID, null when the lookup finds none; ResultText is then empty.
	/// </summary>
	Network.Api.DataModel.EvolutionMaterial	m_onwEvolMtrl;
	Data.ItemDataBase 						m_baseEvolMtrl;

	public int MaterialID{ get; set; }
	public int NeedQuantity{ get; set; }

	/// <summary>
	/// Empty unless the master material was found, so a material the player has
	/// none of still shows its name.
	/// </summary>
	public string NameAndQuantity
	{ 
		get
		{
			if(m_baseEvolMtrl != null)
			{
				// For example, a material named A with NeedQuantity 3 gives A, then the separator
				// from UIDef.GetNumCrossText, then 3.
				return m_baseEvolMtrl.name + UIDef.GetNumCrossText() + NeedQuantity.ToString();
			}
			return string.Empty;
		}
	}

	public string ResultText
	{
		get
		{
			if(m_onwEvolMtrl != null)
			{
				return "所持数 : " + m_onwEvolMtrl.quantity.ToString();
			}
			return string.Empty;
		}
	}

	public void SetupIcon(GameObject iconObj)
	{
		if(iconObj != null && m_iconNode != null)
		{
			iconObj.transform.parent = m_iconNode.transform;
			// The icon is shown at half size in x and y, centred on the node.
			iconObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			iconObj.transform.localPosition = new Vector3(0f, 0f, 0f);

			// iconObj must carry PartsRootItemIcon0.
			PartsRootItemIcon0 itemISC = iconObj.GetComponent<PartsRootItemIcon0>();
			itemISC.Mode = PartsRootItemIcon0.eMode.IconOnly;

			UISprite uiSprite = m_iconNode.GetComponent<UISprite>();
			if(uiSprite != null )
			{
				// Hides the node's own sprite so only the icon shows there.
				uiSprite.enabled = false;
			}

			itemISC.ItemID = MaterialID;
		}
	}

	public override void MSGCMD_ImmediateUpdate()
	{
		SetupData();
	}
	
	// 使用データ準備
	void SetupData()
	{
		m_onwEvolMtrl = DataUtil.GetOwnEvolutionMaterialByID( MaterialID );
		m_baseEvolMtrl = DataUtil.GetEvolutionMaterialByID( MaterialID );
	}

	void Start()
	{
		MSGCMD_ImmediateUpdate();
	}

}
