/*
 * A lighter detail popup. Setup copies only the character data into its own param, hands it to an
 * info parts component and spawns an icon under a node. The OK button closes the popup through the
 * popup manager.
 */
using UnityEngine;

using PopupRequestParams = System.Collections.Generic.Dictionary<string,string>;

/// <summary>
/// ToriShosaiSPopup
/// </summary>
public class ToriShosaiSPopupParam : PopupParamBase
{
	public Network.Api.DataModel.SupportCharacter ToriData {get;set;}

	override public void Clear()
	{
		base.Clear();
		ToriData = null;
	}
}

/// <summary>
/// ToriShosaiSPopup
/// </summary>
public class ToriShosaiSPopup : PopupBase
{
	#region UnityInspector x private
	[SerializeField]
	private PartsRootToriInfo0 objToriInfo;
	[SerializeField]
	private GameObject prefabToriIcon;
	[SerializeField]
	private GameObject objToriNode;
	#endregion

	#region public
	public ToriShosaiSPopupParam Param {get;set;}
	#endregion

	protected override void OnStart()
	{
		Initialize();
		Param = new ToriShosaiSPopupParam();
	}

	/// <summary>
	/// Setup.
	/// </summary>
	public override void Setup(PopupParamBase param)
	{

		ToriShosaiSPopupParam p = param as ToriShosaiSPopupParam;
		Param.ToriData = p.ToriData;

		// トリの情報を設定
		objToriInfo.ToriData = Param.ToriData;
		// ToriData is assigned before ApplyParts so that the parts render the new character.
		objToriInfo.ApplyParts();

		// トリ画像を設定
		if(objToriNode != null)
		{
			GameObject objToriIcon = GameObject.Instantiate(prefabToriIcon);
			objToriIcon.transform.parent = objToriNode.transform;
			objToriIcon.transform.localScale = new Vector3(1f,1f,1f);
			objToriIcon.transform.localPosition = new Vector3(0f,0f,0f);
			// The prefab must carry PartsRootToriIcon0, because its result is used without a
			// check.
			PartsRootToriIcon0 ptik = objToriIcon.GetComponent<PartsRootToriIcon0>();
			ptik.ToriData = Param.ToriData;
			ptik.Mode = PartsRootToriIcon0.eMode.IconOnly;
		}
	}

	public void OnTouchOk()
	{
		// Closes through the shared PopupManager instead of a caller callback.
		PopupManager.Instance.Hide();
	}
}
