/*
 * Looks up a summons recipe's master record by RecipeID and exposes its name and owned count for
 * child parts. Start calls ApplyParts once, which refreshes the cached record before broadcasting
 * MSG_ChildApply; a later RecipeID change needs another ApplyParts.
 */
using UnityEngine;

public class PartsRootSummonRecipeIcon0 : MonoBehaviour
{
	//	パーツの種類
	public enum eMode
	{
		Normal = 0,
		IconOnly,
	}
	
	
	//	上位側からセットされてくるデータ
	public int RecipeID{ get; set; }

	public eMode Mode{ get; set; }
	
	
	private Data.SummonsRecipeData m_data;
	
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
			// Fetched from UserData on each read, not cached with m_data.
			return Data.UserData.Instance.SummonRecipe.GetNum( RecipeID );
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
		// An unknown RecipeID leaves m_data null, so Name returns an empty string.
		Data.MasterData.Instance.SummonsRecipeDatas.TryGetValue(RecipeID, out m_data);
	}
	
	// Use this for initialization
	void Start()
	{
		ApplyParts();
	}
}
