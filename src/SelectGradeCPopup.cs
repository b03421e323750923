/*
 * Shows a difficulty picker for one stage, with rows running from rank 4 down to rank 1. A rank is
 * locked according to the clear bits of the stage's starting territory. Setup fills in the stage
 * title, the event flag of each row and the lock styling, and rewires locked rows to a notice
 * popup. OnTouchDifficulty maps a pressed row back to its rank and event flag for the caller's
 * callback. A banner prefab is loaded from an asset bundle when the component starts.
 */
using UnityEngine;
using System;
using System.Collections;

public class SelectGradeCPopupParam : PopupParamBase
{
    // ----------------------------------------
    // コンストラクタ
    public SelectGradeCPopupParam()
    {
    }

    /** ステージＩＤ */
    public int StageID { get; set; }
    /** 閉じるボタンが押されてコールバック */
    public Action CallbackCloseBtn { get; set; }
    /** 難易度ボタンが押されてコールバック */
    public Action<int, bool> CallbackDifficultyBtn { get; set; }

    /// <summary>
    /// Resets the stage ID to 0 and both callbacks to null.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        this.StageID = 0;
        this.CallbackCloseBtn = null;
        this.CallbackDifficultyBtn = null;
    }
}


public class SelectGradeCPopup : PopupBase
{
    // ----------------------------------------

    /** ステージ名 */
    [SerializeField]
    private UILabel m_uiStageName;
    /** 背景 */
    [SerializeField]
    private UISprite[] m_uiDifficultyBG;
    /** 消費フレンド石 */
    [SerializeField]
    private UILabel[] m_uiDifficultyCosts;
    /** 難易度はイベントか？ */
    private bool[] m_uiDifficultyIsEvents;
    /** イベント協力度 */
    [SerializeField]
    private UILabel[] m_uiDifficultyEventPotencys;
    /** イベント残り時間 */
    [SerializeField]
    private UILabel[] m_uiDifficultyEventLeftTimes;
    /** 報酬GameObject */
    [SerializeField]
    private GameObject[] m_uiDifficultyRewards;
    /** 注意 */
    [SerializeField]
    private UILabel m_uiText;

    /** 閉じるボタンが押されてコールバック */
    private Action m_callbackCloseBtn = null;
    /** 難易度ボタンが押されてコールバック */
    private Action<int, bool> m_callbackDifficultyBtn = null;

    // ----------------------------------------

