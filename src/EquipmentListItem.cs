/*
 * A single equipment row that hides its icon and star list and disables its collider while it is
 * scrolled outside a horizontal window. While visible, it forwards redraws to its registered
 * follower components. Any visibility change clears isInit, so the next visible frame runs
 * MSGCMD_ImmediateUpdate once. Touches are forwarded to CallbackTouch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Network.Api.DataModel;

public class EquipmentListItem : UIParameterComponentBase
{
	private List<EquipmentListItemParameterComponent> m_followerList = new List<EquipmentListItemParameterComponent>();
	private float drawPrefabWidth = 110;//prefabの幅 
	[SerializeField]private float areaWidth = 480;
	private float areaLeft = 0;

	private Transform scrollView;

	private bool isInit = false;

	public int Index{ get; set; }

	public Equipment EquipmentData{ get; set; }

	public System.Action<EquipmentListItem> CallbackTouch{ get; set; }

	//使用しているオブジェクト
	protected List<GameObject> itemList = new List<GameObject>();

	private bool isActive = true;

	protected virtual void Start()
	{
		// Takes the grandparent as the transform whose localPosition gives the scroll offset.
		scrollView = transform.parent.parent;
		itemList.Add(transform.FindChild("EquipmentInfo/i_blue/Icon").gameObject);
		itemList.Add(transform.FindChild("EquipmentInfo/hosi_list").gameObject);
    }

	//あたり判定付きオブジェクトと重なってしまうのでなるべく使わない、
	void Update()
	{
		//画面内か判定
		Vector3 pos = scrollView.localPosition;
		float x = pos.x + this.transform.localPosition.x;

		// The row counts as visible when x lies strictly between areaLeft minus the row width and
		// areaWidth; with the defaults, x=-100 is visible and x=480 is not.
		bool check = areaLeft - drawPrefabWidth < x && x < areaWidth;

		if(isActive != check)
		{
            isActive = check;
			
            foreach(GameObject obj in itemList)
            {
                   obj.SetActive(isActive);
            }
           GetComponent<Collider>().enabled = isActive;

            isInit = false;
		}

        if(!isInit && isActive)
        {
            MSGCMD_ImmediateUpdate();
            isInit = true;
        }
	}

	public override void MSGCMD_ImmediateUpdate (){
		if(isActive)
		{
			foreach(EquipmentListItemParameterComponent component in m_followerList ){
				component.MSGCMD_ImmediateUpdate();
			}
		}
		else
		{
			// A redraw requested while hidden waits until Update sees the row visible again.
			isInit = false;
		}
	}	

	public void OnTouchMe(){
		if(CallbackTouch != null)
		{
			CallbackTouch(this);
		}
	}

	public void AddFollower(EquipmentListItemParameterComponent follower){
		// Duplicate registrations are ignored.
		if(! m_followerList.Contains(follower)){
			m_followerList.Add(follower);
		}
	}
}
