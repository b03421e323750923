/*
 * Root of one ranking row. Setup stores a Ranker, builds character objects for the icon parts
 * attached through SetNyankoIconObject and SetToriIconObject, then broadcasts MSG_ChildApply. Each
 * child part then re-reads Rank, UserName, Score, ConquestCount or IsMyRank. Icons must be
 * attached before Setup for their data to reach them. The press, tap and drag handlers turn input
 * into tap or hold actions: a press held past holdInterval fires HoldAction from Update, and the
 * tap that ends that press is swallowed.
 */
using System;
using UnityEngine;

/// <summary>
/// ルート
/// </summary>
public class PartsRootRankingListItem : MonoBehaviour {
	[SerializeField]
	private GameObject						nyankoIconNode;
	[SerializeField]
	private GameObject						toriIconNode;
	/// <summary>
	/// Assigned only by the two Set...IconObject methods. Stays null if the attached object lacks
	/// the component, in which case Setup skips that icon.
	/// </summary>
	private PartsRootNyankoIcon0			nyankoIconParts;
	private PartsRootToriIcon0				toriIconParts;
	
	private Network.Api.DataModel.MainCharacter		maincaracter;
	private Network.Api.DataModel.SupportCharacter	supportcharacter;

	private bool							isHoldAction = false;
	private bool							isPressed = false;
	private float							nextTime = 0.0f;
	/// <summary>
	/// The hold threshold, in real-time seconds.
	/// </summary>
	private float							holdInterval = 0.3f;
	
	/// <summary>
	/// BROADCASTメッセージ
	/// </summary>
	public System.Action<PartsRootRankingListItem> ShowUserInfoAction { get; set; }
	
	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup( Network.Api.DataModel.Ranker rank ){
		this.RankData = rank;

		// Every Setup turns hold detection back on.
		this.IsHoldEvent = true;

		if(rank != null){
			// Only the id and level are copied from the ranker, which is enough for the icon
			// parts.
			this.maincaracter = new Network.Api.DataModel.MainCharacter();
			this.maincaracter.main_character_id = rank.main_character_id;
			this.maincaracter.level = rank.main_character_level;
			
			this.supportcharacter = new Network.Api.DataModel.SupportCharacter();
			this.supportcharacter.support_character_id = rank.support_character_id;

			if(maincaracter != null && this.nyankoIconParts != null){
				this.nyankoIconParts.NyankoData = maincaracter;
			}
			if(this.supportcharacter != null && this.toriIconParts != null){
				this.toriIconParts.ToriData = supportcharacter;
				this.toriIconParts.Mode = PartsRootToriIcon0.eMode.IconOnly;
			}			
		}
		
		// Runs after RankData is replaced, so the children read the new ranker's values. With a
		// null rank the getters fall back to their defaults.
		this.ApplyParts();
	}

