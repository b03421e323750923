/*
 * Shows a status popup for one main character. Setup stores NyankoData in the Param made in
 * OnStart, pushes it into the assigned PartsRootNyankoInfo0 and applies it. It then builds an
 * icon-only character icon under objNyankoNode. The popup holds no callbacks, and closing only
 * hides it.
 */
using UnityEngine;

public class NekoShosaiSPopupParam : PopupParamBase
{
	public Network.Api.DataModel.MainCharacter NyankoData{ get; set; }

	public override void Clear()
	{
		base.Clear();
		NyankoData = null;
	}
}

// ねこ図鑑教授モード用ポップアップ
public class NekoShosaiSPopup : PopupBase
{
	[SerializeField] PartsRootNyankoInfo0 	objNyanoInfo;			// ステータス反映オブジェクト
	[SerializeField] GameObject 		prefabNyankoIcon;		// にゃんこのアイコン
	[SerializeField] GameObject 		objNyankoNode;			// にゃんこのアイコンノード
	
	// パラメータ参照
	public NekoShosaiSPopupParam Param{ get; private set; }

	protected override void OnStart()
	{
		Initialize();

		// パラメータ作成
		Param = new NekoShosaiSPopupParam();
	}

	// 初期値設定
	public override void Setup( PopupParamBase param )
	{
		// param must be a NekoShosaiSPopupParam; any other type makes popupParam null and the next
		// line throws.
		NekoShosaiSPopupParam popupParam = param as NekoShosaiSPopupParam;
		
		Param.NyankoData = popupParam.NyankoData;

		if(objNyanoInfo != null)
		{
			objNyanoInfo.NyankoData = Param.NyankoData;
			objNyanoInfo.ApplyParts();
		}
		
		// にゃんこアイコン生成
		if(objNyankoNode != null)
		{
			GameObject nyankoIconObj = GameObject.Instantiate(prefabNyankoIcon) as GameObject;
			PartsRootNyankoIcon0 nyankoIconISC = nyankoIconObj.GetComponent<PartsRootNyankoIcon0>();
			if(nyankoIconISC != null)
			{
				nyankoIconObj.transform.parent = objNyankoNode.transform;
				nyankoIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
				nyankoIconObj.transform.localPosition = new Vector3(0, 0, 0);
				nyankoIconISC.NyankoData = Param.NyankoData;
				nyankoIconISC.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
				UIUtil.SetLayer(gameObject.layer,nyankoIconObj.transform);
			}
			else 
			{
				// A prefab without PartsRootNyankoIcon0 is destroyed instead of being attached.
				Destroy (nyankoIconObj);
			}
		}
	}

	public void OnTouchClose()
	{
		// No callback runs on close.
		PopupManager.Instance.Hide();
	}
}
