/*
 * Configures one element of the summon screen from the SummonBodyView on the object named "Body",
 * with the serialized paramId choosing what to update. The choices are backgrounds, counters,
 * material labels, the frame sprite, the slide of the Makimono group and the no-recipe
 * placeholders. It acts only when MSG_SetupInfo reaches it, so each element reflects the tab state
 * at that moment. The background and free-count cases return early on the Makimono tab, leaving
 * what they last showed.
 */
using UnityEngine;
using Data;

public class SummonBodyViewParts : MonoBehaviour {

	enum ePatsId {
		None,
		TabGroup,		// タブグループ.
		BGGroup,		// 背景グループ.
		Banner,			// バナー全体.
		BannerLimit,	// バナー期限.
		SummonBtnGroupNode,	// サモンボタングループ.
		SummonRecipeNum,	// クラフト枠残数.
		Material12,		// 素材12個数.
		Material13,		// 素材13個数.
		Material14,		// 素材14個数.
		Material15,		// 素材15個数.
		Material16,		// 素材16個数.
		Material17,		// 素材17個数.
		MaterialFrame,	// 素材枠フレーム.
		MaterialTitle,	// 素材枠タイトル.
		Group,			// 表示グループ.
		SummonSPNum,	// レアサモン無料回数.
		SummonRecipeNoneText,		// レシピ無しテキスト表示.
		SummonRecipeNoneImgObj,		// レシピ無し画像オブジェ.
	}

	enum eViewType {
		None,
		Nyanko,
		Tori,
		Soubi,
		Makimono,
	}

	/// <summary>
	/// Looked up again on every MSG_SetupInfo rather than cached once.
	/// </summary>
	private SummonBodyView objSummonView = null;

	[SerializeField]
	private ePatsId paramId = ePatsId.None;

	[SerializeField]
	private eViewType viewType = eViewType.None;
	
	/// <summary>
	/// Records whether the Makimono group is currently slid in, so a tween starts only when the tab
	/// actually changes to or from Makimono.
	/// </summary>
	private bool toggleMakimono = false;

	public void MSG_SetupInfo() {
		objSummonView = GameObject.Find("Body").GetComponent<SummonBodyView>();
		switch( paramId ) {
			case ePatsId.TabGroup:			// タブグループ.
				break;
			case ePatsId.BGGroup:			// 背景グループ.
				{
					// Child names are indexed in tab order, and only the child for the current tab
					// stays active.
					string[] objBgNameList = new string[]{ "nyanko", "tori", "soubi" };
					int activeIdx = 0;
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Nyanko) {
						activeIdx = 0;
					} else if (objSummonView.DisplayState == SummonBodyView.eDisply.Tori) {
						activeIdx = 1;
					} else if (objSummonView.DisplayState == SummonBodyView.eDisply.Soubi) {
						activeIdx = 2;
					} else {
						return;
					}

					for( int i = 0; i < objBgNameList.Length; ++i ) {
						this.transform.FindChild(objBgNameList[i]).gameObject.SetActive((i == activeIdx) ? true : false);
					}
				}
				break;
			case ePatsId.Banner:			// バナー全体.
				break;
			case ePatsId.BannerLimit:		// バナー期限.
			case ePatsId.SummonBtnGroupNode:		// サモンボタングループ.
				break;
			case ePatsId.SummonRecipeNum:	// クラフト枠残数.
				{	
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	int num = this.objSummonView.SummonRecipeNum;
			        	// Capped at two digits, so 120 recipes display as 99.
			        	if( num > 99 ) num = 99;
			        	label.text = num.ToString();
					}
				}
				break;
			case ePatsId.SummonSPNum:	// レアサモン無料回数.
				{	
					// Each tab maps to its own index for DataUtil.getSummonPlayNum. The parent's
					// sprite works as a badge shown only while the count is above zero.
					int idx = 0;
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Nyanko) {
						idx = 2;
					} else if (objSummonView.DisplayState == SummonBodyView.eDisply.Tori) {
						idx = 4;
					} else if (objSummonView.DisplayState == SummonBodyView.eDisply.Soubi) {
						idx = 6;
					} else {
						return;
					}

