/*
 * Drives the summon screen body: it loads and attaches a banner on Start, tracks which of four
 * tabs is shown, and rebuilds the scrollable recipe list from user data. Tab taps only record the
 * state and report it through CallDisplayChange. The owner then refreshes by calling OnInitView or
 * OnSeupDisplayEvent, which broadcast MSG_SetupInfo to the SummonBodyViewParts children before
 * refilling the list. Summon requests are not carried out here; they are forwarded through the
 * Call... delegates, and each handler does nothing when its delegate is unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class SummonBodyView : MonoBehaviour {

	public enum eDisply {
		Nyanko,	// ねこ
		Tori,	// 狛神
		Soubi,	// 装備
		Makimono,	// 巻物
	}

	[SerializeField]
	private GameObject objListRoot = null;

	[SerializeField]
	private UIScrollView scrollView = null;

	[SerializeField]
	private GameObject prefabRecipeItem = null;

	private eDisply displayState = eDisply.Nyanko;

	public Action CallDisplayChange { get; set; }
	public Action<int, int> CallSummonStartCheck { get; set; }
	public Action<int, int> CallConfirmSummonStartCheck { get; set; }
	public Action<int> CallRecipeSummonStartCheck { get; set; }

	public eDisply DisplayState { get { return this.displayState; }}

	void Start() { StartCoroutine(BannerLoadCoroutine()); }

	/// <summary>
	/// Polls the bundle, then the asset, once per frame until each is ready. The bundle is unloaded
	/// once the asset is ready, and the asset handle is released only after Instantiate has used
	/// it.
	/// </summary>
	IEnumerator BannerLoadCoroutine() {
		string bannerDir = "UIs/Banners";
		bannerDir += "/";
		string assetName = "banner_Summon";
		ResourceHandle<AssetBundleResource> bundle = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetBundle( bannerDir );
		while( !bundle.IsReady ) {
			yield return null;
		}
		ResourceHandle<AssetResource> asset = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsset( bundle, assetName, typeof( GameObject ), ResourceLoadMode.Immediate, assetName );
		while( !asset.IsReady ) {
			yield return null;
		}
		SingletonMonoBehaviour<ResourceManager>.Instance.UnloadAssetBundle( bundle, false );
		GameObject obj = SingletonMonoBehaviour<ResourceManager>.Instance.Instantiate( asset ) as GameObject;
		obj.transform.SetParent(this.transform.FindChild("nomalGroup/banner_group"), false);
		SingletonMonoBehaviour<ResourceManager>.Instance.ReleaseAsset( asset );
		// The new banner is set up by the same MSG_SetupInfo broadcast the rest of the screen
		// uses.
		obj.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
	}

    public void OnInitView(eDisply display) {
		this.displayState = display;
        // The state is set before the broadcast so that every part reads the new tab.
        this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
        this.OnSetupListInfo();
    }

    public void OnSetupListInfo() {
		// The two loops below grow or shrink the children to exactly num clones, reusing those
		// already present.
		int num = SingletonBase<UserData>.Instance.SummonRecipe.GetRecipeNum();
		
		// クローンが足りなければ Instantiate.
		for( int i = this.objListRoot.transform.childCount ; i < num ; ++i ) {
			GameObject clone = (GameObject)GameObject.Instantiate(this.prefabRecipeItem);
			clone.transform.parent = this.objListRoot.transform;
			clone.transform.localScale = new Vector3(1,1,1);
			clone.transform.localPosition = new Vector3(0,0,0);
			// Names are zero-padded, so clone 3 becomes "list_03".
			clone.name = "list_" + i.ToString("D2");
		}
		// クローンが余っていたら Destroy.
		for( int i = this.objListRoot.transform.childCount - 1; i >= num ; --i ) {
			Transform obj = this.objListRoot.transform.GetChild(i);
			// Detaching first lowers childCount at once. Destroy only takes effect at the end of
			// the frame, so without it the foreach below would still see the old children.
			obj.parent = null;
			GameObject.Destroy(obj.gameObject);
		}

		// ソートする.
		List<Buff.SummonRecipeBuff.Recipe> sortedItemList = new List<Buff.SummonRecipeBuff.Recipe>();
		sortedItemList = SingletonBase<UserData>.Instance.SummonRecipe.List;

		// Orders by rarity descending, then by summons_id ascending, with recipes missing from
		// master data placed last. Rarities 5 and 3 put the 5 first; two rarity-5 recipes with ids
		// 20 and 8 come out as 8, then 20.
		sortedItemList.Sort(delegate(Buff.SummonRecipeBuff.Recipe a, Buff.SummonRecipeBuff.Recipe b) {	
			SummonsRecipeData ad = SingletonBase<MasterData>.Instance.GetSummonsRecipeData( a.ID );
			SummonsRecipeData bd = SingletonBase<MasterData>.Instance.GetSummonsRecipeData( b.ID );
			if( ad == null && bd == null ) return 0;
			if( ad == null ) return 1;
			if( bd == null ) return -1;
			if( ad.rarity != bd.rarity ) return bd.rarity - ad.rarity;
			return ad.summons_id - bd.summons_id;
		});

		int cnt = 0;
		foreach (Transform child in this.objListRoot.transform) {
			MakimonoListPartsRoot root = child.GetComponent<MakimonoListPartsRoot>();
			if( root != null ) {
				// Children and sorted entries are matched by index, which relies on GetRecipeNum
				// equaling the list's count.
				root.Setup( sortedItemList[cnt] );
				root.RecipeUserAction = OnSummonAction;
			}
			cnt++;
		}

		UIGrid grid = this.objListRoot.GetComponent<UIGrid>();
		if (grid != null){
			// The grid and scroll view are reset here and once more in SetupScrollBar, two frames
			// later.
			grid.Reposition();
			this.scrollView.ResetPosition();
		}

		StartCoroutine(this.SetupScrollBar());
    }

	IEnumerator SetupScrollBar() {
		yield return null;
		yield return null;

		UIGrid grid = this.objListRoot.GetComponent<UIGrid>();
		if (grid != null) {
			grid.Reposition();
			this.scrollView.ResetPosition();
		}
	}

    public void OnNyankoTabAction() {
		// Each tab handler only records the state and notifies the owner; redrawing waits for the
		// owner's call back.
		this.displayState = eDisply.Nyanko;
		if( this.CallDisplayChange != null ) this.CallDisplayChange();
    }

    public void OnToriTabAction() {
		this.displayState = eDisply.Tori;
		if( this.CallDisplayChange != null ) this.CallDisplayChange();
    }

    public void OnSoubiTabAction() {
		this.displayState = eDisply.Soubi;
		if( this.CallDisplayChange != null ) this.CallDisplayChange();
    }

    public void OnMakimonoAction() {
		this.displayState = eDisply.Makimono;
		if( this.CallDisplayChange != null ) this.CallDisplayChange();
    }

    public void OnMakimonoDescAction() {
		SummonRecipeDescPopupParam param = PopupManager.Instance.GetParam<SummonRecipeDescPopupParam>();
		PopupManager.Instance.Show<SummonRecipeDescPopup>(param, false);
	}
    
	/// <summary>
	/// Nothing opens unless a start handler is set. On the Makimono tab the title is left as
	/// GetParam provides it.
	/// </summary>
	public void OnNormaSummonTap() {
		if( this.CallSummonStartCheck == null ) return;
		SummonNormalSelectPopupParam param = PopupManager.Instance.GetParam<SummonNormalSelectPopupParam>();
		param.msgDescription = SingletonBase<MasterData>.Instance.GetMessagText(55);
		switch( this.displayState ) {
			case eDisply.Nyanko:
				param.msgTitle = SingletonBase<MasterData>.Instance.GetMessagText(46);
				break;
			case eDisply.Tori:
				param.msgTitle = SingletonBase<MasterData>.Instance.GetMessagText(47);
				break;
			case eDisply.Soubi:
				param.msgTitle = SingletonBase<MasterData>.Instance.GetMessagText(48);
				break;
		}
		param.callSummonStart += this.CallSummonStartCheck;
		PopupManager.Instance.Show<SummonNormalSelectPopup>(param, false);
	}

	public void OnHeighSummonOnceAction() {
		// Both heigh-summon buttons pass fixed argument pairs to the same delegate the normal
		// popup uses.
		if( this.CallSummonStartCheck != null ) this.CallSummonStartCheck(1, 1);
	}

	public void OnHeighSummonMultiAction() {
		if( this.CallSummonStartCheck != null ) this.CallSummonStartCheck(1, 11);
	}
	
	public void OnHeightSummonRareConfirmAction( int recipeId, int purchaseId ) {
		if( this.CallConfirmSummonStartCheck != null ) this.CallConfirmSummonStartCheck(recipeId, purchaseId);
	}
	
	public void OnSummonAction( int recipe_id ) {
		if( this.CallRecipeSummonStartCheck != null ) this.CallRecipeSummonStartCheck(recipe_id);
	}

	public void OnSeupDisplayEvent() {
		this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
		OnSetupListInfo();
	}

	public void SetActiveButton(bool is_enable) {
		// GetComponentsInChildren skips inactive objects by default, so buttons under hidden
		// groups are left unchanged.
		foreach(var data in this.transform.GetComponentsInChildren<UIButton>()) {
			data.enabled = is_enable;
		}
	}

	public int SummonRecipeNum { get { return SingletonBase<UserData>.Instance.SummonRecipe.GetAllRecipeNum(); } }
	/// <summary>
	/// Counts are read directly from user data on each call, with no caching.
	/// </summary>
	public int MaterialNum( int id ) { return SingletonBase<UserData>.Instance.SummonMaterial.GetNum( id ); }
}
