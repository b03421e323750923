/*
 * Abstract base for a banner component. Awake caches the button and its scale effect, registers a
 * click handler and then runs the OnAwake hook. The handler is bound by the method name string, so
 * OnBannerButtonDown must keep that exact name. A subclass calls UpdateBannerData, which takes the
 * current time from the controller, picks the best banner for m_PlaceId from master data and
 * applies it through SetBannerData. A click passes the stored link to the subclass's
 * OnBannerClicked. The two static query methods work without an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;
using UI;

/// <summary>
/// バナー表示制御の基底クラス
/// </summary>
[RequireComponent(typeof(UIButton), typeof(UIButtonScale))]
public abstract class BannerDisplayCtrl : MonoBehaviour
{
	#region SerializeField

	[SerializeField]
	private UIDef.BannerDisplayPlace m_PlaceId;
	[SerializeField]
	private UISprite m_BannerImage;
	
	#endregion
	
	#region member variables

	protected UIButton m_Button;
	private UIButtonScale m_ButtonScale;
	protected long m_EffectivePeriodTo;
	protected string SpriteName;
	protected String m_LinkTo;
	#endregion

	#region accessor

	/// <summary>
	/// バナー表示ID
	/// </summary>
	public UIDef.BannerDisplayPlace DisplayPlaceID
	{
		get { return this.m_PlaceId; }
		set { this.m_PlaceId = value; }
	}
	
	//----------------------------------------------
	//--public methods
	//----------------------------------------------

	#endregion
	
	public void Awake()
	{
		m_Button = GetComponent<UIButton>();
		m_ButtonScale = GetComponent<UIButtonScale>();

		// ボタン押下時処理登録
		m_Button.onClick.Add(new EventDelegate(this, "OnBannerButtonDown"));

		// OnAwake runs after the click handler is registered, so overrides already see m_Button
		// and m_ButtonScale set.
		this.OnAwake();
	}

	/// <summary>
	/// Awake時に呼ばれます
	/// </summary>
	protected virtual void OnAwake() {}

	// バナー表示情報更新
	protected void UpdateBannerData()
	{
		long currentUnixTime = Controller.getInstance().CurrentUnixTime;
		this.UpdateBannerData(currentUnixTime);
	}
	
	/// <summary>
	/// バナー表示情報更新
	/// </summary>
	/// <param name="currentUnixTime">Current Unix time.</param>
	private void UpdateBannerData(long currentUnixTime)
	{
		var bannerData = FindBannerDataFromPlaceID(m_PlaceId, currentUnixTime);
		// When no banner matches the place and time, the previous sprite, link and button state
		// stay as they were.
		if (bannerData == null)
		{
			return;
		}
		SetBannerData(bannerData);
	}

	public void SetBannerData(Data.BannerData bannerData)
	{
		SpriteName = bannerData.image;
		m_BannerImage.spriteName = SpriteName;	//バナー画像
		m_LinkTo = bannerData.link_to;	//リンク先URL
		m_EffectivePeriodTo = (bannerData.EffectivePeriodTo);	//有効期間終了
		// The object name becomes banner_ plus the banner id; for example, id 7 gives banner_7.
		gameObject.name="banner_"+bannerData.id;
		// Components are fetched here as well when Awake has not stored them yet, so SetBannerData
		// also works on an object that was not awakened first.
		if(m_Button == null)
		{
			m_Button = GetComponent<UIButton>();
		}
		if(m_ButtonScale == null)
		{
			m_ButtonScale = GetComponent<UIButtonScale>();
		}
		//linkToが空の場合はタップ不可にする
		if (m_LinkTo == string.Empty)
		{
			// Only an exact empty string disables tapping and the press scale effect; any other
			// value, null included, enables both.
			m_Button.enabled = false;
			m_ButtonScale.enabled = false;
		}
		else
		{
			m_Button.enabled = true;
			m_ButtonScale.enabled = true;
		}
	}
	/// <summary>
	/// バナーデータの中から条件に当てはまるものを返します
	/// </summary>
	/// <param name="displayPlaceID">Banner display place identifier.</param>
	/// <param name="currentUnixTime">Current unix time.</param>
	/// <returns></returns>
	public static Data.BannerData FindBannerDataFromPlaceID(UIDef.BannerDisplayPlace displayPlaceID, long currentUnixTime)
	{
		Dictionary<int, Data.BannerData> bannerdatas = SingletonBase<MasterData>.Instance.BannerDatas;
		// An empty master table returns null, the same result as finding no match.
		if (bannerdatas.Count == 0)
		{
			return null;
		}
		
		// Filters to the place and to the half-open period From <= now < To, then sorts by
		// priority descending, with the later start first on ties. Example: at now 200, a banner
		// with To 200 is excluded; of two priority-5 banners starting at 100 and 150, the one
		// starting at 150 is returned.
		var list = bannerdatas.Values
			.ToList()
				.Where(pred => pred.DisplayPlace == displayPlaceID)					//対象の配置場所のバナーに制限する
				.Where(pred => pred.EffectivePeriodFrom <= currentUnixTime && currentUnixTime < pred.EffectivePeriodTo)	//有効期間内のものに制限する
				.OrderByDescending(pred => pred.priority)	//表示優先度を指定
				.ThenByDescending(pred => pred.EffectivePeriodFrom)	//次点で有効期間の開始で判断
					;

		BannerData resultBannerData = list.FirstOrDefault();
		
		return resultBannerData;
	}
	
	/// <summary>
	/// ゲームメイン上に表示されるバナーのリストを返します
	/// </summary>
	/// <returns></returns>
	public static List<Data.BannerData> GetGameMainBannerDatas()
	{
		long currentUnixTime = Controller.getInstance().CurrentUnixTime;
		Dictionary<int, Data.BannerData> bannerdatas = SingletonBase<MasterData>.Instance.BannerDatas;
		
		// Returns null on an empty master table, but an empty list when entries exist and none
		// match, so callers must handle both results.
		if (bannerdatas.Count == 0)
		{
			return null;
		}
		
		// Uses the same filter and order as FindBannerDataFromPlaceID, fixed to
		// ReadyPageDownRight, and returns every match rather than only the first.
		return bannerdatas.Values
			.ToList()
			.Where(pred => pred.DisplayPlace == UIDef.BannerDisplayPlace.ReadyPageDownRight)	//対象の配置場所のバナーに制限する
			.Where(pred => pred.EffectivePeriodFrom <= currentUnixTime && currentUnixTime < pred.EffectivePeriodTo)	//有効期間内のものに制限する
			.OrderByDescending(pred => pred.priority)	//表示優先度を指定
			.ThenByDescending(pred => pred.EffectivePeriodFrom)	//次点で有効期間の開始で判断
			.ToList();
	}

	/// <summary>
	/// Forwards m_LinkTo as set by the last SetBannerData call; before any banner is set, it is
	/// null.
	/// </summary>
	public void OnBannerButtonDown()
	{
		this.OnBannerClicked(m_LinkTo);
	}

	//----------------------------------------------
	//--abstract methods
	//----------------------------------------------

	protected abstract void OnBannerClicked(String linkTo);
}
