/*
 * Popup shown when a castle is obtained. Setup builds a territory info panel from a prefab under
 * objTerriotryInfoNode and gives it a freshly instantiated nyanko icon. It then fills the panel in
 * Conquest mode from the param's Territory and stores the close and lord callbacks, which the two
 * button handlers run after hiding the popup.
 */
using UnityEngine;

/// <summary>
/// 城入手(ランク機能)ポップアップのクラス
/// </summary>
public class RankGetPopup : PopupBase 
{
	[SerializeField]
    private GameObject prefabTerriotryInfo;

    [SerializeField]
    private GameObject prefabNyankoIcon;

    [SerializeField]
    private GameObject objTerriotryInfoNode;

    private System.Action m_callbackCloseBtn;
    private System.Action m_callbackLordBtn;

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnStart()
	{
		Initialize();
	}

	/// <summary>
	/// パラメータをセットアップ.
	/// </summary>
	/// <param name="param">パラメータ.</param>
	public override void Setup(PopupParamBase param)
	{
        // param must be a RankGetPopupParam with a non-null territory; otherwise a null here makes
        // the following reads throw.
        RankGetPopupParam customParam = param as RankGetPopupParam;
        Network.Api.DataModel.Territory territory = customParam.territory;

        // 記録情報
        GameObject objTerriotryInfo = (GameObject)GameObject.Instantiate(this.prefabTerriotryInfo);
        // Setting transform.parent keeps the world transform, so local scale and position are
        // reset afterwards to place the panel at the node's origin at unit scale.
        objTerriotryInfo.transform.parent = objTerriotryInfoNode.transform;
        objTerriotryInfo.transform.localScale = new Vector3(1f, 1f, 1f);
        objTerriotryInfo.transform.localPosition = new Vector3(0f, 0f, 0f);
        
        PartsRootTerritoryInfoList partsRootTerritoryInfoList = objTerriotryInfo.GetComponent<PartsRootTerritoryInfoList>();
        GameObject nyankoIconObject = (GameObject)GameObject.Instantiate(this.prefabNyankoIcon);

        if(partsRootTerritoryInfoList != null)
        {
            partsRootTerritoryInfoList.SetNyankoIconObject(nyankoIconObject);
            partsRootTerritoryInfoList.Setup(PartsRootTerritoryInfoList.eMode.Conquest, territory.territory_id, territory);
        }

		m_callbackCloseBtn = customParam.CallbackCloseBtn;
		m_callbackLordBtn  = customParam.CallbackLordBtn;
	}

	/// <summary>
	/// パーツ適用
	/// </summary>
	public void ApplyParts()
	{
		// Sends MSG_ChildApply to every component in this hierarchy that defines it, such as
		// RankingRewardListItemParts; DontRequireReceiver avoids an error when none does.
		transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 表示時コール(初回は呼ばれない)
	/// </summary>
	public void OnEnable()
	{
		ApplyParts();
	}

	/// <summary>
	/// 閉じるボタン押下時
	/// </summary>
	public void OnTouchClose()
	{
		PopupManager.Instance.Hide();
		
		if (this.m_callbackCloseBtn !=  null)
		{
			this.m_callbackCloseBtn();
		}
	}
	
	/// <summary>
	/// 城主になるボタン押下時
	/// </summary>
    public void OnTouchLord()
    {
		PopupManager.Instance.Hide();

        if (this.m_callbackLordBtn != null)
        {
            this.m_callbackLordBtn();
        }
    }
}