	/// <summary>
	/// ニャンコアイコン部品を登録.
	/// </summary>
	public void SetNyankoIconObject(GameObject icon_obj){
		if(this.nyankoIconNode != null && icon_obj != null){
			// The icon is reparented under its node and reset to the node's origin at unit scale.
			icon_obj.transform.parent = this.nyankoIconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f,1f,1f);
			icon_obj.transform.localPosition = new Vector3(0f,0f,0f);
			this.nyankoIconParts = icon_obj.GetComponent<PartsRootNyankoIcon0>();
		}
	}
	/// <summary>
	/// とりアイコン部品を登録.
	/// </summary>
	public void SetToriIconObject(GameObject icon_obj){
		if(this.toriIconNode != null && icon_obj != null){
			icon_obj.transform.parent = this.toriIconNode.transform;
			icon_obj.transform.localScale = new Vector3(1f,1f,1f);
			icon_obj.transform.localPosition = new Vector3(0f,0f,0f);
			this.toriIconParts = icon_obj.GetComponent<PartsRootToriIcon0>();
		}
	}

	/// <summary>
	/// 自信かどうか.
	/// </summary>
	public bool IsMyRank
	{ get; set; }

	/// <summary>
	/// ランキングデータ.
	/// </summary>
	public Network.Api.DataModel.Ranker RankData
	{ get; set; }
	/// <summary>
	/// 順位.
	/// </summary>
	public int Rank{
		get{
			if(this.RankData != null){
				return this.RankData.rank;
			}else{
				// With no data, a rank of 99 shows as "99" in the Rank label and the Rank123
				// sprite is cleared.
				return 99;
			}
		}
	}
	/// <summary>
	/// ユーザー名.
	/// </summary>
	public string UserName{
		get{
			if(this.RankData != null){
				return this.RankData.name;
			}else{
				return string.Empty;
			}
		}		
	}
	/// <summary>
	/// スコア.
	/// </summary>
	public int Score{
		get{
			if(this.RankData != null){
                return this.RankData.high_score;
			}else{
				return 0;
			}
		}		
	}
    /// <summary>
    /// 侵略数.
    /// </summary>
    public int ConquestCount
    {
        get
        {
            if (this.RankData != null)
            {
                return this.RankData.conquest_count;
            }
            else
            {
                return 0;
            }
        }
    }

	/// <summary>
	/// パーツ内容を再適用.
	/// </summary>
	public void ApplyParts()
	{
		// DontRequireReceiver keeps the broadcast from raising an error when no object below has
		// MSG_ChildApply.
		this.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// BROADCASTメッセージ
	/// </summary>
	public void OnShowUserInfoAction(){
		if(this.ShowUserInfoAction != null){
			this.ShowUserInfoAction(this);
		}		
	}

	#region HoldEvent
	/// <summary>
	/// 長押しイベント有効フラグ.
	/// </summary>
	public bool IsHoldEvent { get; set; }
	/// <summary>
	/// 長押しアクション.
	/// </summary>
	public System.Action<PartsRootRankingListItem> HoldAction { get; set; }
	/// <summary>
	/// TAPアクション.
	/// </summary>
	public System.Action<PartsRootRankingListItem> TapAction { get; set; }

	/// <summary>
	/// OnPress
	/// </summary>
	public void OnPressEvent(){
		//一旦台紙を押されたとき
		this.isPressed = true;
		isHoldAction = false;
		// Sets a hold deadline: a press at 10.0 s fires the hold once real time passes 10.3 s.
		// realtimeSinceStartup ignores Time.timeScale.
		this.nextTime = Time.realtimeSinceStartup + holdInterval;
	}
	/// <summary>
	/// OnDragOver
	/// </summary>
	public void OnDragOver(){
		// Dragging over or out cancels a pending hold.
		this.isPressed = false;
		isHoldAction = false;
	}
	/// <summary>
	/// OnDragOut
	/// </summary>
	public void OnDragOut(){
		this.isPressed = false;
		isHoldAction = false;
	}
	/// <summary>
	/// OnTap
	/// </summary>
	public void OnTapEvent(){
		// A tap that ends a completed hold only clears the hold flag, so TapAction does not fire
		// as well.
		if(this.IsHoldEvent && this.isHoldAction){
			this.isHoldAction = false;
		}else{
			this.isPressed = false;
			if(this.TapAction != null){
				this.TapAction(this);
			}
		}
	}
	#endregion HoldEvent

	#region  MonoBehaviourMethods
	/// <summary>
	/// Update
	/// </summary>
	void Update(){
		// isPressed is cleared when the hold fires, so HoldAction runs once per press.
		if(this.IsHoldEvent && this.isPressed && (this.nextTime < Time.realtimeSinceStartup)){
			this.isHoldAction = true;
			this.isPressed = false;
			if(this.HoldAction != null){
				this.HoldAction(this);
			}
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	void Start(){}
	/// <summary>
	/// アウェイク
	/// </summary>
	void Awake(){}
	#endregion MonoBehaviourMethods
}
