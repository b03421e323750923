/*
 * Shows a four-page catalogue of every character in the master data, separating the ones the user
 * owns from placeholders for the ones they don't. OnStart builds the character list in id order
 * and two lookups derived from it. Setup creates one list item per root slot from that list and
 * fills in the completion labels. Every frame, Update notices which page is centred, lights its
 * indicator and marks the new characters on that page as seen. A sort button re-sorts the shared
 * list, destroys the items and rebuilds them. Close and OK run caller callbacks, plus a fade-out
 * callback when the selected character has changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Network;
using Network.Api.DataModel;

/// <summary>
/// Setup reads Param, nyankoAllData and the two lookups, all of which OnStart creates, so it relies
/// on OnStart having run first.
/// </summary>
public class NyankoBookPopup : PopupBase
{
	/// <summary>
	/// These sort buttons have their normalSprite reset to the base sprite and the active one set
	/// to blue in SortDataList; SpriteSortKind shows the icon of the active key.
	/// </summary>
	[SerializeField] private UIButton ButtonGet;
	[SerializeField] private UIButton ButtonRank;
	[SerializeField] private UIButton ButtonElement;
	[SerializeField] private UIButton ButtonAttack;
	[SerializeField] private UIButton ButtonJump;
	[SerializeField] private UIButton ButtonHealth;
	[SerializeField] private UIButton ButtonID;
	[SerializeField] private UIButton ButtonScore;
	[SerializeField] private UISprite SpriteSortKind;

    /// <summary>
    /// The four pages of the book; Update and the previous/next handlers compare
    /// m_uiCenter.centeredObject against these references.
    /// </summary>
    [SerializeField] private GameObject m_objWindow1;           // 1ページ
    [SerializeField] private GameObject m_objWindow2;           // 2ページ
    [SerializeField] private GameObject m_objWindow3;           // 3ページ
    [SerializeField] private GameObject m_objWindow4;           // 4ページ
    /// <summary>
    /// Each page has an ON/OFF sprite pair. TurnLights enables exactly one ON sprite, and Update
    /// uses that ON flag to tell whether a page has already been handled.
    /// </summary>
    [SerializeField] private UISprite   m_uiWindow1LightOn;     // 1ページ用ライト ON
    [SerializeField] private UISprite   m_uiWindow1LightOff;    // 1ページ用ライト OFF
    [SerializeField] private UISprite   m_uiWindow2LightOn;     // 2ページ用ライト ON
    [SerializeField] private UISprite   m_uiWindow2LightOff;    // 2ページ用ライト OFF
    [SerializeField] private UISprite   m_uiWindow3LightOn;     // 3ページ用ライト ON
    [SerializeField] private UISprite   m_uiWindow3LightOff;    // 3ページ用ライト OFF
    [SerializeField] private UISprite   m_uiWindow4LightOn;     // 4ページ用ライト ON
    [SerializeField] private UISprite   m_uiWindow4LightOff;    // 4ページ用ライト OFF
    /// <summary>
    /// Centres one page at a time; its centeredObject is polled every frame in Update.
    /// </summary>
    [SerializeField] private UICenterOnChild m_uiCenter;
    [SerializeField] private UILabel     m_comleteRate;         // 図鑑達成率
    [SerializeField] private UILabel     m_hasNynakoNum;        // 持っているにゃんこの数
    [SerializeField] private UILabel     m_allNyankoNum;        // 全にゃんこの数
    /// <summary>
    /// Slot i receives nyankoAllData[i]; slots past the end of the data stay empty, and each slot's
    /// grandparent name is recorded in nyankoWindowList.
    /// </summary>
    [SerializeField] private List<GameObject> m_nyankoRootList; // にゃんこのリスト
    [SerializeField] private GameObject  m_listItemPref;        // にゃんこ用リストアイテム

	/// <summary>
	/// The initial state is Desc/Rank, but nothing is sorted by it at start (OnStart sorts by id).
	/// The first Rank tap therefore sees the same key with Desc and switches to Asc.
	/// </summary>
	private UIDef.SortOrder m_sortOrder = UIDef.SortOrder.Desc;
	private UIDef.SortKey m_sortKey = UIDef.SortKey.Rank;

    /// <summary>
    /// Selects which page's light TurnLights switches on.
    /// </summary>
    private enum ePage
    {
        First,
        Second,
        Third,
        Fourth,
    }

    /// <summary>
    /// Holds one entry per master record: the user's own record when owned, otherwise a
    /// placeholder. Its order is the slot order, and sorting reorders it in place.
    /// </summary>
    private List<MainCharacter>             nyankoAllData;      // 全にゃんこ情報
    /// <summary>
    /// This one list instance is handed to every item, so items see it refilled in the current sort
    /// order on each rebuild.
    /// </summary>
    private List<int>                       hasNyankoIdList;    // 持っているにゃんこのIDリスト
    /// <summary>
    /// Maps a character id to the name of the object two levels above its slot; it is handed to
    /// every item.
    /// </summary>
    private Dictionary<int, string>         nyankoWindowList;   // にゃんこが含まれる本のウィンドウのリスト
    /// <summary>
    /// A snapshot taken in OnAwake; the close and OK handlers compare it with the current selection
    /// to decide whether to fire CallbackFadeout.
    /// </summary>
    private int                             currentShutsujinId; // 現在出陣しているにゃんこ ("閉じるボタン"と"決定ボタン"でウィンドウ消えるの共通化の為使用)

    /// <summary>
    /// OnStart replaces this with a fresh instance, and Setup then copies the caller's callbacks
    /// into it.
    /// </summary>
    public NyankoBookPopupParam Param { get; set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        // Every light starts off, so whichever page is centred first looks unlit to Update, which
        // then lights it and clears its new flags.
        m_uiWindow1LightOn.enabled  = false;
        m_uiWindow1LightOff.enabled = false;
        m_uiWindow2LightOn.enabled  = false;
        m_uiWindow2LightOff.enabled = false;
        m_uiWindow3LightOn.enabled  = false;
        m_uiWindow3LightOff.enabled = false;
        m_uiWindow4LightOn.enabled  = false;
        m_uiWindow4LightOff.enabled = false;

        // Captured before any change can be made in this popup, so it reflects the selection at
        // the moment the popup opened.
        currentShutsujinId = UserData.Instance.SelectedNyankoData.main_character_id;    // 現在出陣しているにゃんこ
    }

    protected override void OnStart()
	{
		Initialize();

        Param = new NyankoBookPopupParam();

        nyankoAllData       = new List<MainCharacter>();
        hasNyankoIdList     = new List<int>();
        nyankoWindowList    = new Dictionary<int, string>();

        // 全にゃんこ情報取得
        foreach (KeyValuePair<string, NyankoDamaBaseData> kvp in MasterData.Instance.NyankoDamaBaseDatas)
        {
            // 持っている
            if (hasNyanko(int.Parse(kvp.Value.id)))
            {
                // Owned characters use the user's own record, so is_new, levels and created_at
                // come from user data.
                nyankoAllData.Add(UserData.Instance.GetMainCharacter(int.Parse(kvp.Value.id)));
                hasNyankoIdList.Add(int.Parse(kvp.Value.id));
            }
            // 持っていない
            else
            {
                // Unowned characters get a record built from fixed arguments, with is_new forced
                // to false so they never show as new.
                MainCharacter data              = DataUtil.CreateMainCharaData(int.Parse(kvp.Value.id), 1, 1, 0, 1, 0, 1, 0);
                data.is_new                     = false;
                nyankoAllData.Add(data);
            }
        }

        // IDでソート
        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
        {
            // Subtracting the ids gives ascending order: ids 3 and 7 give -4, so 3 comes first.
            return a.main_character_id - b.main_character_id;
        });

        // Rebuilds the owned-id list in sorted order (replacing the entries added above) and fills
        // the id-to-window map.
        SetHasNyankoIdList(nyankoAllData);
	}

    // ポップアップに渡せられたパラメータよりセットアップを行う
	public override void Setup(PopupParamBase param)
    {
        // Any parameter that is not a NyankoBookPopupParam makes setupParam null, and the next
        // line then throws.
        NyankoBookPopupParam setupParam = param as NyankoBookPopupParam;

        Param.CallbackCloseBtn  = setupParam.CallbackCloseBtn;
        Param.CallbackOKBtn     = setupParam.CallbackOKBtn;
        Param.CallbackFadeout   = setupParam.CallbackFadeout;

        // The items must exist before the labels below; both draw only on data prepared in
        // OnStart.
        SetNyankoIcon();

        // 図鑑達成率
        if (m_comleteRate != null)
        {
            int nyankoNum   = UserData.Instance.NyankoList.Count;
            int allNum      = MasterData.Instance.NyankoDamaBaseDatas.Count;
            // The format "0.0%" multiplies by 100, so 37 owned out of 120 gives 0.3083, shown as
            // "30.8%". Equal counts print a plain "100%" without a decimal.
            m_comleteRate.text = nyankoNum != allNum ? ((double)nyankoNum / (double)allNum).ToString("0.0%") : 100.ToString() + "%";
        }
        // 持っているにゃんこの数
        if (m_hasNynakoNum != null)
        {
            m_hasNynakoNum.text = UserData.Instance.NyankoList.Count.ToString();
        }
        // 全にゃんこの数
        if (m_allNyankoNum != null)
        {
            m_allNyankoNum.text = MasterData.Instance.NyankoDamaBaseDatas.Count.ToString();
        }
    }

    // トランジションの終了時に呼び出されます。
    protected override void OnFinishedTranslateAppear()
    {
        base.OnFinishedTranslateAppear();

        // チュートリアル用ポップアップ
        TutorialManager iTutorialMgr = TutorialManager.getInstance();
        if (iTutorialMgr != null)
        {
            // When a tutorial manager exists, the tutorial page is shown once the popup has
            // finished appearing.
            iTutorialMgr.ShowTutorialPopUp(NKBDefine.TutorialPageNo.ORGANIZE, null, true);
        }
    }

    /// <summary>
    /// The ON flag of a page's light acts as a handled marker, so TurnLights and ReedWindowNyanko
    /// run once each time a page becomes centred, not on every frame. Leaving a page turns its
    /// light off, so returning to it triggers them again. If the centred object is none of the four
    /// pages, nothing happens.
    /// </summary>
    private void Update()
    {
        // 1ページ ----------------------------------------------------------------
        if (m_uiCenter.centeredObject == m_objWindow1)
        {
            // ライト切り替え
            if (!m_uiWindow1LightOn.enabled)
            {
                TurnLights(ePage.First);
                ReedWindowNyanko(m_objWindow1);
            }
        }
        // 2ページ ----------------------------------------------------------------
        else if (m_uiCenter.centeredObject == m_objWindow2)
        {
            // ライト切り替え
            if (!m_uiWindow2LightOn.enabled)
            {
                TurnLights(ePage.Second);
                ReedWindowNyanko(m_objWindow2);
            }
        }
        // 3ページ ----------------------------------------------------------------
        else if (m_uiCenter.centeredObject == m_objWindow3)
        {
            // ライト切り替え
            if (!m_uiWindow3LightOn.enabled)
            {
                TurnLights(ePage.Third);
                ReedWindowNyanko(m_objWindow3);
            }
        }
        // 4ページ ----------------------------------------------------------------
        else if (m_uiCenter.centeredObject == m_objWindow4)
        {
            // ライト切り替え
            if (!m_uiWindow4LightOn.enabled)
            {
                TurnLights(ePage.Fourth);
                ReedWindowNyanko(m_objWindow4);
            }
        }
        // ------------------------------------------------------------------------
    }

    // リストの中にいるにゃんこ情報を取得
    private void ReedWindowNyanko(GameObject window)
    {
        // にゃんこが入っているリストのオブジェクトを取得
        Transform  itemListObj = null;
        // Each window must have a direct child named item_list; otherwise itemListObj stays null
        // and the loop below cannot iterate it.
        for (int i = 0; i < window.transform.childCount; i++)
        {
            if (window.transform.GetChild(i).name.Equals("item_list"))
            {
                itemListObj = window.transform.GetChild(i);
                break;
            }
        }

        // にゃんこ情報更新
        foreach (Transform tr in itemListObj)
        {
            // Each child of item_list is a slot; empty slots are skipped, and a filled slot's item
            // is taken as child 0.
            if (tr.transform.childCount > 0)
            {
                // New characters on the page just shown are reported to UserData through
                // LookNewNyanko, keyed by the item's id.
                NyankoBookItem nbi = tr.transform.GetChild(0).gameObject.GetComponent<NyankoBookItem>();

                // 新規にゃんこの場合
                if (nbi.IsNewNyanko())
                {
                    // 新規にゃんこフラグをfalseに
                    UserData.Instance.LookNewNyanko(nbi.GetNyankoId());
                }
            }
        }
    }

    // にゃんこをセット
    private void SetNyankoIcon()
    {
        // Items are created for min(slot count, character count) slots, pairing slot i with
        // nyankoAllData[i].
        for (int i = 0; i < m_nyankoRootList.Count; i++)
        {
            if (i < nyankoAllData.Count)
            {
                GameObject obj = null;
                obj = NGUITools.AddChild(m_nyankoRootList[i].gameObject, m_listItemPref);
                // "D2" pads to at least two digits: index 5 gives "ListItem_05", and 123 stays
                // "ListItem_123".
                obj.name = "ListItem_" + i.ToString("D2");

                NyankoBookItem nbi = obj.GetComponent<NyankoBookItem>();
                NyankoBookItemParam param = new NyankoBookItemParam();
                param.NyankoId                              = nyankoAllData[i].main_character_id;
                param.SeriesId                              = nyankoAllData[i].SeriesId;
                param.IsNewNyanko                           = nyankoAllData[i].is_new;
                // The shared list and dictionary are passed by reference, not copied, so every
                // item reads the same instances.
                param.NyankoIdList                          = hasNyankoIdList;
                param.HasNyanko                             = hasNyanko(nyankoAllData[i].main_character_id);
                param.rootWindowObjList                     = nyankoWindowList;
                // Lets an item ask the book to centre on a given transform.
                param.CallbackCenterWindow                  = (trans) =>
                {
                    m_uiCenter.CenterOn(trans);
                };
                nbi.SetUp(param);
            }
        }
    }

    // 現在持っているにゃんこか判定
    private bool hasNyanko(int nyankoId)
    {
        // 所持にゃんこのデータから該当のにゃんこを探す
        foreach (MainCharacter nyankoData in UserData.Instance.NyankoList)
        {
            // Ownership is a linear scan of the user's list, comparing main_character_id.
            if (nyankoData.main_character_id == nyankoId)
                return true;
        }
        return false;
    }

    // 持っているにゃんこのリストを作成
    private void SetHasNyankoIdList(List<MainCharacter> list)
    {
        // Both lookups are emptied so a rebuild after sorting does not keep stale entries.
        hasNyankoIdList.Clear();
        nyankoWindowList.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            // Owned ids are collected in the order of the given list, so they follow the current
            // sort.
            if (hasNyanko(list[i].main_character_id))
                hasNyankoIdList.Add(list[i].main_character_id);
        }

        // にゃんこリストのウィンドウリストをセット
        SetNyankoWindowList(list);
    }

    // にゃんこが入っているウィンドウをにゃんこごとにリストに入れる
    private void SetNyankoWindowList(List<MainCharacter> list)
    {
        nyankoWindowList.Clear();

        for (int i = 0; i < m_nyankoRootList.Count; i++)
        {
            // The guard compares against the master count, which equals nyankoAllData's count
            // because OnStart adds one entry per master record. Dictionary.Add throws if the same
            // id appears twice.
            if (i < MasterData.Instance.NyankoDamaBaseDatas.Count)
            {
                // The window name is the name of the slot's grandparent object.
                nyankoWindowList.Add(nyankoAllData[i].main_character_id, m_nyankoRootList[i].gameObject.transform.parent.parent.gameObject.name);
            }
        }
    }

    // ソート
    private void OnSort(UIDef.SortKey sortKey)
    {
        // Toggle rule: a new key starts at Desc, and the same key flips between Asc and Desc. For
        // example, starting from Rank, tapping Attack gives Desc and tapping it again gives Asc.
        if (m_sortKey != sortKey)
        {
            m_sortOrder = UIDef.SortOrder.Desc;
        }
        else if (m_sortOrder == UIDef.SortOrder.Asc)
        {
            m_sortOrder = UIDef.SortOrder.Desc;
        }
        else
        {
            m_sortOrder = UIDef.SortOrder.Asc;
        }
        m_sortKey = sortKey;

        // The data is sorted first, then the items are destroyed and rebuilt from the sorted list.
        SortDataList(m_sortOrder, m_sortKey);
        RefreshList();
    }

    private void SortDataList(UIDef.SortOrder order, UIDef.SortKey key)
    {
        if (nyankoAllData != null)
        {
            // Every button is reset to the base sprite before the active one is marked blue, so
            // only one stays highlighted.
            ButtonGet.normalSprite = "i_sort_base";
            ButtonRank.normalSprite = "i_sort_base";
            ButtonElement.normalSprite = "i_sort_base";
            ButtonAttack.normalSprite = "i_sort_base";
            ButtonJump.normalSprite = "i_sort_base";
            ButtonHealth.normalSprite = "i_sort_base";
            ButtonID.normalSprite = "i_sort_base";
            ButtonScore.normalSprite = "i_sort_base";

            switch (key)
            {
                case UIDef.SortKey.Get:
                    {
                        ButtonGet.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_nyu";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.created_at != b.created_at)
                            {
                                // Sorts by created_at and breaks ties by id in the same direction,
                                // so equal values still come out in a fixed order.
                                return order == UIDef.SortOrder.Asc ? a.created_at - b.created_at : b.created_at - a.created_at;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.Rank:
                    {
                        ButtonRank.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_rank";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.BaseData.initial_evolve != b.BaseData.initial_evolve)
                            {
                                // Subtraction gives the direction: in Desc with a=5 and b=3, the
                                // result is 3-5=-2, so a comes first.
                                return order == UIDef.SortOrder.Asc ? a.BaseData.initial_evolve - b.BaseData.initial_evolve : b.BaseData.initial_evolve - a.BaseData.initial_evolve;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.Element:
                    {
                        ButtonElement.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_zok";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.BaseData.element != b.BaseData.element)
                            {
                                return order == UIDef.SortOrder.Asc ? a.BaseData.element - b.BaseData.element : b.BaseData.element - a.BaseData.element;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.Attack:
                    {
                        ButtonAttack.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_atk";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.LvData.attack != b.LvData.attack)
                            {
                                return order == UIDef.SortOrder.Asc ? a.LvData.attack - b.LvData.attack : b.LvData.attack - a.LvData.attack;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.Defence:
                    {
                        // The Defence key highlights ButtonJump and sorts by LvData.jump.
                        ButtonJump.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_chou";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.LvData.jump != b.LvData.jump)
                            {
                                return order == UIDef.SortOrder.Asc ? a.LvData.jump - b.LvData.jump : b.LvData.jump - a.LvData.jump;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.Health:
                    {
                        ButtonHealth.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_power";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            if (a.LvData.hp != b.LvData.hp)
                            {
                                return order == UIDef.SortOrder.Asc ? a.LvData.hp - b.LvData.hp : b.LvData.hp - a.LvData.hp;
                            }
                            else
                            {
                                return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                            }
                        });
                    }
                    break;
                case UIDef.SortKey.ID:
                    {
                        ButtonID.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_id";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            // Ids are compared alone here; the other keys fall back to this same
                            // id comparison to break ties.
                            return order == UIDef.SortOrder.Asc ? a.main_character_id - b.main_character_id : b.main_character_id - a.main_character_id;
                        });
                    }
                    break;
                case UIDef.SortKey.Luck:
                    {
                        ButtonScore.normalSprite = "i_sort_blue";
                        SpriteSortKind.spriteName = "i_sort_sc";
                        nyankoAllData.Sort((MainCharacter a, MainCharacter b) =>
                        {
                            // There is no id tiebreak for this key, and List.Sort is not stable,
                            // so entries with equal score_bonus may come out in any order.
                            return order == UIDef.SortOrder.Asc ? a.LvData.score_bonus - b.LvData.score_bonus : b.LvData.score_bonus - a.LvData.score_bonus;
                        });
                    }
                    break;
            }
            // Resizes the kind sprite to the native size of the sprite just assigned.
            SpriteSortKind.MakePixelPerfect();
        }
    }

    private void RefreshList()
    {
        // DestroyImmediate removes the old items at once, so when SetNyankoIcon adds the new ones,
        // a slot's child 0 is the new item for ReedWindowNyanko's GetChild(0).
        foreach (GameObject obj in m_nyankoRootList)
        {
            foreach (Transform tr in obj.transform)
            {
                DestroyImmediate(tr.gameObject);
            }
        }
        SetHasNyankoIdList(nyankoAllData);
        SetNyankoIcon();
    }

    public void OnTouchClose()
    {
        // The fade-out check runs only inside this branch, so without a close callback nothing
        // happens at all.
        if (Param.CallbackCloseBtn != null)
        {
            Param.CallbackCloseBtn();

            // 現在出陣にゃんこが異なる場合
            if ((currentShutsujinId != UserData.Instance.SelectedNyankoData.main_character_id) && (Param.CallbackFadeout != null))
                Param.CallbackFadeout();
        }
    }

    public void OnTouchOK()
    {
        // The same pattern as close: the OK callback runs first, then the fade-out if the
        // selection changed.
        if (Param.CallbackOKBtn != null)
        {
            Param.CallbackOKBtn();

            // 現在出陣にゃんこが異なる場合
            if ((currentShutsujinId != UserData.Instance.SelectedNyankoData.main_character_id) && (Param.CallbackFadeout != null))
                Param.CallbackFadeout();
        }
    }

    public void OnTouchHelp()
    {
        NyankoBookHelpPopupParam param = PopupManager.Instance.GetParam<NyankoBookHelpPopupParam>();
        // The help popup's close button only hides it through PopupManager.
        param.CallbackCloseButton = (() =>
        {
            PopupManager.Instance.Hide();
        });
        PopupManager.Instance.ShowPut<NyankoBookHelpPopup>(param);
    }

    public void OnTouchLightWindow1()
    {
        // Centring a page is enough, because Update then switches the lights and clears that
        // page's new flags.
        m_uiCenter.CenterOn(m_objWindow1.transform);
    }

    public void OnTouchLightWindow2()
    {
        m_uiCenter.CenterOn(m_objWindow2.transform);
    }

    public void OnTouchLightWindow3()
    {
        m_uiCenter.CenterOn(m_objWindow3.transform);
    }

    public void OnTouchLightWindow4()
    {
        m_uiCenter.CenterOn(m_objWindow4.transform);
    }

    public void OnTouchPreWindow()
    {
        // Steps back with wrap-around: page 1 goes to page 4. If no page is centred, nothing
        // happens.
        if (m_uiCenter.centeredObject == m_objWindow1)
        {
            m_uiCenter.CenterOn(m_objWindow4.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow2)
        {
            m_uiCenter.CenterOn(m_objWindow1.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow3)
        {
            m_uiCenter.CenterOn(m_objWindow2.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow4)
        {
            m_uiCenter.CenterOn(m_objWindow3.transform);
        }
    }

    public void OnTouchNextWindow()
    {
        // Steps forward with wrap-around: page 4 goes to page 1.
        if (m_uiCenter.centeredObject == m_objWindow1)
        {
            m_uiCenter.CenterOn(m_objWindow2.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow2)
        {
            m_uiCenter.CenterOn(m_objWindow3.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow3)
        {
            m_uiCenter.CenterOn(m_objWindow4.transform);
        }
        else if (m_uiCenter.centeredObject == m_objWindow4)
        {
            m_uiCenter.CenterOn(m_objWindow1.transform);
        }
    }

    // ライトの切り替え
    private void TurnLights(ePage page)
    {
        // Each case enables the ON sprite of one page and the OFF sprites of the other three.
        switch (page)
        {
            case ePage.First:
                {
                    m_uiWindow1LightOn.enabled = true;
                    m_uiWindow1LightOff.enabled = false;

                    m_uiWindow2LightOn.enabled = false;
                    m_uiWindow2LightOff.enabled = true;

                    m_uiWindow3LightOn.enabled = false;
                    m_uiWindow3LightOff.enabled = true;

                    m_uiWindow4LightOn.enabled = false;
                    m_uiWindow4LightOff.enabled = true;
                }
                break;
            case ePage.Second:
                {
                    m_uiWindow1LightOn.enabled = false;
                    m_uiWindow1LightOff.enabled = true;

                    m_uiWindow2LightOn.enabled = true;
                    m_uiWindow2LightOff.enabled = false;

                    m_uiWindow3LightOn.enabled = false;
                    m_uiWindow3LightOff.enabled = true;

                    m_uiWindow4LightOn.enabled = false;
                    m_uiWindow4LightOff.enabled = true;
                }
                break;
            case ePage.Third:
                {
                    m_uiWindow1LightOn.enabled = false;
                    m_uiWindow1LightOff.enabled = true;

                    m_uiWindow2LightOn.enabled = false;
                    m_uiWindow2LightOff.enabled = true;

                    m_uiWindow3LightOn.enabled = true;
                    m_uiWindow3LightOff.enabled = false;

                    m_uiWindow4LightOn.enabled = false;
                    m_uiWindow4LightOff.enabled = true;
                }
                break;
            case ePage.Fourth:
                {
                    m_uiWindow1LightOn.enabled  = false;
                    m_uiWindow1LightOff.enabled = true;
                    
                    m_uiWindow2LightOn.enabled  = false;
                    m_uiWindow2LightOff.enabled = true;
                    
                    m_uiWindow3LightOn.enabled  = false;
                    m_uiWindow3LightOff.enabled = true;
                    
                    m_uiWindow4LightOn.enabled  = true;
                    m_uiWindow4LightOff.enabled = false;
                }
                break;
        }
    }

	/// <summary>
	/// The sort buttons' entry points; each forwards its key to OnSort.
	/// </summary>
	public void OnTouchSortGet()
	{
		OnSort(UIDef.SortKey.Get);
	}

	public void OnTouchSortRank()
	{
		OnSort(UIDef.SortKey.Rank);
	}

	public void OnTouchSortElement()
	{
		OnSort(UIDef.SortKey.Element);
	}

	public void OnTouchSortAttack()
	{
		OnSort(UIDef.SortKey.Attack);
	}

	public void OnTouchSortDefence()
	{
		// Forwards the Defence key, which SortDataList sorts by jump.
		OnSort(UIDef.SortKey.Defence);
	}

	public void OnTouchSortHealth()
	{
		OnSort(UIDef.SortKey.Health);
	}

	public void OnTouchSortID()
	{
		OnSort(UIDef.SortKey.ID);
	}

	public void OnTouchSortLuck()
	{
		OnSort(UIDef.SortKey.Luck);
	}

}

/// <summary>
/// A parameter set for an organize popup: the selected and current ids, an owned-id list and a
/// window map of the same types built in this file, and callbacks for selecting, closing, centring
/// a window and animating a character leaving the team.
/// </summary>
public class NyankoOrganizePopupParam : PopupParamBase
{
    // にゃんこのID
    public int SelectNyankoId { get; set; }

    // 現在編成しているにゃんこのID (編成、新規編成対象のにゃんこかどうか判定)
    public int CurrentNyankoId { get; set; }

    // 所持にゃんこのIDリスト
    public List<int> NyankoIdList { get; set; }

    // 編成を行うかどうか
    public bool isOrganize { get; set; }

    // 新規にゃんこかどうか
    public bool isNewNyanko { get; set; }

    // 所持にゃんこのウィンドウリスト
    public Dictionary<int, string> rootWindowObjList { get; set; }

    // 編成ポップアップ 選択ボタンコールバック
    public Action CallbackSelectButton { get; set; }

    // 編成ポップアップ 閉じるボタンコールバック
    public Action CallbackCloseButton { get; set; }

    // インデックスリストをタップしたときのコールバック
    public Action<Transform> CallbackCenterWindow { get; set; }

    // 編成にゃんこが抜けるときのアニメーションコールバック
    public Action<NyankoBookItem> FlagAnimeCoroutine { get; set; }
}
