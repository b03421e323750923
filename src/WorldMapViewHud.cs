/*
 * Runs the HUD panel for the selected territory. Initialize wires named scene buttons to onClick,
 * which dispatches through ButtonActions, and picks which score label group to show. After
 * CastleId is set, OnSetupSelectTerritoryInfo fills in the castle name, required rank, clear
 * flags, scores and status sprite. In the sortie-preparation mode it also decides moveType and
 * sets up the start button. Destroy unhooks the buttons and may only run after Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Data;
using Network.Api.DataModel;
using Icon;

public class WorldMapViewHud : MonoBehaviour
{   
	// 地方ランキング
	public Action CallbackOnTouchRanking
	{
		set{ m_callbackOnTouchRanking = value; }
	}
	
	// 城別ランキング
	public Action CallbackOnTouchCastleRanking
	{
		set{ m_callbackOnTouchCastleRanking = value; }
	}
	
	// 領土リスト
	public Action CallbackOnTouchCastleList
	{
		set{ m_callbackOnTouchCastleList = value; }
	}

	// 戻るボタン
	public Action CallbackOnTouchBack
	{
		set{ m_callbackOnTouchBack = value; }
	}

    public int CastleId
    {
        set { m_castleId = value; }
    }

    public MoveType Type
    {
        get { return moveType; }
    }

    [SerializeField]
    private UISprite m_uiCastleName         = null;     //!< スプライト(城名表記画像)
    [SerializeField]
    private UILabel m_uiRank           = null;     //!< lankスコア値
    [SerializeField]
    private UILabel m_uiAcquiredScoreS = null;     //!< ゲット中スコア値
    [SerializeField]
    private UILabel m_uiAcquiredScore  = null;     //!< ゲット中スコア値
    [SerializeField]
    private UILabel m_uiNeedScore      = null;     //!< 必要スコア値
    [SerializeField]
    private UILabel m_uiNeedRank    = null;     //!< 求められる班長lv	

    [SerializeField]
    private UISprite m_uiDomainStatus      = null;		//!< 制圧状況表示	

    //登場不可能時表記
    [SerializeField]
    private GameObject m_objNotMove        = null;
    [SerializeField]
    private GameObject m_uiDistGroup       = null;
    [SerializeField]
    private UILabel m_uiDistText          = null;

    //素材
    [SerializeField]
    private GameObject m_objSozai        = null;
    [SerializeField]
    private Icon.Icon m_uiSozaiA      = null;
    [SerializeField]
    private Icon.Icon m_uiSozaiB      = null;

    //現在クリア数
    [SerializeField]
    private UILabel m_uiClearNumText = null;


    //旗リスト
    [SerializeField]
    private GameObject[] m_uiHataList = null;

    private int m_castleId = 0;

    /// <summary>
    /// Written by OnSetupSelectTerritoryInfo only in the preparation mode. In other modes it keeps
    /// its last value.
    /// </summary>
    private MoveType moveType = MoveType.NotMove;

    [SerializeField]
    private UILabel m_uiDominateCastle;

    [SerializeField]
    private GameObject m_objStart;
    [SerializeField]
    private UISprite m_uiStartImg;

    private Dictionary<string, Action> ButtonActions = null;

    private Action m_callbackOnTouchRanking = null;
    private Action m_callbackOnTouchCastleRanking = null;
    private Action m_callbackOnTouchCastleList = null;
    private Action m_callbackOnTouchBack = null;

	// ボタンUI 関連
	public void Initialize()
	{
		// Keys are GameObject names. onClick compares UIButton.current.name against these keys,
		// and GameObject.Find looks them up in the scene, so each name must match an active
		// object.
		this.ButtonActions	= new Dictionary<string, Action>()
		{
			{ "btn_rank", OnTouchCastleRankingList },
			{ "btn_sihai", OnTouchCastleList }
		};
		
		foreach(KeyValuePair<string, Action> kvp in this.ButtonActions)
		{
			GameObject obj = GameObject.Find(kvp.Key);
			
			if(obj == null)
			{
				// A missing button is logged and skipped. A found object is assumed to carry a
				// UIButton.
				Debug.LogError("not exist button name object. name : " + kvp.Key);
				continue;
			}
			
			UIButton uiButton	= obj.GetComponent<UIButton>();
			
			EventDelegate.Add(uiButton.onClick, this.onClick);
		}


        //学園都市でないときの簡易表示
        if( Controller.getInstance().game_flg == Controller.GAME_FLG.WORLDMAP )
        {
            // In WORLDMAP mode the parent of the full score label is shown; in any other mode the
            // parent of the short label is shown. Neither group is hidden here.
            m_uiAcquiredScore.parent.gameObject.SetActive(true);

        }else
        {
            m_uiAcquiredScoreS.parent.gameObject.SetActive(true);
        
        }



	}
	
	public void Destroy()
	{
		// ButtonActions is null until Initialize runs, so calling Destroy first would throw.
		foreach(KeyValuePair<string, Action> kvp in this.ButtonActions)
		{
			GameObject obj = GameObject.Find(kvp.Key);
			
			if(obj != null)
			{
				UIButton uiButton	= obj.GetComponent<UIButton>();
				
				EventDelegate.Remove(uiButton.onClick, this.onClick);
			}
			
		}
	}

	public void onClick()
	{
	// Looks up the clicked button's name in the table and runs its action. A name with no match
	// only logs a warning.
	string ename = UIButton.current.name;
	
	foreach(KeyValuePair<string, Action> item in this.ButtonActions)
	{
	if(item.Key == ename)
	{
	item.Value();
	return;
	}
	}
	
	Debug.LogWarning("was not taken any step. name : " + ename);
	}
	
	
	//	世界地図画面のHUD タッチイベント
	public void OnTouchRankingList()
	{
        if (m_callbackOnTouchRanking != null)
        {
            m_callbackOnTouchRanking();
        }
	}
	
	public void OnTouchCastleRankingList()
	{
        if (m_callbackOnTouchCastleRanking != null)
        {
            m_callbackOnTouchCastleRanking();
        }
    }
	
	public void OnTouchCastleList()
	{
	}
	
	public void OnTouchBack()
	{
        if (m_callbackOnTouchBack != null)
        {
            m_callbackOnTouchBack();
        }
    }
	
	public void OnSetupSelectTerritoryInfo()
	{
        // Every optional group is hidden first, so nothing from a previously selected castle stays
        // on screen.
        m_uiDistGroup.SetActive(false);
        m_objNotMove.SetActive(false);

        m_objStart.SetActive(false);
        m_objSozai.SetActive(false);

        if( Controller.getInstance().game_flg == Controller.GAME_FLG.PREPARE_WORLDMAP )
        {
            //スタートやスキップ系の表記を表示
            m_objStart.SetActive(true);

            //出撃先選択時なら進行不可能な場合は駕籠表記に
            StageData targetStage   = MasterData.Instance.GetStageData(UserData.Instance.CurrentStageId);
            StageData moveStage     = null;
            // moveType stays NotMove when there is no current stage or when the selected castle is
            // the current start territory.
            moveType                = MoveType.NotMove;

            if( targetStage != null && targetStage.start_territory_id != m_castleId )
            {
                //進行可能か確認
                foreach(KeyValuePair<int, StageData> kvp in MasterData.Instance.StagesDatas )
                {
                    //ステージの距離
                    if (kvp.Value.start_territory_id == targetStage.start_territory_id
                            && kvp.Value.goal_territory_id == m_castleId)
                    {
                        moveStage       = kvp.Value;
                        moveType        = MoveType.Run;
                        m_uiDistGroup.SetActive(true);
                        m_uiDistText.text   = moveStage.distance.ToString();

                        break;
                    }

                    // 駕籠での移動中は制圧地を選択しても移動不可にする変更
                    moveType = MoveType.KagoOnly;
                }
            }


            UIButton button = m_objStart.GetComponent<UIButton>();
            UIButtonScale button_scale = m_objStart.GetComponent<UIButtonScale>();

            // NotMove disables the button. Run enables it and shows reward icons for moveStage.
            // KagoOnly shows the not-movable notice but keeps the button enabled and shows the
            // price of purchase item 9003.
            switch( moveType )
            {
                case MoveType.NotMove:
                    m_objNotMove.SetActive(true);

                    // ボタン無効
                    button.enabled = false;
                    button_scale.enabled = false;

                    //スプライト
                    m_uiStartImg.spriteName = "label4";
                    // The first child of the start image is expected to hold the UILabel used for
                    // the price text.
                    m_uiStartImg.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    break;


                case MoveType.Run:
                    //ボタン有効
                    button.enabled = true;
                    button_scale.enabled = true;

                    //スプライト
                    m_uiStartImg.spriteName = "i_kickoff";
                    m_uiStartImg.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    
                    // 素材用UI状態
                    setSozaiIcon(moveStage.id );
                    break;

                case MoveType.KagoOnly:
                    m_objNotMove.SetActive(true);

                    //ボタン有効
                    button.enabled = true;
                    button_scale.enabled = true;

                    //スプライト
                    m_uiStartImg.spriteName = "i_move_kago";
                    int price = MasterData.Instance.GetPurchaseItemData(9003).price;
                    m_uiStartImg.transform.GetChild(0).GetComponent<UILabel>().text = price.ToString();
                    break;
            }
        }
            
        //城表示
		TerritoriesData		territory	= MasterData.Instance.GetTerritoriesData( m_castleId );
        // This may be null when the user has no record for the castle. The DataUtil calls below
        // receive it either way.
        Territory registerTerritory = UserData.Instance.Territory.GetData(m_castleId);


		if ( territory != null )
		{				
			m_uiCastleName.spriteName	= UIDef.GetCastleSpriteName( m_castleId, UIDef.CastleNameType.MF );
            m_uiCastleName.MakePixelPerfect();

            //必要論功数
            SkillControlData skillControl = MasterData.Instance.GetSkillControlDatas(m_castleId);
            
            if(skillControl != null )
            {
                m_uiNeedRank.text = skillControl.available_rank;
            }

            //現在クリア数表記
            int clearNum = 0;

            // 旗数
            if (registerTerritory != null)
            {
                // Each of the low four bits of clear_status stands for one flag. For example,
                // 0b1011 gives bits [1,1,0,1], which shows flags 0, 1 and 3 and makes clearNum 3.
                int[] clearStateBit = new int[4];

                for (int i = 0; i < clearStateBit.Length; i++)
                {
                    clearStateBit[i]    = ((registerTerritory.clear_status >> i) & 1);
                }


                // The loop is bounded by m_uiHataList but reads clearStateBit, so the list must
                // have no more than four entries.
                for (int i = 0; i < m_uiHataList.Length; i++)
                {
                    clearNum    += clearStateBit[i];
                    m_uiHataList[i].SetActive(!(clearStateBit[i] == 0));
                }
            }
            else
            {
                for (int i = 0; i < m_uiHataList.Length; i++)
                {
                    m_uiHataList[i].SetActive(false);
                }
            }
            //現在クリア数
            m_uiClearNumText.text   = clearNum + "/" + m_uiHataList.Length;		// 制圧実績数
		}
		
		//論功
		m_uiRank.text        = DataUtil.GetTerritoryRankingString( registerTerritory );//	論功
		
		//ゲット中スコア
		m_uiAcquiredScore.text  = DataUtil.GetTerritoryHeighScoreString( registerTerritory );    // 獲得中点数

		m_uiAcquiredScoreS.text = DataUtil.GetTerritoryHeighScoreString( registerTerritory );    // 獲得中点数
		//目標点数
		m_uiNeedScore.text   = DataUtil.GetTerritoryTargetScoreString( registerTerritory );	// 目標点数
		
		// 城の制圧状況スプライト
		StayCastleUIParameterComponent	status	= m_uiDomainStatus.GetComponent<StayCastleUIParameterComponent>();
		
		// The status component takes the id of the first stage that starts from this castle. If no
		// stage starts here, the status sprite is not updated.
		foreach(KeyValuePair<int, StageData> kvp in MasterData.Instance.StagesDatas )
		{
			//本拠地ID
			if(kvp.Value.start_territory_id == m_castleId)
			{
				status.SetStageId(kvp.Value.id);
				status.MSGCMD_ImmediateUpdate();
				break;
			}
		}
	}
	
	// 報酬オブジェクトリンク
	private void setSozaiIcon(int stageId )
	{
		m_objSozai.SetActive(true);
		
        int gradeId = UserData.Instance.GradeId;

        // Any non-null result is assumed to hold at least two entries, because indexes 0 and 1 are
        // read directly.
        List<StageRewardData> rewards = MasterData.Instance.GetStageRewardDatas(stageId, 1);
		
		if (rewards != null)
		{
			// 報酬A,B設定
            m_uiSozaiA.Initialize(Icon.Category.Item, rewards[0].reward_value_1, Icon.Size.SS, 10, 0);
            m_uiSozaiB.Initialize(Icon.Category.Item, rewards[1].reward_value_1, Icon.Size.SS, 10, 0);
		}
    }
    // 制圧した城の数
    public void OnSetupmAllDominateCastle()
    {
        // Counts user territories with status 0, the same value CastleInfoItem shows as the R
        // castle.
        int dominateCastleCount = 0;
        foreach (Territory data in UserData.Instance.Territory.DataList)
        {
            if(data.status == 0)
            {
                ++dominateCastleCount;
            }
        }

        m_uiDominateCastle.text = dominateCastleCount.ToString();
    }
    
    /// <summary>
    /// Set by OnSetupSelectTerritoryInfo and read through Type.
    /// </summary>
    public enum MoveType
    {
        NotMove,           // 移動出来ない
        Run,               // 走って入ける
        KagoOnly,          // 駕籠でのみ行ける
    };
}
