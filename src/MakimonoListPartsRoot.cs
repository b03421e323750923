/*
 * Holds one recipe's data for a list item and exposes it as display-ready properties. The child
 * MakimonoListParts widgets read these properties when ApplyParts broadcasts MSG_ChildApply. Setup
 * takes a user recipe entry, looks up its master recipe and the condition entries for materials 12
 * to 17, then triggers that broadcast. ApplyParts also records the scroll view and the material
 * child objects, which Update shows or hides each frame depending on where the item sits in the
 * scrolled area. Taps are passed outward, as the recipe id, through RecipeUserAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class MakimonoListPartsRoot : MonoBehaviour {

	/// <summary>
	/// Scroll position used as the baseline in the visibility check; the two bounds below are
	/// compared with the item's offset from it.
	/// </summary>
	private const float scrollViewDefaltY = 166.5f;	// スクロール位置.
	private const float areaTop = -175f;			// 描画可能判定用エリア上.
	private const float areaBottom = 600.0f;		// 描画可能判定用エリア下.

	private int recipeId = 0;
	private int limitTime = 0;
	private int recipeNum = 0;
	private SummonsRecipeData recipeData = null;

	/// <summary>
	/// Keyed by material id 12 to 17. Setup always adds all six keys, but a value can be null when
	/// the recipe has no condition for that material.
	/// </summary>
	private Dictionary<int, SummonsConditionData> conditionlDataList = new Dictionary<int, SummonsConditionData>();

	private Transform scrollView;

	private List<GameObject> sozaiList = new List<GameObject>();

	public Action<int> RecipeUserAction { get; set; }

	public void Setup(Buff.SummonRecipeBuff.Recipe recipe) {
		if (recipe != null ) {
			recipeId = recipe.ID;
			limitTime = recipe.Date;
			recipeNum = recipe.Num;
		} else {
			recipeId = 0;
			limitTime = 0;
			recipeNum = 0;
		}

		recipeData = SingletonBase<MasterData>.Instance.GetSummonsRecipeData( recipeId );

		// Clearing first keeps Add from throwing on duplicate keys when the same item is set up
		// again.
		this.conditionlDataList.Clear();
		this.conditionlDataList.Add(12, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 12 ));
		this.conditionlDataList.Add(13, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 13 ));
		this.conditionlDataList.Add(14, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 14 ));
		this.conditionlDataList.Add(15, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 15 ));
		this.conditionlDataList.Add(16, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 16 ));
		this.conditionlDataList.Add(17, SingletonBase<MasterData>.Instance.GetSummonsConditionData( recipeId, 17 ));

		this.ApplyParts();
	}

	public void ApplyParts() {
		this.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
		// The item's grandparent is taken as the scroll view, so the item is expected to sit
		// exactly two levels below the scrolled object.
		scrollView = this.transform.parent.parent;
		sozaiList.Add( this.transform.FindChild("huda_h").gameObject );
		sozaiList.Add( this.transform.FindChild("huda_n").gameObject );
		sozaiList.Add( this.transform.FindChild("sozai14").gameObject );
		sozaiList.Add( this.transform.FindChild("sozai15").gameObject );
		sozaiList.Add( this.transform.FindChild("sozai16").gameObject );
		sozaiList.Add( this.transform.FindChild("sozai17").gameObject );
	}

	void Update () {
		Vector3 p = scrollView.localPosition;

		// For a scroll y of 166.5 and an item y of -200, top is -(166.5 + (-200 - 166.5)) = 200.
		// That lies inside (-175, 600), so the material objects stay active.
		float top = -( p.y + ( this.transform.localPosition.y - scrollViewDefaltY ) );

		bool isInView = areaTop < top && top < areaBottom;
		foreach (GameObject go in sozaiList) {
			go.SetActive(isInView);
		}
	}

	public void OnRecipeUserAction() {
		if( RecipeUserAction != null ) RecipeUserAction(this.recipeId);
	}

	public string MakimonoName {
		get { return (this.recipeData != null) ? this.recipeData.name : string.Empty; }
	}

	public int MakimonoType {
		get { return (this.recipeData != null) ? this.recipeData.summons_type : 0; }
	}

	public int Rarity {
		// Maps master rarity to four tiers: 1 and 2 give 1, 3 and 4 give 2, 5 and 6 give 3, and
		// anything higher gives 4. Missing data counts as tier 1.
		get { 
			if( this.recipeData == null ) {
				return 1;
			}
			if( this.recipeData.rarity <= 2 ) {
				return 1;
			} 
			if( this.recipeData.rarity <= 4 ) {
				return 2;
			} 
			if( this.recipeData.rarity <= 6 ) {
				return 3;
			} 
			return 4;
		}
	}

	public int RarityLv {
		get { return (this.recipeData != null) ? this.recipeData.rarity : 0; }
	}

	public int Material12or13Icon {
		get {
			// Returns 13 when a material 13 condition exists, and 12 otherwise, including when
			// neither exists.
			if( this.recipeData == null) return 12;
			
			SummonsConditionData data13 = this.conditionlDataList[13];
			SummonsConditionData data12 = this.conditionlDataList[12];

			if( data13 != null ) return 13;
			if( data12 != null ) return 12;
			return 12;
		}
	}
	
	public int Material12or13Num {
		get {
			// Uses the same 13-before-12 preference as Material12or13Icon, so the count comes from
			// the material whose icon is chosen.
			if( this.recipeData == null) return 0;
			
			SummonsConditionData data13 = this.conditionlDataList[13];
			SummonsConditionData data12 = this.conditionlDataList[12];

			if( data13 != null ) return data13.quantity;
			if( data12 != null ) return data12.quantity;
			return 0;
		}
	}

	public int GetMaterial( int id ) {
		SummonsConditionData data = null;
		// A present key can still hold a null value, which counts as no material.
		if( this.conditionlDataList.TryGetValue( id, out data ) && data != null ) {
			return data.quantity;
		}
		return 0;
	}

	public string LimitDate {
		get { 
			// A limitTime of zero means no limit and gives an empty string.
			if( this.limitTime != 0 ) {
				return DataUtil.getDiffTimeText(this.limitTime, true);
			}
			return string.Empty;
		}
	}

	public string Description {
		get { return (this.recipeData != null) ? this.recipeData.description : string.Empty; }
	}

	public string Num {
		get { return (this.recipeData != null) ? UIDef.GetNumCrossText() + recipeNum.ToString() : string.Empty; }
	}

	public Color32 NumColor  {
		get { 
			// Starts as black, which is also what is returned without recipe data; each rarity
			// tier then gets its own colour.
			Color32 col = Color.black;
			if (this.recipeData == null){
				return col;
			}
			
			switch (this.Rarity) {
			case 1:
				col = new Color32(164, 85, 35, 255);
				break;
			case 2:
				col = new Color32(119, 135, 165, 255);
				break;
			case 3:
				col = new Color32(255, 156, 0, 255);
				break;
			case 4:
				col = new Color32(186, 0, 85, 255);
				break;
			}
			return col;
		}
	}
}
