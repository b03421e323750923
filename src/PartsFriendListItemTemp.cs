/*
 * Fills one widget of a friend-list row from values held on a shared PartsRootFriendListItemTemp.
 * Each instance is set in the Inspector to a single eParts role. On Start, or whenever
 * MSG_ChildApply is called again, it reads the root and does one of three things: writes label
 * text, switches its own UISprite on or off, or deactivates its GameObject. The root's Mode
 * decides most visibility: List mode shows friend-only details, while InBox mode shows the approve
 * and reject controls. Nothing happens until a root is assigned.
 */
using UnityEngine;
using ServerDataDefine;
using Constant;


public class PartsFriendListItemTemp : MonoBehaviour
{
    /// <summary>
    /// Shared root whose properties every role reads. When it is unassigned, MSG_ChildApply returns
    /// at once and the widget keeps its authored state.
    /// </summary>
    [SerializeField]
    private PartsRootFriendListItemTemp partsRoot;

    /// <summary>
    /// Which single role this widget plays; None leaves the widget untouched.
    /// </summary>
    [SerializeField]
    private PartsFriendListItemTemp.eParts partsId;

    /// <summary>
    /// Star position this widget stands for in the NyankoRare role, compared against the root's
    /// rarity and max rarity; the other roles ignore it.
    /// </summary>
    [SerializeField]
    private int RarePatsNo;

    public enum eParts
    {
        None = 0,

        UserName,       //ユーザー名
        UserLevel,      //ユーザーLv
        FriendImg,      // フレンド画像

        NyankoIcon,     //ねこアクアチケット画像
        NyankoRare,     //ねこアクアチケットのレア画像
        NyankoLevel,    //ねこアクアチケットのレベル

        MaterialIcon,   //昇格リクエスト画像
        MaterialNum,    //昇格リクエストの数
        TerritoryNum,   //転生枠

        TimeText,       //時間のテキスト
        RejectBtn,      // 拒否ボタン
        ApproveBtn,     // 承認ボタン
        BtnRoot,        //ボタンのルート
        TerritoryLabel,  // 転生枠テキスト
        DetailBtn,       // 詳細ボタン
        Reward,          // もらうと消えるフラグ
    }

