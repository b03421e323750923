/*
 * Drives one castle marker on the world map. OnSetupInfo reads master and user data for m_id to
 * choose the name sprite, cursor colour, scale, badges, rank display and clear flag. OnTouchMe
 * reports m_id through the callback and moves the selection cursor. The static selectItem is
 * shared by every marker and points to the one whose cursor animation is running. Id must be set
 * before OnSetupInfo, because every lookup there uses m_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;
using Network.Api.DataModel;

public class CastleInfoItem : MonoBehaviour
{
    /// <summary>
    /// The first three values index cursorSpriteName through an int cast, so they must stay in step
    /// with it. None must stay last, because it is never used as an index.
    /// </summary>
    private enum CursorColor
    {
        White,
        Blue,
        Red,
        None
    }
    public int Id
    {
        set { m_id = value; }
    }

    public Action<int> callback
    {
        set { m_callback = value; }
    }

    [SerializeField]
    private UISprite m_uiName          = null;     //!< スプライト(城表記画像)
    [SerializeField]
    private UILabel  m_uiRankR             = null;
    [SerializeField]
    private UILabel  m_uiRankB        = null;

    [SerializeField]
    private UISprite  m_uiDownMarkR        = null;
    [SerializeField]
    private UISprite  m_uiDownMarkB        = null;
    [SerializeField]
    private UISprite  m_uiRevengeMarkR       = null;
    [SerializeField]
    private UISprite  m_uiRevengeMarkB        = null;
    [SerializeField]
    private GameObject m_objRankR  = null;
    [SerializeField]
    private GameObject m_objRankB    = null;
    [SerializeField]
    private GameObject m_objCastleR       = null;
    [SerializeField]
    private GameObject m_objCastleB       = null;
    [SerializeField]
    private GameObject m_uiCursor = null;     //!< カーソル
    [SerializeField]
    private GameObject m_uiHata = null;     //!< 旗

    [SerializeField]
    private UISprite m_uiSyusenJo          = null;     //!< スプライト(城表記画像)
    [SerializeField]
    private UISprite m_uiVisit             = null;     //!< スプライト(旅のどこどこ画像)

    private int m_id = 0;

    /// <summary>
    /// This field is static, so all markers share one selection. Touching a marker rewinds and
    /// stops the animation on the previous one before taking over.
    /// </summary>
    private static CastleInfoItem selectItem = null;

    private UISprite[] uiCursorSprites = null;

    /// <summary>
    /// Indexed by (int)CursorColor: White=0 gives "wh", Blue=1 gives "blue", Red=2 gives "red".
    /// </summary>
    private readonly string[] cursorSpriteName = { "wh", "blue", "red" };

    private Action<int> m_callback = null;

    /// <summary>
    /// None means no colour has been chosen. OnSetupInfo can set Blue or Red, and OnTouchMe sets
    /// White only while the value is still None.
    /// </summary>
    private CursorColor cursorColorId = CursorColor.None;

    private void Awake()
    {
        // This check only logs an error. Awake carries on, and m_uiCursor is not part of the
        // check.
        if (m_uiName == null ||
            m_uiRankR == null ||
            m_uiRankB == null ||
            m_uiDownMarkR == null ||
            m_uiDownMarkB == null ||
            m_uiRevengeMarkR == null ||
            m_uiRevengeMarkB == null ||
            m_objRankR == null ||
            m_objRankB == null ||
            m_objCastleR == null ||
            m_objCastleB == null)
        {
            Debug.LogError("There is not a necessary object.");
        }

        // Caches every UISprite under the cursor so OnSetupInfo can recolour them all.
        uiCursorSprites = m_uiCursor.GetComponentsInChildren<UISprite>();
    }

    public void OnTouchMe()
    {
        if (m_callback != null)
        {
            // The callback runs first, with this castle's id, before the cursor selection changes.
            m_callback(m_id);	//城IDを引数として、データ更新時にコールバックします。
        }

		if( selectItem != null )
		{
            // A White cursor exists only because of an earlier touch, so it is reset to None and
            // hidden. Blue or Red cursors stay visible, but their animation is rewound to 0 and
            // disabled.
            if (selectItem.cursorColorId == CursorColor.White)
            {
                selectItem.cursorColorId = CursorColor.None;
                selectItem.m_uiCursor.SetActive(false);
            }

            selectItem.m_uiCursor.GetComponent<Animation>()["anim_castle_cursor"].time = 0.0f;
            selectItem.m_uiCursor.GetComponent<Animation>().enabled = false;
		}

        // If the same marker is touched twice, its White state is cleared above and then set to
        // White again here.
        selectItem = this;
        selectItem.m_uiCursor.GetComponent<Animation>().enabled = true;
        selectItem.m_uiCursor.SetActive(true);

        // Blue and Red markers keep their colour when selected. Only an uncoloured marker turns
        // White.
        if (selectItem.cursorColorId == CursorColor.None)
        {
            selectItem.cursorColorId = CursorColor.White;
        }
    }

    public void OnSetupInfo()
    {
        //カタカナマーク
        TerritoriesData territory = MasterData.Instance.GetTerritoriesData(m_id);
        if (territory != null)
        {
			m_uiName.spriteName = UIDef.GetCastleSpriteName( m_id, UIDef.CastleNameType.ForMap );
        }

        //現在いる城の領土ID
        StageData currentStage = MasterData.Instance.GetStageData(UserData.Instance.CurrentStageId);
        // The first marker whose id matches the current stage's start territory becomes the
        // initial selection. Because selectItem is static, this happens at most once while nothing
        // is selected.
        if (selectItem == null && currentStage != null && currentStage.start_territory_id == m_id)
        {
			selectItem = this;
        }
        
        //出撃城選択時
        if (Controller.getInstance().game_flg == Controller.GAME_FLG.PREPARE_WORLDMAP)
        {
            if (currentStage != null)
            {
                // Red marks a castle that some stage reaches from the current start territory.
                foreach (KeyValuePair<int, StageData> kvp in MasterData.Instance.StagesDatas)
                {
                    if (kvp.Value.start_territory_id == currentStage.start_territory_id
                        && kvp.Value.goal_territory_id == m_id)
                    {
                        cursorColorId = CursorColor.Red;
                        break;
                    }
                }

                // Blue overrides Red for the start territory itself, and only that marker shows
                // the visit sprite.
                if (currentStage.start_territory_id == m_id)
                {
                    cursorColorId = CursorColor.Blue;
                    m_uiVisit.enabled = true;
                }
                else
                {
                    m_uiVisit.enabled = false;
                }

                // Castles that are neither the start nor a reachable goal are shrunk to 80%.
                if (cursorColorId == CursorColor.White || cursorColorId == CursorColor.None)
                {
                    this.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }
            else
            {
                m_uiVisit.enabled = false;
            }
        }

        if (cursorColorId != CursorColor.None)
        {
            foreach (var item in uiCursorSprites)
            {
                // Each name is taken to have the form part_colour_part, and only the middle part
                // is replaced. For example, "a_wh_b" with Red becomes "a_red_b". The name needs at
                // least three parts.
                string[] splitName = item.spriteName.Split('_');
                item.spriteName = splitName[0] + "_" + cursorSpriteName[(int)cursorColorId] + "_" + splitName[2];
            }

            m_uiCursor.SetActive(true);
        }
        else if (m_uiCursor.activeSelf)
        {
            m_uiCursor.SetActive(false);
        }

        // 総撰城標記
        int rankingId = UserData.Instance.RankingId;
        RankingDatesData dates = MasterData.Instance.GetRankingDatesData(rankingId);
        
        // The sprite is shown only when the current ranking period's territory is this castle.
        if (dates != null && dates.territory_id == m_id)
        {
            m_uiSyusenJo.enabled = true;
        }
        else
        {
            m_uiSyusenJo.enabled = false;
        }

        // 領土レアー
        Territory	territoryData	= UserData.Instance.Territory.GetData( m_id );

        // With no user record, both rank labels are blank, the B castle object is shown and both
        // rank objects are hidden.
        if ( territoryData == null )
        {
            m_uiRankR.text = string.Empty;
            m_uiRankB.text = string.Empty;
            m_objCastleR.SetActive(false);
            m_objCastleB.SetActive(true);
            m_objRankR.SetActive(false);
            m_objRankB.SetActive(false);

        }
        else
        {
            // レアーか標準表記
            m_uiRankR.text = territoryData.ranking.ToString();
            m_uiRankB.text = territoryData.ranking.ToString();

            // Status 0 shows the R castle and any other status shows the B castle. The rank object
            // of the matching colour appears only when ranking is above 0.
            if ( territoryData.status == 0 )
            {
                m_objCastleR.SetActive(true);
                m_objCastleB.SetActive(false);
				if (0 < territoryData.ranking)
                {
                    m_objRankR.SetActive(true);
                    m_objRankB.SetActive(false);
                }
                else
                {
                    m_objRankR.SetActive(false);
                    m_objRankB.SetActive(false);
                }
            }
            else
            {
                m_objCastleR.SetActive(false);
                m_objCastleB.SetActive(true);
				if (0 < territoryData.ranking)
                {
                    m_objRankR.SetActive(false);
                    m_objRankB.SetActive(true);
                }
                else
                {
                    m_objRankR.SetActive(false);
                    m_objRankB.SetActive(false);
                }
            }

            // 旗クリア控え


            int flg = 0;
            // flg ends as 1 plus the index of the highest set bit among the low four bits of
            // clear_status. For example, 0b0101 has bits 0 and 2 set, so flg is 3 and "hata3" is
            // activated. A value of 0 activates nothing.
            for(int i = 0; i < 4; i ++)
            {
                int bitF = (( territoryData.clear_status >> i) &1 );
                if (bitF > 0)
                {
                    flg = i + 1;
                }
            }

            if(flg>0)
            {
                // Expects children named hata1 to hata4 under m_uiHata. Only one child is
                // activated here, and none are deactivated.
                m_uiHata.transform.FindChild("hata" + flg).gameObject.SetActive(true);
            }
        }
    }
}
