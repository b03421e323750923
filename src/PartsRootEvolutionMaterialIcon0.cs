using UnityEngine;

/// <summary>
/// Evolution material icon root, the same shape as PartsRootSummonMaterialIcon0: Name comes from
/// the item master data (evolution material category) cached by SetupData, while Quantity comes
/// from user data.
/// </summary>
public class PartsRootEvolutionMaterialIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum eMode
	{
		Normal = 0,
		IconOnly,
	}


	//	上位側からセットされてくるデータ
	public int MaterialID{ get; set; }

	public eMode Mode{ get; set; }


	private Data.ItemDataBase m_data;

	public string Name
	{
		get
		{
			if( null != m_data )
			{
				return m_data.name;
			}
			
			return string.Empty;
		}
	}

	public int Quantity
	{
		get
		{
			// Read live on every access, like the summon material icon.
			return Data.UserData.Instance.EvolutionMaterial.GetNum( MaterialID );
		}
	}

	//	自分の子供に向かって呼び出しを行う
	public void ApplyParts()
	{
		SetupData();
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
	
	//	計算済みのデータ抽出する
	private void SetupData()
	{
		// An unknown MaterialID leaves Name empty.
		m_data = Data.MasterData.Instance.GetItemData( MaterialID, ItemCategoriesID.ID_EVOLUTION_MATERIAL );
	}

	// Use this for initialization
	void Start()
	{
		ApplyParts();
	}
}