    /// <summary>
    /// Public, so it can be re-run after the root's data changes. Both components are looked up on
    /// every call and either may be null; each role checks only the one it uses. This method only
    /// ever calls SetActive(false), so a GameObject hidden by one call stays hidden on later calls
    /// even if the root's state would now allow it.
    /// </summary>
    public void MSG_ChildApply()
    {
        if (partsRoot == null)
        {
            return;
        }

        UILabel uiLabel = GetComponent <UILabel>();
        UISprite sprite = GetComponent <UISprite>();

        switch (partsId)
        {
            case PartsFriendListItemTemp.eParts.None:

                break;

            case PartsFriendListItemTemp.eParts.UserName:

                if (uiLabel != null)
                {
                    uiLabel.text = partsRoot.UserName;
                }

                break;

            case PartsFriendListItemTemp.eParts.UserLevel:

                if (uiLabel != null)
                {
                    // Cleared first so that a row with territory data shows nothing. For example,
                    // UserLevel 25 gives "Lv:25" only when IsTerritoryNumData is false.
                    uiLabel.text = string.Empty;

                    // 枠番号Dataを持っていたらLv表記しない
                    if (partsRoot.IsTerritoryNumData == false)
                    {
                        uiLabel.text = "Lv:" + partsRoot.UserLevel.ToString();
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.FriendImg:

                if (sprite != null)
                {
                    // Hidden by default and shown only when both conditions below hold, so a row
                    // in InBox mode never shows it.
                    sprite.enabled = false;

                    // フレンド欄のみ
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.List)
                    {
                        if (partsRoot.IsFriend == true)
                        {
                            sprite.enabled = true;
                        }
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.NyankoIcon:

                break;

            case PartsFriendListItemTemp.eParts.NyankoRare:

                // RarePatsNo is this star's position. With NyankoRarity 2 and NyankoMaxRarity 4,
                // positions 1–2 get the true variant, positions 3–4 get the false variant, and
                // positions 5 and above are hidden.
                if (RarePatsNo <= partsRoot.NyankoRarity)
                {
                    sprite.enabled = true;
                    UIUtil.SetRarityStar(ref sprite, partsRoot.NyankoElement, true, 0);
                }
                else if (RarePatsNo <= partsRoot.NyankoMaxRarity)
                {
                    UIUtil.SetRarityStar(ref sprite, partsRoot.NyankoElement, false, 0);
                    sprite.enabled = true;
                }
                else
                {
                    sprite.enabled = false;
                }

                break;

            case PartsFriendListItemTemp.eParts.NyankoLevel:

                if (uiLabel != null)
                {
                    uiLabel.text = partsRoot.NyankoLevel.ToString();
                }

                break;

            case PartsFriendListItemTemp.eParts.MaterialIcon:

                if (sprite != null)
                {
                    // The id is formatted into a sprite name; for example, MaterialId 12 gives
                    // "item_12_th_ss".
                    sprite.spriteName = this.GetSummonMaterialSpriteNameFromId(partsRoot.MaterialId);
                }

                break;

            case PartsFriendListItemTemp.eParts.MaterialNum:

                if (uiLabel != null)
                {
                    // Cleared first so that modes other than List show an empty label; in List
                    // mode a MaterialNum of 3 shows "+3".
                    uiLabel.text = string.Empty;

                    // フレンド欄のみ
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.List)
                    {
                        uiLabel.text = "+" + partsRoot.MaterialNum.ToString();
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.TerritoryNum:

                if (uiLabel != null)
                {
                    // 引抜ボックスの時はデータ非表示
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.InBox)
                    {
                        // In InBox mode the label object is deactivated, but the text below is
                        // still written when territory data exists, so the object stays hidden
                        // while its text is current.
                        uiLabel.gameObject.SetActive(false);
                    }

                    if (partsRoot.IsTerritoryNumData == true)
                    {
                        // A TerritoryNum of 5 renders as "*5".
                        uiLabel.text = "*" + partsRoot.TerritoryNum.ToString();
                    }
                    else
                    {
                        uiLabel.gameObject.SetActive(false);
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.TimeText:

                if (uiLabel != null)
                {
                    // A right pivot anchors the time text at its right edge whatever its length.
                    uiLabel.pivot = UIWidget.Pivot.Right;
                    uiLabel.text = partsRoot.TimeText;

                    // フレンド欄特殊処理
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.List)
                    {
                        // フレンド登録されているユーザーのみ表示
                        if (partsRoot.IsFriend == false)
                        {
                            uiLabel.gameObject.SetActive(false);
                        }
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.RejectBtn:

                if (sprite != null)
                {
                    // Hidden first and then enabled only in InBox mode, so any other mode leaves
                    // this button off.
                    sprite.enabled = false;
            
                    // 引抜ボックスだけにするので
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.InBox)
                    {
                        sprite.enabled = true;
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.ApproveBtn:

                if (sprite != null)
                {
                    // Same rule as RejectBtn: visible only in InBox mode.
                    sprite.enabled = false;
            
                    // 引抜ボックスだけにするので
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.InBox)
                    {
                        sprite.enabled = true;
                    }
                }

                break;

            case PartsFriendListItemTemp.eParts.BtnRoot:

                // 引抜ボックス以外は非表示
                if (partsRoot.Mode != PartsRootFriendListItemTemp.eMode.InBox)
                {
                    // Deactivates the whole button container, which in Unity also hides every
                    // child button regardless of the children's own state.
                    gameObject.SetActive(false);
                }

                break;

            case PartsFriendListItemTemp.eParts.TerritoryLabel:

                if (sprite != null)
                {
                    // Hidden in InBox mode, and in other modes only when there is no territory
                    // data. This matches when TerritoryNum shows its value.
                    if (partsRoot.Mode == PartsRootFriendListItemTemp.eMode.InBox)
                    { 
                        sprite.gameObject.SetActive(false);
                    }
                    else if (partsRoot.IsTerritoryNumData == false)
                    {
                        sprite.gameObject.SetActive(false);
                    }
                }
                
                break;

            case PartsFriendListItemTemp.eParts.DetailBtn:

                // DetailBtn and Reward act on the whole GameObject and need neither a UILabel nor
                // a UISprite.
                if (partsRoot.IsDetailBtn == false)
                {
                    gameObject.SetActive(false);
                }

                break;

            case PartsFriendListItemTemp.eParts.Reward:

                if (partsRoot.IsReward == false)
                {
                    gameObject.SetActive(false);
                }

                break;
        }
    }
    
    private string GetSummonMaterialSpriteNameFromId(int materialId)
    {
        return string.Format("item_{0}_th_ss", materialId);
    }


    /// <summary>
    /// Virtual, so a subclass can override it. Unity calls Start once; any later refresh has to
    /// come through MSG_ChildApply.
    /// </summary>
    protected virtual void Start()
    {
        this.MSG_ChildApply();
    }
}