    /** セットアップ */
    public override void Setup(PopupParamBase param)
    {
        SelectGradeCPopupParam param_my = param as SelectGradeCPopupParam;
        // Sized from the potency labels, while the loop below runs over the cost labels; every
        // serialized row array must therefore hold at least as many entries as
        // m_uiDifficultyCosts.
        m_uiDifficultyIsEvents = new bool[m_uiDifficultyEventPotencys.Length];

        // ステージ名
        UIUtil.SetStagetName(ref m_uiStageName, param_my.StageID);
        // SetStagetName fills the label first, and its text is then wrapped by master message 64,
        // used as a format string.
        string message = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(64), m_uiStageName.text);
        m_uiStageName.text = message;
		string txt = message;
		m_uiStageName.text = txt;
        // 各難易度
        for (int i = 0; i < m_uiDifficultyCosts.Length; i++)
        {
            // 消費フレンド石
            int start_territory_id = Data.MasterData.Instance.StagesDatas[param_my.StageID].start_territory_id;
            // Looked up again on each pass from the stage's start territory. When the player has
            // no record, a newly built Territory is used, so the lock test reads that object's
            // clear_status.
            Network.Api.DataModel.Territory territory = Data.UserData.Instance.Territory.GetData(start_territory_id);
            if (territory == null)
            {
                territory = new Network.Api.DataModel.Territory();
            }
            // Row i shows rank 4 - i, so row 0 is rank 4 and row 3 is rank 1. Rank 1 and below are
            // always open; a rank r above 1 opens when clear_status shifted right by r - 2 is
            // positive. With clear_status 3, rank 2 (3) and rank 3 (1) open, and rank 4 (0) stays
            // locked.
            int rank = (4 - i);
            bool isClear = false;
            if (rank <= 1)
            {
                isClear = true;
            }
            else
            {
                isClear = ((territory.clear_status >> (rank - 2)) > 0);     // 1クリアしていればHARDを解放
            }

            m_uiDifficultyIsEvents[i] = false;
            // Event state is looked up by stage and rank; with no control data the row is not an
            // event.
            Data.StageEventControlsData stageEventControlsData = SingletonBase<Data.MasterData>.Instance.GetStageEventControlsData(param_my.StageID, rank);
            if (stageEventControlsData != null)
            {
                m_uiDifficultyIsEvents[i] = stageEventControlsData.IsActive();
            }

            // The cost is fixed at 0, so each cost label shows "0".
            int cost = 0;
            m_uiDifficultyEventPotencys[i].text = string.Empty;
            m_uiDifficultyEventLeftTimes[i].text = string.Empty;

            m_uiDifficultyCosts[i].text = cost.ToString();

            // Locked rows are grayed out and get a lock animation. Their onClick list is cleared
            // before OnGrayButtonClick is added, so this button no longer runs its earlier
            // handlers.
            if (isClear == false)
            {
                m_uiDifficultyBG[i].spriteName = "label_lock";
                Transform parent = m_uiDifficultyBG[i].transform.parent;

                UILabel uiLabelTitle = parent.FindChild("title").GetComponent<UILabel>();
                uiLabelTitle.effectColor = Color.black;
                uiLabelTitle.gradientTop = Color.gray;
                uiLabelTitle.gradientBottom = Color.gray;

                parent.FindChild("font_cost").GetComponent<UIWidget>().color = Color.gray;
                parent.FindChild("i_heart").GetComponent<UIWidget>().color = Color.gray;
                parent.FindChild("font_kakeru").GetComponent<UIWidget>().color = Color.gray;

                m_uiDifficultyEventPotencys[i].color = Color.gray;
                m_uiDifficultyEventPotencys[i].effectColor = Color.clear;
                m_uiDifficultyEventLeftTimes[i].color = Color.gray;

                m_uiDifficultyCosts[i].color = Color.gray;

                StartCoroutine(keyAnimationWait(parent.FindChild("i_Lock").gameObject));

                // クリックイベント追加
                EventDelegate evntDelegate = new EventDelegate(this, "OnGrayButtonClick");
                UIButton uiButton = parent.GetComponent<UIButton>();
                uiButton.onClick.Clear();
                uiButton.onClick.Add(evntDelegate);
            }
        }

        // Callbacks are copied after the loop; either may be null, and both touch handlers check
        // for that.
        m_callbackCloseBtn = param_my.CallbackCloseBtn;
        m_callbackDifficultyBtn = param_my.CallbackDifficultyBtn;

