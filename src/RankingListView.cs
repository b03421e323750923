/*
 * Drives a ranking screen organized by area and territory tab. OnInitView resolves the starting
 * territory (falling back to id 1), derives its area and tab position, and broadcasts
 * MSG_InitView. Tab and area changes go through OnChildChangeArea and OnChildChangeTerritoryTab,
 * which map the area and tab back to a territory id. Rankings are requested per area. The success
 * callback caches each territory's Ranking in RakingList and sets IsRequestEnd back to true.
 * OnSetupRankingListInfo then resizes and fills the rows from the cache for the selected
 * territory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingListView : MonoBehaviour
{
    /// <summary>
    /// Invoked after every area or tab change, before MSG_InitView is broadcast.
    /// </summary>
    public System.Action CallTerritoryChange { get; set; }
    /// <summary>
    /// One cached ranking, with the area it was requested for and the Controller time when it
    /// arrived.
    /// </summary>
    public class RankingMenuInfo
    {
        public Network.Api.DataModel.Ranking rank;
        public int area;
        public DateTime time;
    }

    [SerializeField]
    private GameObject objListRoot;

    [SerializeField]
    private GameObject objMyRankRoot;

    [SerializeField]
    private UIScrollView scrollView;

    /// ランキングリストプレハブ.
    [SerializeField]
    private GameObject prefabRankerList;

    /// ニャンコアイコンプレハブ.
    [SerializeField]
    private GameObject prefabNyankoIcon;
    
    /// とりアイコンプレハブ.
    [SerializeField]
    private GameObject prefabToriIcon;

    /// <summary>
    /// Used by MainTerritoryId and RankingRimitDate to look up the ranking's date master data.
    /// </summary>
    private int rankingId = 0;

    /// <summary>
    /// False while a request is pending. It starts true because nothing has been requested yet.
    /// </summary>
    private bool isRequestEnd = true;

    /// <summary>
    /// Keyed by territory id. A response replaces the entries for the territories it contains.
    /// </summary>
    private Dictionary<int, RankingMenuInfo> RakingList = new Dictionary<int, RankingMenuInfo>();

    /// <summary>
    /// 選択中のエリアID.
    /// </summary>
    private int selectArea = 1;
    //「選択中のタブ.
    private int selectTerritoryTab = 1;
    //「選択中のID.
    private int selectTerritoryId = 1;

    #region Init
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="rankid"></param>		
    public void OnInitView(int territoryid, int rankid)
    {
        //territory判定
        var data = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(territoryid);
        if (data == null)
        {
            // An unknown territory id falls back to territory 1.
            territoryid = 1;
            data = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(territoryid);
        }
        this.selectTerritoryId = territoryid;

        if (data != null)
        {
            this.selectArea = data.area_id;
            // Counts the area's territories up to the selected one. For an area holding
            // territories 5, 6 and 7 in that order, selecting 6 gives tab 2.
            this.selectTerritoryTab = 0;
            foreach (var me in SingletonBase<Data.MasterData>.Instance.TerritoriesDatas)
            {
                if (me.Value.area_id != this.selectArea) continue;
                this.selectTerritoryTab++;
                if (this.selectTerritoryId == me.Value.id) break;
            }
        }

        //ランキングID
        this.rankingId = rankid;
        // Lets child views rebuild from the new selection.
        this.transform.BroadcastMessage("MSG_InitView", SendMessageOptions.DontRequireReceiver);		
    }
    #endregion Init

    #region Update
    public bool IsRequestEnd
    {
        get
        {
            return this.isRequestEnd;
        }
    }

    /// <summary>
    /// ランキングデータ取得開始.
    /// </summary>	
    public void OnStartGetRankInfo()
    {
        // データを取得していない.
        // 通信中表示.
        string strText = SingletonBase<Data.MasterData>.Instance.GetMessagText(339);
        {
            // FindChild returns null if this path is missing, which makes the GetComponent call
            // throw.
            UILabel uiLabel = this.transform.FindChild("syusennjou/font_setumei").GetComponent<UILabel>();
            uiLabel.text = strText;
        }

        {
            CommunicationPopupParam p = PopupManager.Instance.GetParam<CommunicationPopupParam>();
            // This communication popup is closed by the PopupManager.Hide call at the end of
            // OnSetupRankingListInfo.
            PopupManager.Instance.Show<CommunicationPopup>(p, false);
        }

        //データ再取得
        var data = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(this.selectTerritoryId);
        this.isRequestEnd = false;

        Network.ApiReqRankingList apiData = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqRankingList>();
        // The request goes by area, and the response can carry rankings for several territories of
        // that area.
        apiData.AreaID = data.area_id;
        apiData.OnSuccessCallbak = this.OnCallbackRankingDataEnd;
        // An EVENT_TERM_OUT failure is routed to OnCallbackRankingDataEnd101Err.
        apiData.SetFailedCallbak(
            Network.Api.DataModel.Error.eErrorType.EVENT_TERM_OUT,
            this.OnCallbackRankingDataEnd101Err
        );
        SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiData);
    }
    /// <summary>
    /// ランキングデータ取得開始.
    /// </summary>	
    public void OnStartChangeRankInfo()
    {
        bool isDataGet = false;
        RankingMenuInfo info = null;
        // A request is made only when the selected territory has no cache entry. Otherwise the
        // cached data is reused as-is and isRequestEnd is left unchanged.
        if (this.RakingList.TryGetValue(this.selectTerritoryId, out info))
        {
            //取得履歴あり
            isDataGet = false;
        }
        else
        {
            //取得履歴無し
            isDataGet = true;
        }

        if (isDataGet)
        {
            // データを取得していない.
            CommunicationPopupParam p = PopupManager.Instance.GetParam<CommunicationPopupParam>();
            PopupManager.Instance.Show<CommunicationPopup>(p, false);

            //データ再取得
            var data = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(this.selectTerritoryId);
            this.isRequestEnd = false;

            Network.ApiReqRankingList apiData = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqRankingList>();
            apiData.AreaID = data.area_id;
            apiData.OnSuccessCallbak = this.OnCallbackRankingDataEnd;
            apiData.SetFailedCallbak(
                Network.Api.DataModel.Error.eErrorType.EVENT_TERM_OUT,
                this.OnCallbackRankingDataEnd101Err
            );
            SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiData);
        }
    }

    private int OnCallbackRankingDataEnd(Network.ApiReqBase obj)
    {
        var apiData = obj as Network.ApiReqRankingList;

        if (apiData != null)
        {
            if (apiData.RankingData != null)
            {
                foreach (var data in apiData.RankingData)
                {
                    var info = new RankingMenuInfo();
                    info.area = apiData.AreaID;
                    info.rank = data;
                    // Timestamps each entry with Controller's current time.
                    info.time = Controller.getInstance().CurrentTime;

                    // Removing before adding replaces any earlier entry, since Dictionary.Add
                    // throws on a duplicate key.
                    this.RakingList.Remove(info.rank.territory_id);
                    this.RakingList.Add(info.rank.territory_id, info);
                }
            }
        }

        this.isRequestEnd = true;

        return (int)Network.ApiReqBase.eParsePriority.PRI_NORMAL;
    }

    private int OnCallbackRankingDataEnd101Err(Network.ApiReqBase obj)
    {
        Common1ButtonPopupParam p = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
        p.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
        p.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(21101);
        p.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
        p.CallbackBtn = () =>
        {
            PopupManager.Instance.Hide();

            // IsRequestEnd turns true only once the player closes the popup, and the cache is left
            // unchanged.
            this.isRequestEnd = true;
        };
        PopupManager.Instance.Show<Common1ButtonPopup>(p);

        return (int)Network.ApiReqBase.eParsePriority.PRI_EVENT;
    }

    /// <summary>
    /// ランキングリスト情報セットアップ.
    /// </summary>
    public void OnSetupRankingListInfo()
    {
        RankingMenuInfo info = null;
        // If the territory has no cache entry, the rows are left untouched, but MSG_SetupInfo is
        // still broadcast and the popup is still hidden.
        if (this.RakingList.TryGetValue(this.selectTerritoryId, out info))
        {
            //// 指定データが足りなければ増やす.
            for (int i = this.objListRoot.transform.childCount; i < info.rank.ranker.Length; i++)
            {
                // ランキングリストプレハブを子オブジェクトとして登録
                var objList = Instantiate(this.prefabRankerList) as GameObject;
                // For example, with 3 existing rows and 10 rankers, this creates rows list_03 to
                // list_09.
                objList.transform.parent = this.objListRoot.transform;
                objList.transform.localScale = new Vector3(1f, 1f, 1f);
                objList.transform.localPosition = new Vector3(0f, 0f, 0f);
                objList.name = "list_" + i.ToString("D2");

                // ニャンコアイコンオブジェクト追加
                PartsRootRankingListItem parts = objList.GetComponent<PartsRootRankingListItem>();

                var objIconNyanko = Instantiate(this.prefabNyankoIcon) as GameObject;
                parts.SetNyankoIconObject(objIconNyanko);

                // とりアイコンオブジェクト追加
                var objIconTori = Instantiate(this.prefabToriIcon) as GameObject;
                parts.SetToriIconObject(objIconTori);

                // BROADCASTイベント登録
                parts.ShowUserInfoAction = this.OnChildShowUserInfo;
            }

            // 指定データが多ければ減らす.
            for (int i = this.objListRoot.transform.childCount - 1; i >= info.rank.ranker.Length; i--)
            {
                Transform t = this.objListRoot.transform.GetChild(i);
                // Detaching first matters because Destroy is deferred to the end of the frame.
                // Without it, childCount and the enumeration below would still count the doomed
                // rows.
                t.parent = null;
                GameObject.Destroy(t.gameObject);
            }

            // 指定データをセットアップ.
            int idx = 0;
            // idx assumes the children are in the same order as the ranker array.
            foreach (Transform t in this.objListRoot.transform)
            {
                PartsRootRankingListItem rankingList = t.GetComponent<PartsRootRankingListItem>();
                if (rankingList != null)
                {
                    rankingList.Setup(info.rank.ranker[idx]);
                    // IsMyRank is assigned after Setup's broadcast has already run.
                    rankingList.IsMyRank = false;
                }
                idx++;
            }

            if (info.rank.my_rank == null)
            {
                // With no my_rank, the single own-rank row is removed if one exists.
                if (this.objMyRankRoot.transform.childCount != 0)
                {
                    Transform t = this.objMyRankRoot.transform.GetChild(0);
                    t.parent = null;
                    GameObject.Destroy(t.gameObject);
                }
            }
            else
            {
                // MYランクの指定データが足りなければ増やす.
                GameObject objMyRank = null;
                PartsRootRankingListItem myRankPartsRoot = null;
                // objMyRankRoot holds at most one row. It is created on first use and reused
                // afterwards.
                if (this.objMyRankRoot.transform.childCount == 0)
                {
                    objMyRank = Instantiate(this.prefabRankerList) as GameObject;
                    objMyRank.transform.parent = this.objMyRankRoot.transform;
                    objMyRank.transform.localScale = new Vector3(1f, 1f, 1f);
                    objMyRank.transform.localPosition = new Vector3(0f, 0f, 0f);
                    myRankPartsRoot = objMyRank.GetComponent<PartsRootRankingListItem>();

                    // ニャンコアイコンオブジェクト追加
                    var objIconNyanko = Instantiate(this.prefabNyankoIcon) as GameObject;
                    myRankPartsRoot.SetNyankoIconObject(objIconNyanko);

                    // とりアイコンオブジェクト追加
                    var objIconTori = Instantiate(this.prefabToriIcon) as GameObject;
                    myRankPartsRoot.SetToriIconObject(objIconTori);

                    // BROADCASTイベント登録
                    myRankPartsRoot.ShowUserInfoAction = this.OnChildShowUserInfo;
                }
                else
                {
                    objMyRank = this.objMyRankRoot.transform.GetChild(0).gameObject;
                    myRankPartsRoot = objMyRank.GetComponent<PartsRootRankingListItem>();
                }

                // 指定データをセットアップ.
                if (myRankPartsRoot != null)
                {
                    myRankPartsRoot.Setup(info.rank.my_rank);
                    myRankPartsRoot.IsMyRank = true;
                }
            }

            // Gridで再配置
            UIGrid uiGrid = this.objListRoot.GetComponent<UIGrid>();
            if (uiGrid != null)
            {
                // Reposition lays the rows out on the grid, and ResetPosition returns the scroll
                // view to its start.
                uiGrid.Reposition();
                scrollView.ResetPosition();
            }
        }

        this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
        // Closes the communication popup that the request methods opened.
        PopupManager.Instance.Hide();
    }

    /// <summary>
    /// アクティブなterritoryIDをセットする.
    /// </summary>
    public void SetActtiveTerritoryId()
    {
        // The inverse of the count in OnInitView: it picks the area's territory at position
        // selectTerritoryTab. If the tab is beyond that area's count, selectTerritoryId stays
        // unchanged.
        int tabcount = 0;
        foreach (var me in SingletonBase<Data.MasterData>.Instance.TerritoriesDatas)
        {
            if (me.Value.area_id != this.selectArea) continue;

            tabcount++;

            if (tabcount == this.selectTerritoryTab)
            {
                this.selectTerritoryId = me.Value.id;
                break;
            }
        }
    }

    public void OnChildChangeArea(int area)
    {
        if (this.selectArea != area)
        {
            // Switching to a new area starts at its first tab, while reselecting the same area
            // keeps the current tab.
            this.selectArea = area;
            this.selectTerritoryTab = 1;
        }

        this.SetActtiveTerritoryId();
        if (this.CallTerritoryChange != null)
            this.CallTerritoryChange();

        this.transform.BroadcastMessage("MSG_InitView", SendMessageOptions.DontRequireReceiver);
    }

    public void OnChildChangeTerritoryTab(int tabid)
    {
        if (this.selectTerritoryTab != tabid)
        {
            // The guard has no effect, because assigning an equal value changes nothing.
            this.selectTerritoryTab = tabid;
        }

        this.SetActtiveTerritoryId();
        if (this.CallTerritoryChange != null)
            this.CallTerritoryChange();

        this.transform.BroadcastMessage("MSG_InitView", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// ユーザー情報表示指示.
    /// </summary>	
    public void OnChildShowUserInfo(PartsRootRankingListItem data)
    {
        var p = PopupManager.Instance.GetParam<UserInfoDetailPopupParam>();
        p.Mode = UserInfoDetailPopup.eMode.Normal;
        p.UserInfo = data.RankData;
        p.SupportCharacterLevel = 1;//ランキングではないので1固定
        p.MainCharacterSkillLevel = 1;//ランキングではないので1固定
        PopupManager.Instance.Show<UserInfoDetailPopup>(p, false);
    }
    #endregion Update

    #region props.
    /// <summary>
    /// 本来のTerritoryID.
    /// </summary>
    public int MainTerritoryId
    {
        get
        {
            // Returns the ranking's territory id only if that territory exists in master data, and
            // 0 otherwise.
            var data = SingletonBase<Data.MasterData>.Instance.GetRankingDatesData(this.rankingId);
            if (data == null) return 0;

            var terrdata = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(data.territory_id);
            if (terrdata == null) return 0;

            return data.territory_id;
        }
    }

    /// <summary>
    /// グレード.
    /// </summary>
    public int Grade
    {
        get
        {
            return SingletonBase<Data.UserData>.Instance.GradeId;
        }
    }

    /// <summary>
    /// 選択中のエリアID.
    /// </summary>
    public int SelectArea
    {
        get
        {
            return this.selectArea;
        }
    }
    /// <summary>
    /// 選択中のタブ数.
    /// </summary>
    public int SelectActiveTerritoryTab
    {
        get
        {
            return this.selectTerritoryTab;
        }
    }
    /// <summary>
    /// 選択中のスキル名.
    /// </summary>
    public string SelectActiveTerritorySkill
    {
        get
        {
            var msdat = SingletonBase<Data.MasterData>.Instance;
            // The skill is built at level 1, only to read its name.
            var skill = new Network.Api.DataModel.Skill(msdat.GetTerritoriesData(this.selectTerritoryId).skill_id, 1);
            return skill.SkillData.name;
        }
    }
    /// <summary>
    /// 選択中のID.
    /// </summary>
    public int SelectTerritoryId
    {
        get
        {
            return this.selectTerritoryId;
        }
    }
    /// <summary>
    /// 期間表示.
    /// </summary>
    public string RankingRimitDate
    {
        get
        {
            var range = SingletonBase<Data.MasterData>.Instance.GetRankingDatesData(this.rankingId);
            if (range != null)
            {
                DateTime endTime = Network.Utils.MysqlDateTime2DateTime(range.effective_period_to);
                // DateTime.MinValue marks a period end that could not be parsed, and it shows as
                // an empty string.
                if (endTime.Equals(DateTime.MinValue))
                {
                    // 正常に開始・終了時間が取得できなかった
                    return string.Empty;
                }
                // Formats the end as month/day and hour:minute, followed by the literal suffix まで.
                return endTime.ToString("MM/dd HH:mmまで");
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// ランキングリストかどうか.
    /// </summary>
    public bool IsLankingList
    {
        get
        {
            RankingMenuInfo info = null;
            // True only when the selected territory is cached and has at least one ranker.
            if (this.RakingList.TryGetValue(this.selectTerritoryId, out info))
            {
                if (info.rank.ranker.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    #endregion props.
}
