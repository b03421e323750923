/*
 * Mirrors a child toggle named enable onto the panel: OnEnableChange enables every child button
 * when it is on, and shows the optional mask child when it is off.
 */
using UnityEngine;

public class EquipPanelController : MonoBehaviour {
	private UIToggle enable;
	private UIButton[] childButtons;
	private Transform mask;

	// Use this for initialization
	void Awake(){
		enable = transform.FindChild("enable").GetComponent<UIToggle>();
		mask = transform.FindChild("mask");
		childButtons = transform.GetComponentsInChildren<UIButton>();
	}

	public void OnEnableChange(){
		foreach(UIButton button in childButtons){
			button.enabled = enable.value;
		}
		if(mask != null){
			mask.gameObject.SetActive(!enable.value);
		}
	}
}