					int num = DataUtil.getSummonPlayNum(idx);
					this.transform.parent.GetComponent<UISprite>().enabled = (num > 0);

					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
						if( num > 0 ) {
				        	if( num > 99 ) num = 99;
				        	label.text = num.ToString();
						} else {
				        	label.text = string.Empty;
						}
					}
				}
				break;
			// Each material label is the cross prefix followed by the user's current count of that
			// material.
			case ePatsId.Material12:		// 素材12個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(12).ToString();
					}
				}
				break;
			case ePatsId.Material13:		// 素材13個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(13).ToString();
					}
				}
				break;
			case ePatsId.Material14:		// 素材14個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(14).ToString();
					}
				}
				break;
			case ePatsId.Material15:		// 素材15個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(15).ToString();
					}
				}
				break;
			case ePatsId.Material16:		// 素材16個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(16).ToString();
					}
				}
				break;
			case ePatsId.Material17:		// 素材17個数.
				{
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
			        	label.text = UIDef.GetNumCrossText() + objSummonView.MaterialNum(17).ToString();
					}
				}
				break;
			case ePatsId.MaterialFrame:		// 素材枠フレーム.
				{
					// Stays empty if the state matches none of the four tabs.
					string sprName = string.Empty;
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Nyanko) {
						sprName = "waku2_neko";
					}
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Tori) {
						sprName = "waku2_tori";
					}
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Soubi) {
						sprName = "waku2_soubi";
					}
					if (objSummonView.DisplayState == SummonBodyView.eDisply.Makimono) {
						sprName = "waku2_makimono";
					}
					UISprite sprite = this.GetComponent<UISprite>();
					if (sprite != null) {
						sprite.spriteName = sprName;
					}
				}
				break;
			case ePatsId.MaterialTitle:		// 素材枠タイトル.
				break;
			case ePatsId.Group:				// 表示グループ.
				{
					// Entering Makimono snaps the group to y -854, then tweens it to -28 over 0.2
					// seconds; leaving does the reverse. Snapping first gives each tween a fixed
					// start point. Other view types ignore the tab entirely.
					if( this.viewType == eViewType.Makimono ) {		// 巻物はアニメ対応.
						Vector3 activePos = Vector3.down * 28f;
						if (objSummonView.DisplayState == SummonBodyView.eDisply.Makimono) {
							if( this.toggleMakimono == false ) {
								this.toggleMakimono = true;
								this.transform.localPosition = Vector3.down * 854f;
								TweenPosition.Begin(this.gameObject, 0.2f, activePos);
							}
						} else {
							if( this.toggleMakimono == true ) {
								this.toggleMakimono = false;
								this.transform.localPosition = activePos;
								TweenPosition.Begin(this.gameObject, 0.2f, Vector3.down * 854f);
							}
						}
					}
				}
				break;
			case ePatsId.SummonRecipeNoneText:	// レシピ無しテキスト表示.
				{	
					UILabel label = this.GetComponent<UILabel>();
					if (label != null) {
						// The placeholder text, master message 300, appears only when the user has
						// no recipes.
						if( objSummonView.SummonRecipeNum > 0 ) {
							label.text = string.Empty;
						} else {
							label.text = SingletonBase<MasterData>.Instance.GetMessagText(300);
						}
					}
				}
				break;
			case ePatsId.SummonRecipeNoneImgObj:	// レシピ無し画像オブジェ.
				{	
					// This object stays active so later broadcasts still reach it; only its
					// own widget and its children are shown or hidden.
					bool showNone = ( objSummonView.SummonRecipeNum <= 0 );
					// With zero recipes showNone is true, so the widget and its children appear.
					UIWidget ownWidget = this.GetComponent<UIWidget>();
					if (ownWidget != null) {
						ownWidget.enabled = showNone;
					}
					foreach( Transform child in this.transform ) {
						child.gameObject.SetActive(showNone);
					}
				}
				break;
		}
	}
}
