/*
 * Backs one row of a player list whose contents depend on eMode. Setup stores the mode and the
 * FriendBase data, sets the hold, detail and reward flags, then broadcasts MSG_ChildApply. Child
 * parts then read the derived properties such as name, level, character stats, material count,
 * territory count and time text. Touch input flows through OnPressEvent, Update and OnTapEvent: a
 * press held past holdInterval fires HoldAction once, the tap that ends that hold is swallowed,
 * and a plain tap fires TapAction. Drags cancel a pending hold.
 */
using UnityEngine;
using Network;
using Network.Api.DataModel;

public class PartsRootFriendListItemTemp : MonoBehaviour
{
    [SerializeField]
    private GameObject nyankoIconNode;

    /// <summary>
    /// Reparents an icon under nyankoIconNode and resets its local scale to 1 and its position to
    /// the node's origin; nothing happens when either object is missing.
    /// </summary>
    public void SetNyankoIconObject(GameObject icon_obj) {
        if(nyankoIconNode != null && icon_obj != null)
        {
            icon_obj.transform.parent = nyankoIconNode.transform;
            icon_obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            icon_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Material counts for friends and for others; MaterialNum returns the same values, 20 and 10.
    /// </summary>
    private const int FirendMaterialNum = 20;
    private const int NotFirendMaterialNum = 10;

	public eMode Mode
	{
		get;
		set;
	}

	public FriendBase FriendData
	{
		get;
		set;
	}

	public string UserName
	{
		get
		{
			return (this.FriendData != null) ? this.FriendData.name : string.Empty;
		}
	}

	public int UserLevel
	{
		get
		{
			// With no data the level reads as 1, not 0.
			return (this.FriendData != null) ? this.FriendData.level : 1;
		}
	}

	public bool IsFriend
	{
		get
		{
            if ( FriendData != null ) {
                if ( Mode == eMode.Helper )
                {
                    // In helper mode the data must be a HelperFriend.
                    return ( FriendData as HelperFriend ).status == (int)HelperFriend.eStatus.Friend;
                }
                else {
                    // Outside Helper mode, friendship depends only on the data's runtime type
                    // being Friend.
                    return FriendData is Friend;
                }
            }
            return false;
		}
	}

	public int MainCharacterId
	{
		get
		{
			return (this.FriendData != null && this.FriendData.main_character != null) ? this.FriendData.main_character.main_character_id : 0;
		}
	}

	public int NyankoRarity
	{
		get
		{
			return (this.FriendData != null && this.FriendData.main_character != null) ? this.FriendData.main_character.BaseData.initial_evolve : 0;
		}
	}

	public int NyankoMaxRarity
	{
		get
		{
			return (this.FriendData != null && this.FriendData.main_character != null) ? this.FriendData.main_character.BaseData.max_evolve : 0;
		}
	}

	public int NyankoElement
	{
		get
		{
			return (this.FriendData != null && this.FriendData.main_character != null) ? this.FriendData.main_character.BaseData.element : 0;
		}
	}

	public int NyankoLevel
	{
		get
		{
			return (this.FriendData != null && this.FriendData.main_character != null) ? this.FriendData.main_character.level : 0;
		}
	}

	public int MaterialId
	{
		get
		{
			return (this.FriendData != null) ? this.FriendData.help_bonus_material_id : 0;
		}
	}

	public int MaterialNum
	{
		get
		{
			// A friend row gives 20 materials and any other row gives 10, following IsFriend.
			return this.IsFriend ? 20 : 10;
		}
	}

    public bool IsTerritoryNumData {
        get {
            if ( FriendData != null ) {
                // Territory data exists only in Helper and Banner modes, and only when the data is
                // a HelperBase.
                if ( Mode == eMode.Helper || Mode == eMode.Banner) {
                    HelperBase helper = FriendData as HelperBase;
                    if ( helper != null ) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

	public int TerritoryNum
	{
		get
		{
            if ( FriendData != null )
            {
                if ( Mode == eMode.Helper || Mode == eMode.Banner)
                {
                    HelperBase helper = FriendData as HelperBase;
                    if ( helper != null ) {
                        return helper.territory_in_conquest_count;
                    }
                    return 0;
                }
                return 0;
            }
            return 0;
		}
	}

	public string TimeText
	{
		get
		{
            if ( FriendData != null) {
                System.DateTime time_now = System.DateTime.Now;
                if ( Mode == eMode.Helper) {
                    time_now = Utils.UnixTime2DateTime(FriendData.last_logined, true);
                }else if ( Mode == eMode.InBox )
                {
                    time_now = Utils.UnixTime2DateTime(FriendData.last_logined, true);
                }
                else {
                    time_now = Utils.UnixTime2DateTime(FriendData.last_logined, true);
                }
                return getTimeMessage(Mode, time_now);
            }
            return string.Empty;

		}
	}

	public bool IsDetailBtn
	{
		get;
		set;
	}

    public bool IsReward
    {
        get;
        set;
    }

    /// <summary>
    /// Builds the row's time text from Mode and FriendData. Helper mode turns rental_available_time
    /// seconds into whole hours from 3600 upward, otherwise into whole minutes: 5400 gives 1 hour,
    /// 3599 gives 59 minutes, and non-HelperFriend data gives 0 minutes. InBox mode prints the last
    /// login as month/day hour:minute.
    /// </summary>
    private string getTimeMessage(eMode mode, System.DateTime time) {
        string message = string.Empty;

        if (Mode == eMode.Helper)
        {
            HelperFriend helper = FriendData as HelperFriend;
            int cnt = 0;
            string msg = "あと{0}分";
            if ( helper != null) {
                cnt = helper.rental_available_time;
                if (cnt >= 3600)
                {
                    msg = "あと{0}時間";
                    cnt /= 3600;
                }
                else {
                    cnt /= 60;
                }
            }

            return string.Format(msg, cnt);
        }
        else if (Mode == eMode.InBox)
        {
            message = Utils.UnixTime2DateTime(FriendData.last_logined, true).ToString("MM/dd HH:mm");
        }
        else {
            // Other modes show the time since last login against the controller's clock. It is
            // given in days once it reaches a full day and in hours below that: 1 day 5 hours
            // shows 1, and 5 hours 40 minutes shows 5.
            System.TimeSpan time_span = SystemUtils.GetTimeDifference(Controller.getInstance().CurrentTime,
                Utils.UnixTime2DateTime(FriendData.last_logined, true));

            string msg = "最終ログイン:{0}";
            int days = 0;
            if (time_span.Days > 0)
            {
                msg += "日前";
                days = time_span.Days;
            }
            else {
                msg += "時間前";
                days = time_span.Hours;
            }
            message = string.Format(msg, days);
        }

        return message;
    }

	public void ApplyParts()
	{
		base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// Mode and data are stored before ApplyParts so the broadcast children read the new row;
    /// Banner rows turn hold detection off.
    /// </summary>
    public void Setup(eMode mode, FriendBase friendData, bool reward_f = false) {
        this.Mode = mode;
        this.FriendData = friendData;
        IsHoldEvent = true;
		this.IsDetailBtn = true;
        if (Mode == eMode.Banner)
        {
            IsHoldEvent = false;
        }

        IsReward = reward_f;

		this.ApplyParts();
    }

	public System.Action<PartsRootFriendListItemTemp> OnTapReject
	{
		get;
		set;
	}

	public System.Action<PartsRootFriendListItemTemp> OnTapApprove
	{
		get;
		set;
	}

	public void OnTapRejectButton()
	{
		if(this.OnTapReject != null)
		{
			this.OnTapReject(this);
		}
	}

	public void OnTapApproveButton()
	{
		if(this.OnTapApprove != null)
		{
			this.OnTapApprove(this);
		}
	}


	public bool IsHoldEvent
	{
		get;
		set;
	}

	public System.Action<PartsRootFriendListItemTemp> HoldAction
	{
		get;
		set;
	}

	public System.Action<PartsRootFriendListItemTemp> TapAction
	{
		get;
		set;
	}

	bool isHoldAction;
	bool isPressed = false;
	float nextTime = 0.0f;
    float holdInterval = 0.3f;

	public void OnPressEvent()
	{
		this.isPressed = true;
		this.isHoldAction = false;
		// Arms the hold timer on the unscaled real-time clock, so the hold fires 0.3 seconds after
		// the press by default.
		this.nextTime = Time.realtimeSinceStartup + holdInterval;
	}

	public void OnDragOver()
	{
		// A drag clears the press, so no hold fires for it.
		this.isPressed = false;
		this.isHoldAction = false;
	}

	public void OnDragOut()
	{
		this.isPressed = false;
		this.isHoldAction = false;
	}

	public void OnTapEvent()
	{
		// After a hold has fired, the tap that ends it only clears the flag and TapAction is not
		// called; with hold events off, every tap reaches TapAction.
		if(this.IsHoldEvent && this.isHoldAction)
		{
			this.isHoldAction = false;
		}
		else
		{
			this.isPressed = false;
			if(this.TapAction != null)
			{
				this.TapAction(this);
			}
		}
	}

	void Update()
	{
		// Clearing isPressed makes the hold fire at most once per press.
		if(this.IsHoldEvent && this.isPressed && this.nextTime < Time.realtimeSinceStartup)
		{
			this.isHoldAction = true;
			this.isPressed = false;
			if(this.HoldAction != null)
			{
				this.HoldAction(this);
			}
		}
	}

	public enum eMode
	{
		Helper,
		InBox,
        Banner,
        List
	};

	// Use this for initialization
	void Start()
	{
	}

	void Awake()
	{
		// Reject and approve callbacks start cleared; the button handlers do nothing until they
		// are assigned.
		this.OnTapReject = null;
		this.OnTapApprove = null;
	}
}
