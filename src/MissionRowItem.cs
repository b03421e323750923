/*
 * Fills one mission row. Awake finds the child widgets by name. SetData then shows the completion
 * mark, the remaining time, the progress count, the play-state sprite, the description, and the
 * reward icon, name and count, all taken from the mission and master data. For the two castle
 * requirement types, CastleFlag switches the description arguments to territory names and the
 * progress target to 1. SetTimeLimitUI and SetProgressUI are helpers that SetData calls in order,
 * and SetProgressUI reads the CastleFlag value set earlier in SetData.
 */
using System;
using UnityEngine;
using Network.Api.DataModel;
using Network;
using Server;
using Icon;
using Data;

public class MissionRowItem : MonoBehaviour
{
    /// <summary>
    /// This prefix is joined to an entry of PlayStateIconNames to form the play-state sprite name.
    /// </summary>
    private const string PLAYSTATE_SPRITE_HEADERNAME = "mission_play_";

    //====================================================================
    // パーツ
    //====================================================================
    private UISprite complete;//クリア
    private UISprite playState;//ONCE or チャレンジ

    private UILabel reward;//報酬
    private UILabel rewardNum; //報酬数

    private UILabel detail;//詳細
    private UILabel timeLimit;//期限
    private UILabel progress;//進捗

    private Icon.Icon icon;
    [SerializeField]
    private UIWidget m_IconFrame;

    private UIWidget IconFrame{ get { return m_IconFrame; } }

    /// <summary>
    /// Indexed by term minus 1: term 1 gives "mission_play_once" and term 2 gives
    /// "mission_play_total". Only these two terms have names.
    /// </summary>
    private readonly string[] PlayStateIconNames = {"once", "total"};

    //====================================================================
    // カスタムパラメータ
    //====================================================================
	[SerializeField]
	private Color m_AlertColor = Color.red;
	/// <summary>
	/// Applied to the time label only when less than a day remains.
	/// </summary>
	public Color AlertColor {
		get { return m_AlertColor; }
	}

    //====================================================================
    // メソッド
    //====================================================================

    //拠点関連のフラグ
    private bool CastleFlag;