        if (m_uiText != null)
        {
            // 戻っても再セット可能
			m_uiText.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(66);
        }
    }

    /// <summary>
    /// Shows the lock icon at once, then waits until PopupManager stops transitioning plus a random
    /// delay of 0 to 0.1 seconds, so the lock animations of several rows start slightly apart.
    /// </summary>
    private IEnumerator keyAnimationWait(GameObject obj)
    {
        obj.SetActive(true);
        while (PopupManager.Instance.IsTranslating())
        {
            yield return null;
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.1f));
        obj.GetComponent<Animation>().Play();
    }

    private IEnumerator RewardLoadCoroutine(int index, Data.StageRewardData reward, int clear_status, bool isClear)
    {
        // Nothing is shown when reward is null or reward_value_2 is 0 or less.
        if (reward == null)
        {
            yield break;
        }
        if (reward.reward_value_2 <= 0)
        {
            yield break;
        }

        Transform parent = m_uiDifficultyRewards[index].transform;
        parent.gameObject.SetActive(true);

        // アイコン
        Icon.Icon icon = parent.FindChild("icon").GetComponent<Icon.Icon>();
        icon.Initialize(Icon.Category.Item, reward.reward_value_1, Icon.Size.S, 3);
        // Waits for the icon to finish loading before the clear-state styling is applied to it.
        while (icon.Loading == true)
        {
            yield return null;
        }

        // Here index maps to rank 3 - index. Index 0 tests bit 8 (1 << 3) of clear_status and
        // index 3 tests bit 1. A zero bit shows the uncleared bonus with its xN count, and a set
        // bit shows the cleared mark and grays the icon.
        int rank = (4 - (index + 1));
        bool isLwBonus = ((clear_status & (1 << rank)) == 0);

        if (isLwBonus)
        {
            parent.FindChild("noclear").gameObject.SetActive(true);
            UILabel textNoClear = parent.FindChild("noclear/text").GetComponent<UILabel>();
            UILabel valueNoClear = parent.FindChild("noclear/value").GetComponent<UILabel>();
            valueNoClear.text = "x" + reward.reward_value_2;

            // The uncleared bonus is also grayed out when the row is locked.
            if (isClear == false)
            {
                icon.IconSprite.color = Color.gray;
                textNoClear.color = Color.gray;
                valueNoClear.color = Color.gray;
            }
        }
        else
        {
            parent.FindChild("clear").gameObject.SetActive(true);
            icon.IconSprite.color = Color.gray;
        }
    }

    public void OnTouchClose()
    {
        if (m_callbackCloseBtn != null)
        {
            m_callbackCloseBtn();
        }
    }

    public void OnTouchDifficulty(GameObject objBtn)
    {
        // If objBtn matches no cost label, the caller still receives difficulty 2 with isEvent
        // false.
        int difficulty = 2;
        bool isEvent = false;
        for (int i = 0; i < m_uiDifficultyCosts.Length; i++)
        {
            // Rows are recognised by their cost label GameObject, and row i reports difficulty 4 -
            // i, as in Setup.
            if (m_uiDifficultyCosts[i].gameObject == objBtn)
            {
                difficulty = (4 - i);
                isEvent = m_uiDifficultyIsEvents[i];
                break;
            }
        }
        if (m_callbackDifficultyBtn != null)
        {
            m_callbackDifficultyBtn(difficulty, isEvent);
        }
    }

    public void OnGrayButtonClick()
    {
        // グレー表示
        Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
        param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(318);
        param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(319);
        param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
        // OK only hides the notice; the difficulty callback is not called.
        param.CallbackBtn = () =>
        {
            PopupManager.Instance.Hide();
        };
        PopupManager.Instance.ShowPut<Common1ButtonPopup>(param);
    }

    #region バナー用

    // Use this for initialization
    void Start()
    {
        // Runs the banner load as a coroutine, so the popup does not wait for it.
        StartCoroutine(BannerLoadCoroutine());
    }

    private IEnumerator BannerLoadCoroutine()
    {
        string bannerDir = "UIs/Banners";
        bannerDir += "/";

        string assetName = "banner_SelectGradeCPopup";
        // Each load returns a handle that is polled once per frame until IsReady.
        ResourceHandle<AssetBundleResource> bundle = ResourceManager.Instance.LoadAssetBundle(bannerDir);
        while (!bundle.IsReady) { yield return null; }

        ResourceHandle<AssetResource> asset = ResourceManager.Instance.LoadAsset(bundle, assetName, typeof(GameObject), ResourceLoadMode.Immediate, assetName);
        while (!asset.IsReady) { yield return null; }

        // The bundle is unloaded with false once the asset is ready, before instantiation; the
        // asset handle is released only after Instantiate has used it.
        ResourceManager.Instance.UnloadAssetBundle(bundle, false);

        GameObject obj = ResourceManager.Instance.Instantiate(asset) as GameObject;
        // Passing false keeps the banner's local position, rotation and scale relative to
        // banner_pos.
        obj.transform.SetParent(transform.FindChild("banner_pos"), false);

        ResourceManager.Instance.ReleaseAsset(asset);
    }

    #endregion
}
