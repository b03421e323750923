/*
 * Tracks which child page a centering scroll view shows and lets callers step or jump between
 * pages with wrap-around. Awake collects page transforms from the children that carry a
 * drag-scroll component and hooks the centering component's finish callback. That callback sets
 * the current index from the centered object and raises OnCenterChange with the page's PageTitle
 * text, or with the object name if it has none.
 */
using UnityEngine;
using System;

public class DebugEditScrollController : MonoBehaviour {
	private UICenterOnChild center;
	private Transform[] pages;
	private int currentPage;

	private static Action<string> sw;
	/// <summary>
	/// Starts with an empty handler so sv can be invoked without a null check.
	/// </summary>
	private Action<string> sv = (a) => { };
	public event Action<string> OnCenterChange{
		add{ sv += value; }
		remove{ sv -= value; }
	}

	public int CurrentPage{
		get{ return currentPage; }
	}

	void Awake(){
		center = GetComponent<UICenterOnChild>();
		UIDragScrollView[] scrolls = transform.GetComponentsInChildren<UIDragScrollView>();
		pages = new Transform[scrolls.Length];
		for(int i = 0; i < scrolls.Length; i++){
			pages[i] = scrolls[i].transform;
		}
		center.onFinished = onFinishCenterChange;
	}

	void Update(){

	}
	
	public void OnClickPrev(){
		SetPage(currentPage - 1);
	}

	public void OnClickNext(){
		SetPage(currentPage + 1);
	}

	public void onFinishCenterChange(){
		for(int i = 0; i < pages.Length; i++){
			if(pages[i].gameObject.Equals(center.centeredObject)){
				currentPage = i;
				break;
			}
		}

		string name = center.centeredObject.name;
		PageTitle title = center.centeredObject.GetComponent<PageTitle>();
		if(title != null){
			name = title.Title;
		}
		sv(name);
	}

	public GameObject GetCenter(){
		return center.centeredObject;
	}

	/// <summary>
	/// Wraps out-of-range indexes: with 5 pages, -1 becomes 4 and 5 becomes 0. currentPage is set
	/// at once, and onFinishCenterChange sets it again from whatever actually ends up centered.
	/// </summary>
	public void SetPage(int index){
		while(index < 0){
			index += pages.Length;
		}
		while(index >= pages.Length){
			index -= pages.Length;
		}
		currentPage = index;
		center.CenterOn( pages[currentPage] );
	}
}
