/*
 * Shows the current area type and a block number on a label, counting map IDs from the last area
 * change and offsetting by the area's StartBlock.
 */
using UnityEngine;
using System;

public class PlayMap : MonoBehaviour {

	private RunGame rungame;
	private AreaManager areaManager;

	public UILabel label;

	private int baseCurrentMapId;

	// Use this for initialization
	void Start () {
		rungame = Controller.getInstance().rungame;
		areaManager = rungame.GetComponent<AreaManager>();
		areaManager.OnChangeArea += getCurrentMapId;

		baseCurrentMapId = 1;
	}
	
	// Update is called once per frame
	void Update () {

		// With base 5, CurrentMapID 7 and StartBlock 3, the label shows 5.
		label.text = "" + areaManager.Type + " " + (rungame.CurrentMapID - baseCurrentMapId + areaManager.StartBlock);

	}

	void getCurrentMapId()
	{
		baseCurrentMapId = rungame.CurrentMapID;
	}


}
