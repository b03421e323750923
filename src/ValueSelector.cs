/*
 * Selector over Length items that shows a 1-based value as value/length in a child label named
 * value. It re-wraps Index every frame in case Length has changed.
 */
using UnityEngine;

public class ValueSelector : SelectorBase {

	public int Value{
		get{ return Index + 1; }
	}
	public int Length{ get; set; }
	private UILabel valueView;

	// Use this for initialization
	void Start(){
		valueView = transform.FindChild("value").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update(){
		Index = clampIndex(Index);
		updateValueView();
	}

	protected override int GetLength(){
		return Length;
	}

	private void updateValueView(){
		valueView.text = string.Format("{0}/{1}", Value, GetLength());
	}
}
