/*
 * One entry in a horizontally scrolling list of support characters. Each frame it works out its x
 * position relative to the scroll view. When it crosses the visible band, it turns a fixed set of
 * child objects and its collider on or off. The icon is applied the first time the entry becomes
 * visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// どうぶつ大辞典メニューの各パーツ.
/// </summary>
public class ToriListItem : UIParameterComponentBase 
{
	[SerializeField]
	private PartsRootToriIcon0 m_iconRoot;

	[SerializeField]
	private UISprite m_uiSelect;

	[SerializeField]
	private float areaWidth = 480f;

	private Action<ToriListItem> m_callback;
	private float drawPrefabWidth = 110f;
	private float areaLeft;
	private Transform scrollView;
	private bool isInit;
	
	private List<GameObject> itemList = new List<GameObject>();
	private bool isActive = true;



	// PROPERTY
	
	public Network.Api.DataModel.SupportCharacter ToriData
	{
		get;
		set;
	}


	// 何番目にいるか
	public int Index
	{
		get;
		set;
	}
	
	// 選択状態
	public bool IsSelect {
		get { return m_uiSelect.enabled; }
		set { m_uiSelect.enabled = value; }
	}
	
	// コールバック
	public Action<ToriListItem> callback {
		set { m_callback = value; }
	}

	// PUBLIC METHOD
	

	// UNITY_EVENT METHOD
	
	private void Start ()
	{

		// Assumes the entry sits two levels below the transform that scrolls.
		scrollView = transform.parent.parent;

		itemList.Add( transform.FindChild("tori_select").gameObject );
		itemList.Add( transform.FindChild("parameter/font_lv").gameObject );
		itemList.Add( transform.FindChild("parameter/text_level_u").gameObject );
		itemList.Add( transform.FindChild("parameter/text_level_l").gameObject );
		itemList.Add( transform.FindChild("parameter/hosi").gameObject );

	}

	private void Update()
	{
		var pos = scrollView.localPosition;
		var realPosX = pos.x + transform.localPosition.x;

		// With areaLeft at its default 0, the band is -110 < x < 480, so an entry at x = -50 is
		// shown and one at 500 is hidden.
		bool nextState = (areaLeft-drawPrefabWidth < realPosX && realPosX < areaWidth); 

		if( isActive != nextState ) 
		{
			isActive = nextState;

			foreach( var item in itemList ) 
			{
				item.SetActive( isActive );	
			}

			GetComponent<Collider>().enabled = isActive;
		}

		// 初期化
		if( !isInit && isActive ) 
		{
			MSGCMD_ImmediateUpdate();
			isInit = true;
		}
	}


	public override void MSGCMD_ImmediateUpdate()
	{
		// If this is called while hidden, it clears isInit so the icon is applied again on the
		// next frame the entry is visible.
		if( isActive ) {
			m_iconRoot.ToriData = ToriData;
			m_iconRoot.ApplyParts();
		}
		else {
			isInit = false;
		}
	}
	
	// UI CALLBACK METHOD

	public void OnTouchMe()
	{
		if ( m_callback != null )
		{
			m_callback( this );
		}
	}
}
