/*
 * Looks up a summons material's master record by MaterialID and exposes its name and owned count
 * for child parts. ApplyParts refreshes the cached record and then broadcasts MSG_ChildApply.
 * Start runs it once, so if MaterialID changes later, ApplyParts must be called again.
 */
using UnityEngine;

public class PartsRootSummonMaterialIcon0 : MonoBehaviour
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


	private Data.SummonsMaterialData m_data;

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
			// Read from UserData on every get, so it reflects the current count even when m_data
			// is stale.
			return Data.UserData.Instance.SummonMaterial.GetNum( MaterialID );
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
		m_data = null;
		// An id with no master entry leaves m_data null, so Name returns an empty string while
		// Quantity is still queried.
		Data.MasterData.Instance.SummonsMaterialDatas.TryGetValue(MaterialID, out m_data);
	}

	// Use this for initialization
	void Start()
	{
		ApplyParts();
	}
}
