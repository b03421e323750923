/*
 * One row of the equipment box menu: it holds an equipment record and a box id, rebuilds its icon
 * from a prefab, and forwards four touch events to callbacks set by its owner. Child
 * SoubiMenuItemParameter parts register with the row in their Start. Each MSGCMD_ImmediateUpdate
 * on the row rebuilds the icon and then updates every registered part. A part either applies
 * equipment info or shows itself only for the equipped or the empty state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 装備ボックスメニューの各アイテム.
/// </summary>
public class SoubiMenuItem : UIParameterComponentBase
{
	[SerializeField]
	private GameObject prefabSoubiIcon;

	[SerializeField]
	private GameObject objSoubiNode;

	private GameObject	m_objIcon;

	private Action<SoubiMenuItem>	m_callbackShosai;
	private Action<SoubiMenuItem>	m_callbackChange;
	private Action<SoubiMenuItem>	m_callbackKyouka;
	private Action<SoubiMenuItem>	m_callbackUnlock;

	private List<SoubiMenuItemParameter>	m_followerList = new List<SoubiMenuItemParameter>();


	// PROPERTY	

	public Network.Api.DataModel.Equipment EquipmentData
	{
		get;
		set;
	}

	public int BoxID
	{
		get;
		set;
	}

	public Action<SoubiMenuItem> callbackShosai
	{
		set { m_callbackShosai = value; }
	}
	public Action<SoubiMenuItem> callbackChange
	{
		set { m_callbackChange = value; }
	}
	public Action<SoubiMenuItem> callbackKyouka
	{
		set { m_callbackKyouka = value; }
	}
	public Action<SoubiMenuItem> callbackUnlock
	{
		set { m_callbackUnlock = value; }
	}

	/// <summary>
	/// Duplicates are ignored. EquipmentInfo parts go to the end and all other parts to the front,
	/// so visibility toggles run before info parts apply their data.
	/// </summary>
	public void AddFollowerList( SoubiMenuItemParameter follower )
	{
		if ( m_followerList.Contains(follower) == false )
		{
			if ( follower.ParamID == SoubiMenuItemParameter.eParamId.EquipmentInfo ) {
				m_followerList.Add( follower );
			} else {
				m_followerList.Insert( 0, follower );
			}
		}
	}


	// PUBLIC

	public override void MSGCMD_ImmediateUpdate()
	{
		if ( objSoubiNode != null )
		{
			// The old icon is destroyed first, so repeated updates leave at most one icon under
			// the node.
			if ( m_objIcon != null )
			{
				Destroy ( m_objIcon );
				m_objIcon = null;
			}
		
			m_objIcon = Instantiate( prefabSoubiIcon ) as GameObject;

			PartsRootSoubiIcon0 soubiIcon = m_objIcon.GetComponent<PartsRootSoubiIcon0>();
			if ( soubiIcon != null ) {
				// Parenting comes first; then scale and position are reset, which puts the icon at
				// the node's origin at unit scale.
				m_objIcon.transform.parent = objSoubiNode.transform;
				m_objIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_objIcon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

				soubiIcon.EquipmentData = EquipmentData;
				soubiIcon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;

				UIUtil.SetLayer( gameObject.layer, m_objIcon.transform );
            }
            else
            {
				Destroy ( m_objIcon );
            }
		}
		
        foreach ( SoubiMenuItemParameter follower in m_followerList )
        {
			follower.MSGCMD_ImmediateUpdate();
		}
	}
	

	// UNITY EVENT
	
	void Start()
	{

	}


	// UI EVENT

	public void OnTouchShosai()
	{
		if ( m_callbackShosai != null )
		{
			m_callbackShosai( this );
		}
	}

	public void OnTouchChange()
	{
		if ( m_callbackChange != null )
		{
			m_callbackChange( this );
		}
	}

	public void OnTouchKyouka()
	{
		if ( m_callbackKyouka != null )
		{
			m_callbackKyouka( this );
		}
	}

	public void OnTouchUnlock()
	{
		if ( m_callbackUnlock != null )
		{
			m_callbackUnlock( this );
		}
	}

}

/// <summary>
/// SoubiMonuItemに所属するパーツ.
/// </summary>
public class SoubiMenuItemParameter : UIParameterComponentBase
{
	public enum	eParamId
	{
		None		= 0,
		EquipmentInfo	,
		EquipOn	,
		EquipOff	,
	}
	
	
	// PROPERTY
	
	[SerializeField]
	public SoubiMenuItem	objSoubiMenuItem;

	[SerializeField]
	private eParamId		paramId;

	public eParamId ParamID {
		get { return paramId; }
	}


	// PUBLIC METHOD
	
	public override void MSGCMD_ImmediateUpdate()
	{
		// A part with no owning row does nothing.
		if ( objSoubiMenuItem == null ) {
			return;
		}
		
		switch( paramId ) {
		case eParamId.EquipmentInfo :
			PartsRootSoubiInfo0 soubiInfo = GetComponent<PartsRootSoubiInfo0>();
			if ( soubiInfo != null ) {
				soubiInfo.EquipmentData = objSoubiMenuItem.EquipmentData;
				soubiInfo.ApplyParts();
			}
			break;

		case eParamId.EquipOn :
			// EquipOn parts are visible only when the row has equipment, and EquipOff parts only
			// when it is empty.
			gameObject.SetActive( objSoubiMenuItem.EquipmentData != null );
			break;
			
		case eParamId.EquipOff :
			gameObject.SetActive( objSoubiMenuItem.EquipmentData == null );
			break;
		}
	}
	

	// MONO_BEHAVIOUR METHOD
	
	public void Start()
	{
		// Registers with the owning row so that later row updates reach this part, then applies
		// its own state once.
		if ( objSoubiMenuItem != null ) {
			objSoubiMenuItem.AddFollowerList( this );
		}
			
		MSGCMD_ImmediateUpdate();
	}

}