	/// <summary>
	/// Every named child must exist, because GetComponent is called on each FindChild result
	/// directly.
	/// </summary>
	private void Awake()
	{
        //各パーツの取得
		{
			complete = transform.FindChild ("mission_comp").GetComponent<UISprite> ();
			playState = transform.FindChild ("mission_play").GetComponent<UISprite> ();
			reward = transform.FindChild ("text_reward").GetComponent<UILabel> ();
			rewardNum = transform.FindChild ("text_rewardNum").GetComponent<UILabel> ();
			detail = transform.FindChild ("text_detail").GetComponent<UILabel> ();
			timeLimit = transform.FindChild ("text_timeremain").GetComponent<UILabel> ();
			progress = transform.FindChild ("text_num_achieve").GetComponent<UILabel> ();
			icon = transform.FindChild ("mission_iconBase/Icon").GetComponent<Icon.Icon> ();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
	}
    
    /// <summary>
    /// ミッションデータをセットする
    /// </summary>
    /// <param name="data">ミッションデータ</param>
    public virtual void SetData(Mission data)
    {
        // CastleFlag is reset before the null check, so null data clears the flag and leaves every
        // widget unchanged.
        CastleFlag = false;

        if (data == null)
        {
            return;
        }

        //完了時点灯
        if (data.MissionStatus == Mission.Status.ReceiveOrder)
        {
            // Statuses other than ReceiveOrder and Achievement leave the completion mark
            // unchanged.
            complete.gameObject.SetActive(false);
        }
        else if (data.MissionStatus == Mission.Status.Achievement)
        {
            complete.gameObject.SetActive(true);
        }

        //データ
        SetTimeLimitUI(data, timeLimit);

        //拠点か？
        if (data.LvData.MissionRequirement == Data.MissionLevelsData.RequirementType.TermCastleConquestCount 
        ||  data.LvData.MissionRequirement == Data.MissionLevelsData.RequirementType.RequirementType20)
        {
            // The flag is decided from data.LvData and must be set before SetProgressUI and the
            // description step read it.
            CastleFlag = true;
        }

        //Masterデータ取得
        var lvData = MasterData.Instance.GetMissionLevelsData(data.mission_id, data.level);

        SetProgressUI(data, lvData, progress);

        playState.spriteName = PLAYSTATE_SPRITE_HEADERNAME + PlayStateIconNames[lvData.term-1];

        if (!CastleFlag)
        {
            // The description is a format string. For example, "{0} times" with
            // achievement_value_1 = 5 gives "5 times".
            detail.text = string.Format(lvData.description, lvData.achievement_value_1, lvData.achievement_value_2);
        }
        else
        {
            //拠点名生成
            var a = string.Empty;
            var b = string.Empty;

            Data.TerritoriesData tmp1;
            Data.TerritoriesData tmp2;

            // Both achievement values are used as territory ids; a territory that is not found
            // leaves an empty name in its place.
            tmp1 = MasterData.Instance.GetTerritoriesData(lvData.achievement_value_1);
            tmp2 = MasterData.Instance.GetTerritoriesData(lvData.achievement_value_2);

            if (tmp1 != null)
            {
                a = tmp1.name;
            }

            if (tmp2 != null)
            {
                b = tmp2.name;
            }

            detail.text = string.Format(lvData.description, a, b);
        }

        //報酬
        Data.MissionRewardsData rdata = MasterData.Instance.MissionRewardsDatas[lvData.reward_id];

        //Icon
		icon.Initialize(rdata.reward_type, rdata.reward_value_1, this.getIconSize(rdata.reward_type), 15);
	

        // The reward count text is message 248 followed by reward_value_2.
        reward.text = UIUtil.GetRewardName(rdata.reward_type, rdata.reward_value_1);
        rewardNum.text = MasterData.Instance.GetMessagText(248) + rdata.reward_value_2.ToString();

    }

    private void SetTimeLimitUI(Mission data, UILabel timeLimit)
    {
        // Both times are converted with the same flag, so their difference is consistent.
        DateTime expire = Network.Utils.UnixTime2DateTime(data.BaseData.EffectivePeriodTo, true);
        DateTime now = Network.Utils.UnixTime2DateTime(Controller.getInstance().CurrentUnixTime, true);

        TimeSpan diff = expire - now;

        //24時間切ったら赤
        if (diff.Days == 0 && diff.Hours < 1)
        {
            // Worked cases: 0 days 0 h 45 m shows "あと45分" in red, and 0 days 5 h 10 m shows
            // "あと5時間10分" in red. 100 days or more shows "なし". 3 days 4 h shows "あと3日4時間", 3 days 0
            // h 20 m shows "あと3日20分", and exactly 3 days shows "あと3日". Only the under-a-day
            // branches set the colour; the others leave it as it was.
            timeLimit.color = AlertColor;
            timeLimit.text = string.Format("あと{0}分", diff.Minutes);
        }
        else if (diff.Days == 0)
        {
            timeLimit.color = AlertColor;
            timeLimit.text = string.Format("あと{0}時間{1}分", diff.Hours, diff.Minutes);
        }else if (diff.Days >= 100)
        {
            timeLimit.text = "なし";
        }
        else 
        {
            if (diff.Hours > 0)
            {
                timeLimit.text = string.Format("あと{0}日{1}時間", diff.Days, diff.Hours);
            }
            else if (diff.Minutes > 0)
            {
                timeLimit.text = string.Format("あと{0}日{1}分", diff.Days, diff.Minutes);
            }
            else
            {
                timeLimit.text = string.Format("あと{0}日", diff.Days);
            }
        }
    }

    private void SetProgressUI(Mission data, Data.MissionLevelsData lvData, UILabel progress)
    {
        var mission_num = 0; //達成数

        //拠点
        if (!CastleFlag)
        {
            // A normal mission's target is achievement_value_1; a castle mission's target is
            // always 1.
            mission_num = lvData.achievement_value_1;
        }
        else
        {
            mission_num = 1;
        }

        //110/100なら 110/100
        var num = Mathf.Min(data.achievement_value_1, mission_num);
        progress.text = string.Format("{0}/{1}", num, mission_num);
    }

	public Size getIconSize(int cagtegoryID){
		// Size L is the default. Skill, SkillPiece, Nyanko, Scroll, Food, Coupon, Stone and Gold
		// give S; Item, Exp and any unlisted category give L.
		Size size = Size.L; // default
		switch(cagtegoryID){

		// サイズS
		case (int)Mission.Reward.Category.Skill:
		case (int)Mission.Reward.Category.SkillPiece:
			size = Size.S;
			break;

		case (int)Mission.Reward.Category.Nyanko:
		case (int)Mission.Reward.Category.Scroll:
		case (int)Mission.Reward.Category.Food:
		case (int)Mission.Reward.Category.Coupon:
		case (int)Mission.Reward.Category.Stone:
		case (int)Mission.Reward.Category.Gold:
			size = Size.S;
			break;

		// サイズL
		case (int)Mission.Reward.Category.Item:
		case (int)Mission.Reward.Category.Exp:
			size = Size.L;
			break;
		}

		return size;
	}
}
