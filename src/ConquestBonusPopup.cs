/*
 * Builds a two-tab popup of daily conquest bonuses. One tab lists castle bonuses worked out from
 * the player's held territories and their main characters. The other lists area bonuses, each
 * marked by whether every territory of that area is held. Setup fills both tabs up front, then
 * calls OnTouchSwitchDisplay with Mode at None, which opens the castle tab. Each tab stacks
 * instantiated prefab blocks under its root: setRewardBlock lays out one titled block and returns
 * where the next block starts. ScrollBarReset resets each scroll view one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Api;
using Network.Api.DataModel;
using Data.Extensions;

public class ConquestBonusPopup : PopupBase
{
    [SerializeField] private UILabel m_uiTitle;
    [SerializeField] private UILabel m_uiInfo;

    [SerializeField] private GameObject CastleBonusGroup;
    [SerializeField] private GameObject AreaBonusGroup;

    [SerializeField] private GameObject CastleBonusRoot;
    [SerializeField] private GameObject AreaBonusRoot;

    [SerializeField] private UISprite CastleTab;
    [SerializeField] private UISprite AreaTab;

    [SerializeField] private GameObject DescriptionBlock;
    [SerializeField] private GameObject BonusNoneBlock;
    [SerializeField] private GameObject BonusBlock;
    [SerializeField] private GameObject BonusItem;

    /// <summary>
    /// None exists only between Setup and the first OnTouchSwitchDisplay call; after that the mode
    /// follows the visible tab.
    /// </summary>
    private enum eMode
    {
        None = 0,
        Castle,
        Area,
    }

    private eMode Mode { get; set; }

    private ConquestBonusPopupParam Param { get; set; }

    /// <summary>
    /// Expects a ConquestBonusPopupParam; with any other type, Param is null and OnTouchClose
    /// throws when it reads the callback.
    /// </summary>
    public override void Setup(PopupParamBase param)
    {
        Param = param as ConquestBonusPopupParam;

        m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(323);
        m_uiInfo.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(324);

        // Mode must be None before the call below, so the castle branch is taken without
        // consulting UIButton.current.
        Mode = eMode.None;

        CastleListViewSet();
        AreaListViewSet();

        OnTouchSwitchDisplay();
    }

    /// <summary>
    /// Hides the popup first, then invokes the optional close callback.
    /// </summary>
    public void OnTouchClose()
    {
        PopupManager.Instance.Hide();
        if (Param.CallbackClose != null)
        {
            Param.CallbackClose();
        }
    }

    /// <summary>
    /// Both tab buttons call this and are told apart by comparing UIButton.current's name with each
    /// tab sprite's parent name. Pressing the tab that is already active matches neither branch and
    /// changes nothing. Because &amp;&amp; binds tighter than ||, the None case never reads
    /// UIButton.current.
    /// </summary>
    public void OnTouchSwitchDisplay()
    {
        if (Mode == eMode.Area && UIButton.current.name == CastleTab.transform.parent.name || Mode == eMode.None)
        {
            AreaBonusRoot.transform.parent.GetComponent<UIScrollView>().ResetPosition();

            Mode = eMode.Castle;

            CastleBonusGroup.SetActive(true);
            CastleTab.spriteName = "tab1";

            AreaBonusGroup.SetActive(false);
            AreaTab.spriteName = "tab2";
        }
        else if (Mode == eMode.Castle && UIButton.current.name == AreaTab.transform.parent.name)
        {
            CastleBonusRoot.transform.parent.GetComponent<UIScrollView>().ResetPosition();

            Mode = eMode.Area;

            CastleBonusGroup.SetActive(false);
            CastleTab.spriteName = "tab2";

            AreaBonusGroup.SetActive(true);
            AreaTab.spriteName = "tab1";
        }
    }

    /// <summary>
    /// Counts held territories (ranking above zero, status zero) and adds a stat bonus for each
    /// one's main character: (rarity − 2) × 10 plus level / 10. A rarity-4, level-35 character adds
    /// 20 + 3.5 = 23.5, and two of them give 47, which is floored into bonus_add. The master bonus
    /// for that territory count plus bonus_add gives the shown total percent.
    /// </summary>
    private void CastleListViewSet()
    {
        // Vertical offset that puts the reward block below the description block; the no-bonus
        // block uses 174.
        int YPos = 164;

        int totalRare = 0;
        int totalLv = 0;
        int totalStat = 0;
        float bonusStat = 0;

        int conquest_count = 0;
        foreach (Territory territory in SingletonBase<Data.UserData>.Instance.Territory.DataList)
        {
            if (territory.ranking > 0 && territory.status == 0)
            {
                conquest_count += 1;
                if (territory.main_character != null)
                {
                    bonusStat += ((float)territory.main_character.BaseData.rarity - 2f) * 10;
                    bonusStat += territory.main_character.level / 10.0f;

                    totalRare += territory.main_character.BaseData.rarity;
                    totalLv += territory.main_character.level;
                }
            }
        }

        // Looked up by the number of held territories; a null result switches to the no-bonus
        // block below.
        Data.CastleConquestDailyBonusData cst = SingletonBase<Data.MasterData>.Instance.GetCastleConquestDailyBonusDatas(conquest_count);
        int bonus_add = (int)Mathf.Floor(bonusStat);

        Transform t = (Instantiate(DescriptionBlock) as GameObject).transform;
        t.SetParent(CastleBonusRoot.transform, false);

        t.FindChild("Title").GetComponent<UILabel>().text = "[b]" + SingletonBase<Data.MasterData>.Instance.GetMessagText(327) + "[/b]";

        t.FindChild("RareTotal/Value").GetComponent<UILabel>().text = totalRare.ToString();
        t.FindChild("LvTotal/Value").GetComponent<UILabel>().text = totalLv.ToString();
        t.FindChild("ConquestNum/Value").GetComponent<UILabel>().text = conquest_count.ToString();

        if (cst != null)
        {
            t.FindChild("Total/Value").GetComponent<UILabel>().text = "[b]" + (cst.percent + bonus_add) + "%[/b]";

            List<Data.ConquestDailyBonusRewardsData> rewards = SingletonBase<Data.MasterData>.Instance.GetConquestDailyBonusRewardsDatas(cst.bonus_id);
            if (rewards != null)
            {
                string block_title = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(328), cst.name);
                block_title = "[007f00]" + block_title + "[-]";

                // The castle tab holds a single block, so the returned next position is not used.
                setRewardBlock(CastleBonusRoot, block_title, rewards, cst.percent + bonus_add, YPos);
            }
        }
        else
        {
            YPos += 10;

            Transform t1 = (Instantiate(BonusNoneBlock) as GameObject).transform;
            t1.SetParent(CastleBonusRoot.transform, false);
            t1.localPosition += Vector3.down * YPos;

            NGUITools.AddWidgetCollider(t1.gameObject);

            t1.FindChild("Title").GetComponent<UILabel>().text = "[b]" + SingletonBase<Data.MasterData>.Instance.GetMessagText(332) + "[/b]";
            t1.FindChild("Message").GetComponent<UILabel>().text = SingletonBase<Data.MasterData>.Instance.GetMessagText(331);

            Icon.Icon icon = null;
            // Fills the four fixed nodes Icon14Node to Icon17Node, each initialized with type 7
            // and its own index as value.
            for (int i = 0; i < 4; i++)
            {
                int Value1 = 14 + i;
                icon = t1.transform.FindChild("Icon" + Value1 + "Node").GetComponent<Icon.Icon>();
                icon.Initialize(7, Value1, Icon.Size.S, 10);
            }
        }

        StartCoroutine(ScrollBarReset(CastleBonusRoot.transform.parent.GetComponent<UIScrollView>()));
    }

    /// <summary>
    /// Groups master territories by area_id in the dictionary's enumeration order. An area counts
    /// as complete only if every one of its territories has user data with ranking above zero and
    /// status zero. Each area with bonus data and rewards then gets a block, and each returned
    /// position is fed into the next call to stack them. Complete and incomplete areas get
    /// different messages and color tags.
    /// </summary>
    private void AreaListViewSet()
    {
        int YPos = 0;

        Dictionary<int, Data.TerritoriesData> territoriesDatas = SingletonBase<Data.MasterData>.Instance.TerritoriesDatas;
        List<int> id_list = new List<int>();
        Dictionary<int, bool> stat_list = new Dictionary<int, bool>();
        foreach (KeyValuePair<int, Data.TerritoriesData> kvp in territoriesDatas)
        {
            int areaID = kvp.Value.area_id;
            // The first sighting of an area starts it as complete; later territories can only
            // clear the flag.
            if (!id_list.Contains(areaID))
            {
                id_list.Add(kvp.Value.area_id);
                stat_list.Add(areaID, true);
            }

            Territory tData = SingletonBase<Data.UserData>.Instance.GetTerritoryData(kvp.Value.id);
            if (tData == null || tData.ranking <= 0 || tData.status != 0)
            {
                stat_list[areaID] = false;
            }
        }

        foreach (int areaID in id_list)
        {
            Data.AreaConquestDailyBonusData ard = SingletonBase<Data.MasterData>.Instance.GetAreaConquestDailyBonusDatas(areaID);
            if (ard != null)
            {
                List<Data.ConquestDailyBonusRewardsData> rewards = SingletonBase<Data.MasterData>.Instance.GetConquestDailyBonusRewardsDatas(ard.bonus_id);
                if(rewards != null)
                {
                    string block_title = string.Empty;
                    if (stat_list[areaID])
                    {
                        block_title = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(330), ard.name);
                        block_title = "[007f00]" + block_title + "[-]";
                    }
                    else
                    {
                        block_title = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(329), ard.name);
                        block_title = "[808080]" + block_title + "[-]";
                    }
                    
                    YPos = setRewardBlock(AreaBonusRoot, block_title, rewards, ard.percent, YPos);
                }
            }
        }

        StartCoroutine(ScrollBarReset(AreaBonusRoot.transform.parent.GetComponent<UIScrollView>()));
    }

    /// <summary>
    /// Instantiates one block under root at blockPos, adds one item row per reward, sizes the block
    /// to fit and returns blockPos plus that height as the start of the next block. The height is
    /// 48 for the title, 86 per reward and 10 of bottom margin. With three rewards that is 48 + 258
    /// + 10 = 316, so a block placed at 0 returns 316.
    /// </summary>
    private int setRewardBlock(GameObject root, string title, List<Data.ConquestDailyBonusRewardsData> rewards, int percent, int blockPos = 0)
    {
        int numPos = 0;
        int UnderWindow = 10;
        int ItemBlockHeight = 86;
        int BlockTitleYPos = 48;

        // ブロックの生成
        GameObject block = Instantiate(BonusBlock) as GameObject;
        block.transform.SetParent(root.transform, false);
        block.transform.localPosition += Vector3.down * blockPos;

        // ブロック基底の取得
        UIWidget w = block.transform.GetComponent<UIWidget>();

        // ブロックタイトルまで++
        w.transform.FindChild("Label").GetComponent<UILabel>().text = "[b]" + title + "[/b]";

        numPos += BlockTitleYPos;

        // 報酬の枠のループ
        GameObject last = null;
        foreach (Data.ConquestDailyBonusRewardsData elem in rewards)
        {
            last = Instantiate(BonusItem) as GameObject;
            last.transform.SetParent(w.transform, false);
            // Rows are placed by their center, half an item height below the running offset.
            last.transform.localPosition += Vector3.down * (numPos + ItemBlockHeight / 2);

            numPos += ItemBlockHeight;

            // 各パーツの取得
            Icon.Icon rewardIcon = last.transform.FindChild("IconNode").GetComponent<Icon.Icon>();
            UILabel rewardText1 = last.transform.FindChild("text_name_quantity").GetComponent<UILabel>();
            UILabel rewardText2 = last.transform.FindChild("text_description").GetComponent<UILabel>();

            // Scales the base amount by percent with integer division, which truncates: 250 at 57%
            // gives 142, and 5 at 30% gives 1.
            int value = elem.reward_value_2 * percent / 100;

            // アイコン、テキストの取得
            rewardIcon.Initialize(elem.reward_type, elem.reward_value_1, Icon.Size.S, 10);
            rewardText1.text = UIUtil.GetRewardName(elem.reward_type, elem.reward_value_1) + " x " + value.ToString();
            rewardText1.text += DataUtil.GetItemUnitName(elem.reward_value_1, elem.reward_type);
            rewardText2.text = UIUtil.GetRewardDescription(elem.reward_type, elem.reward_value_1);
        }

        // 格報酬の間に敷く下線を消す
        if (last != null)
        {
            last.transform.FindChild("img_line").gameObject.SetActive(false);
        }

        // 間隔の足をす
        numPos += UnderWindow;

        // Area blocks are 16 narrower than the prefab width; castle blocks keep that width.
        if (root == AreaBonusRoot)
        {
            w.width -= 16;
        }
        w.height = numPos;

        // Added after the height is set, so the collider matches the final block size.
        NGUITools.AddWidgetCollider(w.gameObject);

        return blockPos += w.height;
    }

    /// <summary>
    /// Waits one frame before resetting, so the scroll view measures the blocks instantiated during
    /// the current frame.
    /// </summary>
    private IEnumerator ScrollBarReset(UIScrollView scrollView)
    {
        yield return null;
        scrollView.ResetPosition();
    }
}
