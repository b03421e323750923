/*
 * Represents one character entry in a horizontally scrolling list and culls it when it is outside
 * a visible band. Each frame, Update measures the item's offset from the scroll view's starting
 * position and toggles the two child visuals and the collider together. MSGCMD_ImmediateUpdate
 * applies character data only while the collider is on; otherwise it defers the work until Update
 * next finds the item in view. Selection is reported through the callback setter.
 */
using UnityEngine;
using Network.Api.DataModel;

public class NyankoListItem : UIParameterComponentBase
{
	[SerializeField]private PartsRootNyankoIcon0 m_partsRoot = null;
	[SerializeField]private GameObject m_objNyanko = null;
	[SerializeField]private GameObject m_objkaijo = null;
	[SerializeField]private UISprite m_uiSelect = null;

	/// <summary>
	/// Never assigned here, so it stays 0.
	/// </summary>
	float areaLeft;
	[SerializeField]float areaWidth = 480;
	float drawPrefabWidth = 110;
	
	System.Action<NyankoListItem> m_callback = null;

	System.Collections.Generic.List<GameObject> itemList = new System.Collections.Generic.List<GameObject> ();
	float defaultX;
	Transform scrollView;

	//============================================================
	// プロパティ
	//============================================================
	public int Index { get; set; }
	public int NekoID { get; set; }
	
	public bool IsReleaseLord {
		get {
			return m_objkaijo.activeSelf;
		}
		set {
			m_objkaijo.SetActive (value);
			m_objNyanko.SetActive (!value);
		}
	}
	
	public bool IsSelect {
		get {
			return m_uiSelect.enabled;
		}
		set {
			m_uiSelect.enabled = value;
		}
	}

	public System.Action<NyankoListItem> callback {
		set {
			m_callback = value;
		}
	}

	//============================================================
	// Unityイベント
	//============================================================
	void Start ()
	{
		// The scroll view is taken to be this item's grandparent.
		scrollView = this.transform.parent.parent;

		var selectObj = transform.FindChild ("neko_select").gameObject;
		var normalObj = transform.FindChild ("normal").gameObject;
		itemList.Add (selectObj);
		itemList.Add (normalObj);
		selectObj.SetActive (false);
		normalObj.SetActive (false);

		defaultX = scrollView.localPosition.x;
	}

	void Update () 
	{
		var pos = scrollView.localPosition;
		float currentX = pos.x + transform.localPosition.x - defaultX;

		// With areaLeft 0 and the default 480 width, the item shows while -110 < currentX < 480,
		// so it stays drawn until it has scrolled a full prefab width past the left edge.
		bool active = (areaLeft - drawPrefabWidth < currentX && currentX < areaWidth);

		foreach (var obj in itemList)
		{
			obj.SetActive (active);
		}
		GetComponent<UnityEngine.Collider> ().enabled = active;

		// お引越し
		if (active && isUpdateWait) 
		{
			isUpdateWait = false;
			MSGCMD_ImmediateUpdate ();
		}
	}

	//============================================================
	// MonoBehaviourUI
	//============================================================
	bool isUpdateWait = false;
	public override void MSGCMD_ImmediateUpdate ()
	{
		var data = DataUtil.GetOwnMainCharaByID (NekoID);
		if (data != null) {
			// The collider's enabled state doubles as the on-screen flag set by Update.
			if (GetComponent<UnityEngine.Collider> ().enabled) {
				m_partsRoot.NyankoData = data;
				m_partsRoot.ApplyParts ();
			} else {
				isUpdateWait = true;
			}
		} else {
			Debug.LogError("not exist own main character.");
		}
	}

	//============================================================
	// イベントハンドラ
	//============================================================
	public void OnSelect_ ()
	{
		if (m_callback != null)
		{
			m_callback (this);
		}
	}
}
