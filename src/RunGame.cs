/*
 * Runs one play session as a per-frame state machine: Update records the tap, normalProc
 * dispatches on State to the play, death, resurrection, area-change, continue and result handlers,
 * and LateUpdate moves the camera afterwards. Awake finds the scene objects and subscribes to
 * skill, area, boss, player and notice events, so score, coins, damage and group combos mostly
 * arrive as callbacks. Distance is kept both as a raw float and as an int in thousandths; the int
 * drives the shown distance, the speed-up steps and the result. After a run ends, the continue
 * offer, server resurrection, jewel purchase and result flow each advance through their own
 * enum-driven steps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Network.Api;
using Data;
using Network.Api.DataModel;
using Network.Api.Response;
using Kayac.Lobi.SDK;


public class RunGame : GameBase
{
    /// <summary>
    /// Top-level phase read by normalProc on each unlocked frame; START, PAUSE and NEXTAREA have
    /// empty handlers, so in those phases the game waits for an event such as cannonFinish to
    /// change State.
    /// </summary>
    public enum RUNGAME_STATE
    {
        START,
        PLAY,
        PAUSE,
        DEATH,
        RESURRECTION,
        NEXTAREA,
        DEATHEND,
        MONEYRESURRECTION,
        PURCHASEJEWEL,
        NUM
    };

    private RUNGAME_STATE m_InnerState;

    [HideInInspector]
    public RUNGAME_STATE State
    {
        get
        {
            return m_InnerState;
        }
        set
        {
            m_InnerState = value;
        }
    }

    /// <summary>
    /// Steps of the server resurrection call in updateConnection; the order matters because
    /// nextStep and onConnectionResult advance by incrementing monyeResurrectionStep, e.g.
    /// ConnectionStart to ConnectionWait to ConnectionEnd.
    /// </summary>
    private enum ConnectionStep
    {
        Start,					// 開始
        ConnectionStart,		// 接続開始
        ConnectionWait,			// 接続待機
        ConnectionEnd,			// 接続終了
        ResultCodeError,		// API ResultCodeエラー
        ConnectionError,		// 接続エラー
        ErrorPopupWait,			// エラーポップアップ待機
        End,			// 終了
    }

    private enum RestoreStep
    {
        Start,		// 開始
        Wait,		// 待機
        End,		// 終了
    }

    /// <summary>
    /// Steps of gameDeath, stored in anime_flg; the order matters because the handler moves on with
    /// ++anime_flg.
    /// </summary>
    private enum DeathState
    {
        Start,				// 開始
        Wait,				// 待機
        Animation,			// アニメーション
        FallResurectionCheck,	// 落下復活チェック
        End,				// 終了
    }

    /// <summary>
    /// Seconds gameDeath waits in its Wait step before it looks up the death animation and, after
    /// that, raises EndDeath.
    /// </summary>
    public float deathEndWaitSecond = 3.5f;						// ゲーム終了から遷移するまでの猶予
    /// <summary>
    /// Seconds the result flow counts down in its Wipe step, once no popup is showing, before the
    /// wipe starts.
    /// </summary>
    public float wipeWaitSecond = 1f;							// ワイプを発動するまでの猶予
    public float reviveCheckBgmVolume = 0.3f;					// 「再チャレンジしますか？」の際に切り替えるBGMの音量
    public float reviveCheckBgmFadeOutSecond = 0.3f;			// 「再チャレンジしますか？」の際に切り替えるBGMのフェードアウト時間
    public float reviveCheckBgmFadeInSecond = 0.3f;				// 「再チャレンジしますか？」の際に切り替えるBGMのフェードイン時間
    /// <summary>
    /// setGroup puts a new object into an existing group when it is closer than this distance to
    /// any current member of that group.
    /// </summary>
    public float SET_BOUNUS_DISTANCE = 3.5f;					// 連続撃破できるものの可動サイズ.
    /// <summary>
    /// Flash colour addDamage uses when a shield or damage-invalid skill absorbs an object hit;
    /// DamageColor is the fade used when the hit lands.
    /// </summary>
    public Color DamegeInvalidColor = new Color32(0, 190, 255, 120);
    public Color DamageColor = new Color32(255, 0, 0, 120);

    /// <summary>
    /// Upper limit on the height offset SetCameraAngle adds to the camera tree.
    /// </summary>
    private const float CAMERA_TOP = 7.0f;
    public bool IsRetry;				// リトライフラグ
    public int DebugSetBossId;			// デバッグ用ボスID
    /// <summary>
    /// Set in Awake as the stage distance minus the user's stored stage progress; ViewMeterToCastle
    /// counts down from it.
    /// </summary>
    private int m_DistanceToGoalAtRungameStart;		// 「特別到着」表示用の最初の距離


    /// <summary>
    /// Returns -1 before a Navi exists; otherwise derives the id from the Navi's bone count by
    /// integer division.
    /// </summary>
    public int CurrentMapID
    {
        get
        {
            if (navi == null) return -1;
            return navi.BoneCount / 11;
        }
    }

    [HideInInspector]
    public Player Player;
    [HideInInspector]
    public MapData MapData;
    [HideInInspector]
    public ObjectPool pool;
    [HideInInspector]
    public Transform CameraPos;
    [HideInInspector]
    public Transform CameraTree;
    [HideInInspector]
    public Camera CameraLeaf;
    Quaternion cameraTreeLocalRotate;

    [HideInInspector]
    public bool is_start = false;
    [HideInInspector]
    public bool is_item_dash = false;
    [HideInInspector]
    public bool is_item_magnet = false;
    [HideInInspector]
    public bool IsGigantic { get; set; }
    [HideInInspector]
    public bool IsShield { get; set; }
    [HideInInspector]
    public bool IsBurning { get; set; }
    [HideInInspector]
    public bool IsFever { get { return areaManager.Type == AreaData.Type.Fever; } }
    [HideInInspector]
    public bool IsCameraLock { get; set; }

    /// <summary>
    /// Per-run data held on the Controller, so score, coins and counters outlive this component and
    /// are read by the result flow.
    /// </summary>
    [HideInInspector]
    public RunGameData Data { get { return Controller.getInstance().GameData.RunGame; } }

    BossManager bossManager;
    public BossManager BossManager { get { return bossManager; } }
    Navi navi;
    AreaManager areaManager;

    /// <summary>
    /// Step index shared by gameDeath (as DeathState) and gameResurrection (0 or 1); SetDeath and
    /// StartResurrection reset it and anime_timer before switching State, and the result Wipe step
    /// reuses anime_timer as a countdown.
    /// </summary>
    int anime_flg = 0;
    float anime_timer = 0.0f;

    /// <summary>
    /// Raw distance that addMeter always adds to; viewMeter holds the shown distance in thousandths
    /// and grows only under the conditions checked in addMeter.
    /// </summary>
    float meter = 0.0f;
    int viewMeter = 0;
    public int Score { get { return this.Data.Score; } }
    public int Koban { get { return this.Data.Koban; } }
    /// <summary>
    /// Whole units first, then the skill distance scale as a percent, floored: viewMeter 123456
    /// gives 123, and at scale 150 that becomes 184.
    /// </summary>
    public int ViewMeter
    {
        get
        {
            float meterScale = Skill.MovementDistanceScale / 100.0f;
            int meterTemp = viewMeter / 1000;
            return (int)Mathf.Floor(meterTemp * meterScale);
        }
    }

    /// <summary>
    /// Same whole units as ViewMeter but without the skill distance scale.
    /// </summary>
    public int ViewMaterBase
    {
        get
        {
            return viewMeter / 1000;
        }
    }

    /// <summary>
    /// Clamped at 0, so passing the goal never yields a negative remaining distance.
    /// </summary>
    public int ViewMeterToCastle
    {
        get
        {
            int dist = m_DistanceToGoalAtRungameStart - ViewMeter;
            if (dist < 0)
                dist = 0;
            return dist;
        }
    }

    public float Meter
    {
        get
        {
            return meter;
        }
    }

    Run.UIManager uiManager;
    public Run.UIManager UI { get { return this.uiManager; } }

    bool isEnemyLine;
    public bool IsEnemyLine { get { return isEnemyLine; } }
    EnemyLine enemyLine;

    public bool IsMuteki { get { return Player.muteki_time > 0.0f; } }
    public bool IsBoss { get { return bossManager.IsBoss; } }
    public bool IsSpecialAttack { get { return Player.SAttackState != Player.AttackState.None; } }

    SkillManager skillManager;
    public SkillManager Skill { get { return skillManager; } }

    float cameraShakeTime;
    float cameraShakePower;

    public DeathType deathType;
    float alertTimer = 0.0f;
    /// <summary>
    /// These three fall back to 100 when master data has no speed entry for the selected
    /// character's speed_id at the current grade.
    /// </summary>
    public int DamageScale { get { Data.NyankoDamaSpeedData data = this.CurrentSpeedData; return (data == null) ? 100 : data.damage_scale; } }
    public int SpeedBonus { get { Data.NyankoDamaSpeedData data = this.CurrentSpeedData; return (data == null) ? 100 : data.bonus; } }
    public int CurrentSpeed { get { Data.NyankoDamaSpeedData data = this.CurrentSpeedData; return (data == null) ? 100 : data.speed; } }
    /// <summary>
    /// Clamped to 1 through 10, so init's assignment of 0 stores 1 and setSpeedUp's +2 stops at 10.
    /// </summary>
    public int CurrentSpeedGrade
    {
        get { return this.currentSpeedGrade; }
        set { this.currentSpeedGrade = Mathf.Clamp(value, 1, 10); }
    }
    private int currentSpeedGrade = 1;
    /// <summary>
    /// Looked up afresh on every read from master data, keyed by the selected character's speed_id
    /// and the current grade.
    /// </summary>
    private Data.NyankoDamaSpeedData CurrentSpeedData { get { return SingletonBase<Data.MasterData>.Instance.GetNyankoDamaSpeedData(SingletonBase<Data.UserData>.Instance.SelectedNyankoData.BaseData.speed_id, this.CurrentSpeedGrade); } }
    /// <summary>
    /// True when user data lists at least one limited skill invoked for the current stage id and
    /// stage type.
    /// </summary>
    public bool isLimitedSkill
    {
        get
        {
            if (SingletonBase<Data.UserData>.Instance.GetInvocationStageLimitedSkills(this.Data.CurrentStageData.id, this.Data.CurrentStageData.stage_type).Count > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Chooses where SetCameraAngle places the camera tree; changed through SetCameraFocus and
    /// reset to Player in init.
    /// </summary>
    FocusType cameraFocusType = FocusType.Player;
    public enum FocusType
    {
        Player,
        Navi,
        NaviSpecialAttack,
        PlayerCastleEnd,
        PlayerMoveEnd,
    }

    NoticeController noticeController;
    int comboNum = 0;
    public int ComboNum { get { return comboNum; } }
    MoveGuideController moveGuideController;

    /// <summary>
    /// Counts continues bought or earned by ad; StartResult offers the continue popup only while it
    /// is 0.
    /// </summary>
    int moneyResurrectionCount = 0;
    /// <summary>
    /// False under Liner control or while dash, magnet or gigantic is active; true otherwise.
    /// </summary>
    bool isDistanceDamage { get { if (Player.ControllType == PlayerTouchController.ControllType.Liner) { return false; } if (is_item_dash || is_item_magnet || IsGigantic) { return false; } return true; } }
    /// <summary>
    /// Set every frame in Update before the lock check, so tutorialGuidWait can see taps while the
    /// game is locked.
    /// </summary>
    bool isTouch;

    public enum DeathType
    {
        None,
        Fall,
        Damage,
        TimeUp,
        GiveUp,
        Num
    };
    /// <summary>
    /// Raised once by gameDeath's FallResurectionCheck step with the death type; it and the events
    /// below start as empty delegates so they can be invoked without a null check.
    /// </summary>
    public Action<RunGame.DeathType> EndDeath = (a) => { };

    // スピードが上がったときに発動するイベント
    public Action SpeedValueChanged = delegate { };

    // シーンが変更するときに発動するイベント
    public Action OnChangeScene = delegate { };

    // GroupMissをしたら
    public Action OnEnemyGroupMiss = delegate { };

    /// <summary>
    /// Set by the ranking callbacks or by the send timeout; the result flow changes scene only once
    /// all three are true.
    /// </summary>
    bool sendScoreEnd = false;
    bool sendMeterEnd = false;
    bool sendComboEnd = false;
    /// <summary>
    /// Seconds TransmissionScoreDataCoroutine waits for ranking callbacks before it marks all three
    /// sends as finished.
    /// </summary>
    const float TimeOutSecond = 20;

    /// <summary>
    /// Handle of the running cameraRotate coroutine, so a new SetCameraRotate call can stop it
    /// before starting another.
    /// </summary>
    private Coroutine rotateCoroutine = null;
    /// <summary>
    /// Last thousand-unit step already rewarded with a speed-up; effectStep is recomputed on each
    /// isClearStep call.
    /// </summary>
    private int lastEffectStep = 0;
    private int effectStep = 0;
    private ResultChangeState resultChangeState;
    /// <summary>
    /// Growth factor for the PlayerCastleEnd camera offset; SetCameraAngle raises it each frame
    /// toward 1.
    /// </summary>
    public float count = 0.01f; 
    /// <summary>
    /// Steps of gameDeathEnd, assigned explicitly rather than incremented; ResultPopup waits for
    /// the result popup's buttons to set Wipe.
    /// </summary>
    public enum ResultChangeState
    {
        None,
        NyankoStundup,
        SetData,
        ResultPopup,
        Wipe,
        WipeWait,
        ResultConnectionWait,
        ChangeScene,
    }

    private PurchaseResurrectionState purchaseResurrectionState;
    /// <summary>
    /// Outcome of the server resurrection call, read in the End state of gameMonyeResurrection;
    /// cleared at the start of ConnectionEnd and set back to true only on success.
    /// </summary>
    private bool purchaseResurrectionResult = true;
    /// <summary>
    /// Names passed through ToString to the camera's Animation in init, so they must match the clip
    /// names.
    /// </summary>
    private enum StartCameraAnimationType {
        cam_start,
        cam_start_boss,
    }

    /// <summary>
    /// Sub-state while State is MONEYRESURRECTION; nextState moves to the following member, so
    /// WaitPopup is followed by Connection.
    /// </summary>
    public enum PurchaseResurrectionState
    {
        None,
        WaitPopup,
        Connection,
        End,
    }

    /// <summary>
    /// Filled by onConnectionResult for the resurrection call; questEndApiResult holds the quest
    /// end result and stays null while that call is pending.
    /// </summary>
    private ApiRequestResult apiResult;
    private ApiRequestResult questEndApiResult;

    /// <summary>
    /// Current ConnectionStep as an int; changeState resets it to 0.
    /// </summary>
    private int monyeResurrectionStep;
    private int restoreStep;

    /// <summary>
    /// Resolves scene objects by fixed hierarchy names and subscribes to their events;
    /// GameObject.Find returns null for a missing object, so the following GetComponent or event
    /// hookup would throw.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        controller.rungame = this;

        Player = GameObject.Find("Navi/Player").GetComponent<Player>();
        // Map is read right after SetMapKind; the id is padded to two digits, so map 3 loads its
        // road material manager from GamePrefabs/FieldMapData/map_03/.
        Controller.getInstance().GameData.RunGame.CurrentStageTypeData.SetMapKind();
        int mapId = (int)Controller.getInstance().GameData.RunGame.CurrentStageTypeData.Map;
        string path = string.Format("GamePrefabs/FieldMapData/map_{0:D2}/", mapId);
        Instantiate(Resources.Load<GameObject>(path + "RoadMaterialManager"));
        navi = Navi.Instance;
        MapData = RunGameRuntimeData.Instance.MapData;

        pool = GameObject.Find("Pool").GetComponent<ObjectPool>();

        CameraPos = GameObject.Find("Navi/CameraPos").transform;

        CameraTree = CameraPos.FindChild("CameraTree");
        CameraLeaf = CameraTree.FindChild("CameraLeaf").GetComponent<Camera>();
        cameraTreeLocalRotate = Quaternion.identity;

        uiManager = GameObject.Find("UI Root (2D)").GetComponent<Run.UIManager>();

        bossManager = GameObject.Find("Boss").GetComponent<BossManager>();

        var stageDist = Controller.getInstance().GameData.RunGame.CurrentStageData.distance;
        // Distance still to go for this stage; above 10000 the special-arrival display is enabled.
        m_DistanceToGoalAtRungameStart = stageDist - SingletonBase<Data.UserData>.Instance.CurrentStageDistance;
        if (m_DistanceToGoalAtRungameStart > 10000.0f)
            uiManager.EnableSpecialArrival();

        enemyLine = GameObject.Find("EnemyLine").GetComponent<EnemyLine>();
        enemyLine.end += endEnemyLine;
        isEnemyLine = false;

        skillManager = GameObject.Find("SkillManager").GetComponent<SkillManager>();
        skillManager.OnDamage += this.onDamage;
        skillManager.OnDestroyObject += this.onDestroyObject;
        skillManager.OnHitEnemy += this.onHitEnemy;
        skillManager.OnHitKoban += this.onHitKoban;
        skillManager.OnHitScore += this.onHitScore;
        skillManager.OnHitKougekidama += this.onHitKougekidama;
        skillManager.OnHitMiniHeart += this.onHitMiniHeart;
        skillManager.OnEndDash += this.onEndDash;
        skillManager.OnEndGigantic += this.onEndGigantic;
        skillManager.OnAddSpecialPower += this.onAddSpecialPower;

        areaManager = gameObject.AddComponent<AreaManager>();
        areaManager.OnInterimReportClose += this.setResultBonus;
        areaManager.OnCannonFinish += this.cannonFinish;

        noticeController = GameObject.Find("UI Root (2D)/Camera/Center/NoticePanel").GetComponent<NoticeController>();
        noticeController.BossNoticeCallback += this.showTutorialBossAttack;
        this.Player.OnEndStartJump += this.onEndStartJump;
        this.Player.OnLockLine += this.resetItemEffect;

        bossManager.OnBossBattleEnd += this.onBossBattleEnd;
        // Boss runs end when the castle battle finishes, other runs when the move ends; both lead
        // into onRunGameEnd and the result flow.
        if (this.Data.IsBossRun)
            areaManager.OnCastleBattleFinish += this.onRunGameEnd;
        else
            areaManager.OnMoveEnd += this.onRunGameEnd;

        // The special-gauge guide is hooked up only while the tutorial is unfinished.
        if( !SingletonBase<Data.UserData>.Instance.IsTutorialEnd )
        {
            bossManager.OnSpecialGaugeMax += this.showTutorialSpecialGaugeMax;
        }
    }

    private void showTutorialSpecialGaugeMax()
    {
        this.StartTutorialGuid(10);
    }

    private void showTutorialBossAttack()
    {
        this.StartTutorialGuid(3);
    }

    /// <summary>
    /// Waits until the player shows the pausing animation, then 0.4 seconds of scaled time, then
    /// opens the teaching window at panel depth 1000 and freezes the game by setting timeScale to 0
    /// and locking the controller. The button callback undoes both only once, guarded by
    /// btnClicked, and destroys the window 5 seconds later.
    /// </summary>
    private IEnumerator tutorialToriWait()
    {
        while (!this.Player.IsAnimation("pl_pausing", 0))
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.4f);

        GameObject origObj = Resources.Load("GamePrefabs/UIs/Tutorial/ToriTeachWindow") as GameObject;
        GameObject obj = Instantiate(origObj, Vector3.one, Quaternion.identity) as GameObject;
        obj.transform.SetParent(GameObject.Find("Center").transform, false);

        ToriTeachWindowController toriTeachController = obj.GetComponent<ToriTeachWindowController>();
        UIPanel toriPanel = obj.GetComponent<UIPanel>();
        toriPanel.depth = 1000;

        ToriTeachWindowParam param = new ToriTeachWindowParam();

        if( this.Data.IsBossRun )
        {
            param.MessageID = 184;
        }
        else
        {
            param.MessageID = 181;
        }

        param.Icon = ToriTeachWindowParam.IconType.A;

        bool btnClicked = false;
        param.CallbackButton = () =>
        {
            if( btnClicked ) { return; }
            btnClicked = true;

            Time.timeScale = 1.0f;
            Controller.getInstance().is_lock = false;
            toriTeachController.HideStart();
            Destroy( obj, 5f );
        };

        toriTeachController.Setup( param );
        toriTeachController.ShowStart();

        Controller.getInstance().is_lock = true;
        Time.timeScale = 0.0f;
    }

	/// <summary>
	/// Resets per-run state: skills are registered first, then Data is cleared and seeded with the
	/// start score, coins and distance for the main character's initial_evolve, and both distance
	/// counters copy the seeded meter. The start camera clip depends on whether this is a boss run.
	/// </summary>
	protected override void init ()
	{
        base.init();

        this.setSkill();

        Road.NextId = 0;

        is_start = false;
        is_item_dash = false;
        is_item_magnet = false;
        IsGigantic = false;
        IsCameraLock = true;

        this.Data.ClearData();
        int tototo = Controller.getInstance().GameData.RunGameLoad.MainCharacterLoadList[0].BaseData.initial_evolve;
        MoveAreaStartpointData moveAreaStartpointData = SingletonBase<Data.MasterData>.Instance.MoveAreaStartpoint(tototo);
        this.Data.Score = moveAreaStartpointData.start_score;
        this.Data.Koban = moveAreaStartpointData.start_money;
        this.Data.Meter = moveAreaStartpointData.start_distance;

        meter = this.Data.Meter;
        // Stored in thousandths: a start distance of 50 gives viewMeter 50000 and ViewMaterBase
        // 50.
        viewMeter = (int)this.Data.Meter * 1000;

        for (int i = 0; i < fever.Length; i++)
        {
            fever[i] = false;
        }

        // Clamped by the property, so the grade actually starts at 1.
        this.CurrentSpeedGrade = 0;

        if( this.Data.IsBossRun)
            CameraLeaf.transform.GetComponent<Animation>().Play(StartCameraAnimationType.cam_start_boss.ToString());
        else
            CameraLeaf.transform.GetComponent<Animation>().Play(StartCameraAnimationType.cam_start.ToString());

        cameraShakeTime = 0.0f;
        cameraShakePower = 0.0f;

        // Replaces every group slot with a fresh SetBonusData; the three arrays share the length
        // 36, so one loop covers them all.
        for (int i = 0; i < enemySetList.Length; i++)
        {
            enemySetList[i] = new SetBonusData();
            kobanSetList[i] = new SetBonusData();
            scoreSetList[i] = new SetBonusData();
        }

        deathType = DeathType.None;
        bossManager.SetActive(true);
        bossManager.SetUIManager(uiManager);

        cameraFocusType = FocusType.Player;
        comboNum = 0;

        moneyResurrectionCount = 0;

        if( this.Data.IsBossRun )
        {
            uiManager.hideMeter();
        }
    }

    /// <summary>
    /// True when the flag's bit is set in the stored tutorial progress; for example, progress 5
    /// tested with a flag of 4 gives true.
    /// </summary>
    private static bool TestTutorialFlag(NKBDefine.TutorialProgres flag)
    {
        int progress = SingletonBase<Data.UserData>.Instance.TutorialProgress;
        var result = progress & (int)flag;
        return (result != 0);
    }

    /// <summary>
    /// alwaysProc runs every frame; the state handlers run only while the controller is not locked,
    /// which the tutorial guides use to freeze play.
    /// </summary>
    void Update()
    {
        isTouch = Input.GetButtonUp("Fire1");

        alwaysProc();
        if (!controller.is_lock)
        {
            normalProc();
        }
    }

    protected override void normalProc()
    {
        switch (State)
        {
            case RUNGAME_STATE.START:
                gameStart();
                break;

            case RUNGAME_STATE.PLAY:
                gamePlay();
                break;

            case RUNGAME_STATE.PAUSE:
                gamePause();
                break;

            case RUNGAME_STATE.DEATH:
                gameDeath();
                break;

            case RUNGAME_STATE.RESURRECTION:
                gameResurrection();
                break;

            case RUNGAME_STATE.NEXTAREA:
                gameNextArea();
                break;

            case RUNGAME_STATE.DEATHEND:
                gameDeathEnd();
                break;

            case RUNGAME_STATE.MONEYRESURRECTION:
                gameMonyeResurrection();
                break;

            case RUNGAME_STATE.PURCHASEJEWEL:
                gamePurchaseJewel();
                break;
        }
    }

    /// <summary>
    /// Camera follow runs after Update so it sees this frame's Navi and player positions; a
    /// timeScale of 0 freezes it.
    /// </summary>
    void LateUpdate()
    {
        // ポーズ中はカメラを動かさない
        if (Time.timeScale == 0.0f)
        {
            return;
        }

        SetCameraAngle();
    }

    /// <summary>
    /// Builds the camera in three layers: CameraPos copies the Navi's pose, CameraTree is placed by
    /// the focus type and blended toward that spot, and, while not locked, it gets a height and
    /// depth offset from the player's local height plus shake while CameraLeaf tilts to follow.
    /// Nothing moves while the controller is locked or once the player is dead.
    /// </summary>
    public void SetCameraAngle()
    {
        // ポーズ中はカメラを動かさない
        if (Controller.getInstance().is_lock)
        {
            return;
        }

        Vector3 nyankoLocalPosition = Player.NyankoLocalPosition;

        if (!Player.IsDeath)
        {
            // Previous local position, kept so the new target can be blended from it.
            Vector3 before = CameraTree.localPosition;

            // 普通のナビ移動
            CameraPos.position = navi.Transform.position;
            CameraPos.rotation = navi.Transform.rotation;
            switch (cameraFocusType)
            {
                case FocusType.Player:
                    CameraTree.position = Player.NyankoPosition;
                    break;

                case FocusType.Navi:
                    CameraTree.position = navi.Transform.position;
                    break;

                case FocusType.NaviSpecialAttack:
                    CameraTree.position = navi.Transform.position + navi.Transform.TransformDirection(Vector3.up) * 2.3f + navi.Transform.TransformDirection(Vector3.back) * 0.3f;
                    break;
                 
                case FocusType.PlayerCastleEnd:
                    // Offset down and right scaled by count: count grows by half of itself each
                    // frame while below 0.1 (0.01, 0.015, 0.0225, ...), then by 0.05 per frame,
                    // capped at 1, so the offset eases in.
                    CameraTree.position = Player.NyankoPosition + navi.Transform.TransformDirection(Vector3.down) * 1.8f*count + navi.Transform.TransformDirection(Vector3.right) * 0.7f * count;
                    if (count < 0.1f)
                    {
                        count += count / 2;
                    }
                    else if (count < 1f)
                    {
                        count += 0.05f;
                    }

                    if (count > 1f)
                    {
                        count = 1f;
                    }

                    break;

                case FocusType.PlayerMoveEnd:
                    // This focus only locks the camera, so the tree keeps its last local position
                    // relative to the Navi.
                    IsCameraLock = true;
                    break;

                default:
                    break;

            }
            // Rotation is cleared while the position is worked out, and the stored
            // cameraTreeLocalRotate is reapplied afterwards.
            CameraTree.localRotation = Quaternion.identity;
            Vector3 tree_pos;
            // In START the target is used directly; later frames move 20% of the way from the
            // previous position, and under Liner control x follows at once.
            if (State == RUNGAME_STATE.START)
            {
                tree_pos = CameraTree.localPosition;
            }
            else
            {
                tree_pos = Vector3.Lerp(before, CameraTree.localPosition, 0.2f);

                if (Player.ControllType == PlayerTouchController.ControllType.Liner)
                {
                    tree_pos.x = CameraTree.localPosition.x;
                }
            }

            // カメラロック中は移動しない
            if (!IsCameraLock)
            {

                // Height offset from the player's local height: y 32 gives -0.23 - 2 = -2.23,
                // capped at CAMERA_TOP. Depth moves by the same -y/16 and is not allowed below
                // -0.5.
                float pos_y = -0.23f - nyankoLocalPosition.y / 16f;
                if (pos_y > CAMERA_TOP)
                {
                    pos_y = CAMERA_TOP;
                }

                tree_pos.y += pos_y;
                tree_pos.z += -nyankoLocalPosition.y / 16f;

                if (tree_pos.z < -0.5f)
                {
                    tree_pos.z = -0.5f;
                }

                // Shake adds a random offset of up to cameraShakePower on each axis until
                // cameraShakeTime runs out.
                if (cameraShakeTime >= 0)
                {
                    cameraShakeTime -= Time.deltaTime;
                    tree_pos += new Vector3(
                        UnityEngine.Random.Range(-cameraShakePower, cameraShakePower),
                        UnityEngine.Random.Range(-cameraShakePower, cameraShakePower),
                        UnityEngine.Random.Range(-cameraShakePower, cameraShakePower));
                }

                // Tilt only when no camera clip is playing, so a playing clip keeps control. Pitch
                // is 27 minus -y, with -y floored at -20 (y 30 gives 47, y -10 gives 17); yaw is
                // -x; the leaf eases 30% per frame toward it.
                if (!CameraLeaf.GetComponent<Animation>().isPlaying)
                {
                    float rleaf_x = -nyankoLocalPosition.y * 1.0f;
                    float rleaf_y = nyankoLocalPosition.x * -1;

                    if (rleaf_x < -20.0f) rleaf_x = -20f;

                    Quaternion rleaf = Quaternion.Euler(new Vector3(27f - rleaf_x, rleaf_y, 0));

                    CameraLeaf.transform.localRotation = Quaternion.Lerp(CameraLeaf.transform.localRotation, rleaf, 0.3f);
                }
            }

            CameraTree.localPosition = tree_pos;
            CameraTree.localRotation = cameraTreeLocalRotate;

            // Dash widens the field of view by 1 per frame up to 110; otherwise it returns by 1
            // per frame to 90.
            if (is_item_dash)
            {
                if (CameraLeaf.fieldOfView < 110.0f)
                {
                    CameraLeaf.fieldOfView += 1.0f;
                }
            }
            else
            {
                if (CameraLeaf.fieldOfView > 90.0f)
                {
                    CameraLeaf.fieldOfView -= 1.0f;
                }
                else if (CameraLeaf.fieldOfView < 90.0f)
                {
                    CameraLeaf.fieldOfView += 1.0f;
                    if (CameraLeaf.fieldOfView > 90.0f)
                    {
                        CameraLeaf.fieldOfView = 90.0f;
                    }
                }
            }

        }
    }

    public void SetCameraFocus(FocusType type)
    {
        cameraFocusType = type;
    }

    /// <summary>
    /// Any rotation started here is stopped first so only one such coroutine writes
    /// cameraTreeLocalRotate. A time of 0 or less applies the rotation at once; otherwise rotation,
    /// time and delay are packed in one float array, the single argument a string-named
    /// StartCoroutine accepts.
    /// </summary>
    public void SetCameraRotate(Vector3 rotate, float time, float delay = 0)
    {
        if (rotateCoroutine != null) StopCoroutine(rotateCoroutine);
        rotateCoroutine = null;

        if (time <= 0.0f)
        {
            cameraTreeLocalRotate = Quaternion.Euler(rotate);
        }
        else
        {
            rotateCoroutine = StartCoroutine("cameraRotate", new float[] { rotate.x, rotate.y, rotate.z, time, delay });
        }
    }

    /// <summary>
    /// Indices 0-2 are the target Euler angles, 3 the duration and 4 the delay; delays of 0.02 or
    /// less are skipped. Interpolates from the rotation current at the start by elapsed fraction
    /// (0.5 s into 2 s is 25%) and snaps to the target at the end.
    /// </summary>
    IEnumerator cameraRotate(float[] parameterList)
    {
        if (parameterList[4] > 0.02f)
        {
            yield return new WaitForSeconds(parameterList[4]);
        }
        Quaternion baseCamera = cameraTreeLocalRotate;
        Quaternion toCamera = Quaternion.Euler(new Vector3(parameterList[0], parameterList[1], parameterList[2]));

        float timer = Time.time;
        while (Time.time - timer < parameterList[3])
        {
            float per = (Time.time - timer) / parameterList[3];
            cameraTreeLocalRotate = Quaternion.Lerp(baseCamera, toCamera, per);
            yield return new WaitForEndOfFrame();
        }
        cameraTreeLocalRotate = toCamera;
        yield return null;
    }


    /// <summary>
    /// Overwrites any running shake; SetCameraAngle counts cameraShakeTime down.
    /// </summary>
    public void SetCameraShake(float time, float power)
    {
        cameraShakeTime = time;
        cameraShakePower = power;
    }

    void gameStart()
    {
    }

    /// <summary>
    /// Sets the Navi to 200 and widens the field of view by one step at once; gamePlay keeps 200
    /// while is_item_dash is set.
    /// </summary>
    public void SetDash()
    {
        Player.SetDash();
        navi.SetSpeed(200f, false);
        uiManager.SetDashLine(true);

        if (CameraLeaf.fieldOfView < 110.0f)
        {
            CameraLeaf.fieldOfView += 1.0f;
        }

    }

    /// <summary>
    /// Dash-end callback: returns to the grade speed, puts the player into fall and jump, and
    /// grants 1 second of invincibility.
    /// </summary>
    void onEndDash()
    {
        is_item_dash = false;
        uiManager.SetDashLine(false);
        navi.SetSpeed(CurrentSpeed, false);
        Player.IsFall = true;
        Player.IsJump = true;
        Player.setMuteki(1, true);
    }

    void onEndGigantic()
    {
        Player.EndGigantic();
    }

    /// <summary>
    /// Picks the Navi speed by priority each frame: start jump 120, dash 200, fever 120, then the
    /// boss cases; otherwise the current speed is left as is. Direct and area-change preparation
    /// then end item effects and force 120 (direct only after the tutorial). It also drives the
    /// low-health warning and the speed-up on each new step.
    /// </summary>
    void gamePlay()
    {
        if (Player.is_start_jump)
        {
            navi.SetSpeed(120f, false);
        }
        else if (is_item_dash)
        {
            navi.SetSpeed(200f, false);
        }
        else if (IsFever)
        {
            navi.SetSpeed(120f, false);
        }
        else if (IsBoss)
        {
            int speed = 100;
            if (IsSpecialAttack)
            {
                // The special gauge drains 100 per second while a special attack runs.
                float decGauge = Time.deltaTime * 200f / 2f;
                bossManager.SpecialGauge -= decGauge;
                switch (Player.SAttackState)
                {
                    case Player.AttackState.Start:
                        {
                            speed = 200;
                            uiManager.SetDashLine(true);
                            uiManager.ShowSpecialAttackRush();
                        }
                        break;

                    case Player.AttackState.Attack:
                        {
                            speed = 0;
                            uiManager.SetDashLine(false);
                            // Between hits, an empty gauge ends the attack, and a gauge that this
                            // frame's drain would empty triggers one more attack.
                            if (Player.IsAttack == false)
                            {
                                if (bossManager.SpecialGauge <= 0.0f)
                                {
                                    Player.SetAttackEnd();
                                }
                                else if (bossManager.SpecialGauge <= decGauge)
                                {
                                    Player.AttackProc();
                                }
                            }
                        }
                        break;

                    case Player.AttackState.End:
                        {
                            speed = 120;
                            // The attack state is cleared only once the player is running again.
                            if (Player.IsRun)
                            {
                                Player.SAttackState = Player.AttackState.None;
                                UI.ResetSpecialAttack();
                            }
                        }
                        break;
                }
            }
            else
            {
                speed = 120;
            }


            if (!is_item_dash)
            {
                navi.SetSpeed(speed, false);
            }
        }

        if (Player.IsDirect)
        {
            resetItemEffect();
            if( SingletonBase<Data.UserData>.Instance.IsTutorialEnd )
            {
                navi.SetSpeed( 120f, false );
            }
        }

        if (Player.IsAreaChangePrepare)
        {
            resetItemEffect();
            navi.SetSpeed(120f, false);
        }

        // The warning threshold is three seconds' worth of running damage. The first 3 seconds
        // below it blink fast (6), then slow to 0.5; recovering resets the timer so the next drop
        // blinks fast again.
        if (Player.Health < Player.RunDamageToOneSecond * 3)
        {
            if (alertTimer < 3.0f)
            {
                alertTimer += Time.deltaTime;
                uiManager.SetWaringViewSpeed(6);
            }
            else
            {
                uiManager.SetWaringViewSpeed(0.5f);
            }
        }
        else
        {
            if (alertTimer > 0)
            {
                alertTimer = 0.0f;
            }
            uiManager.SetWaringViewSpeed(0.5f);
        }

        // isClearStep also stores effectStep, which is copied into lastEffectStep so each step
        // raises the speed only once.
        if (isClearStep())
        {
            setSpeedUp();
            uiManager.PlayClearStepLabel();
            lastEffectStep = effectStep;

        }
    }

    public int LastEffectStep { get { return this.lastEffectStep; } }

    /// <summary>
    /// The step is ViewMeter in thousands for normal runs and Score in thousands for boss runs, by
    /// integer division: ViewMeter 2500 gives 2, which is true when lastEffectStep is 1. Overwrites
    /// effectStep as a side effect.
    /// </summary>
    public bool isClearStep()
    {
        effectStep = 0;
        if (!this.Data.IsBossRun)
        {
            effectStep = (int)Mathf.Floor(ViewMeter / 1000);
        }
        else
        {
            effectStep = (int)Mathf.Floor(Score / 1000);
        }

        if (effectStep > lastEffectStep)
        {
            return true;
        }

        return false;
    }

    void gamePause()
    {
    }

    /// <summary>
    /// Restores the music volume lowered for the continue popup, plays the revive sound and effect
    /// for damage and give-up deaths, and enters RESURRECTION with the step reset so
    /// gameResurrection starts at step 0.
    /// </summary>
    public void StartResurrection()
    {
        Debug.Log("StartResurrection");
        setRessurectionBGMVolume(false);


        if (deathType == DeathType.Damage || deathType == DeathType.GiveUp)
        {
            SoundManager.Instance.Play(MasterDataTable.CommonSe.se1_resurrection, SoundManager.Port.Item);

            GameObject resurrection_eff = EffectManager.Instance.Create(22);
            resurrection_eff.name = "resurrection";
            resurrection_eff.transform.parent = Player.EffectTransform;
            resurrection_eff.transform.localPosition = Vector3.zero;
            resurrection_eff.transform.localScale = Vector3.one;
            Destroy(resurrection_eff, 1.0f);
        }

        State = RUNGAME_STATE.RESURRECTION;

        anime_flg = 0;
        anime_timer = 0.0f;
    }

    /// <summary>
    /// Ends a resurrection: back to PLAY with the death, drop and direct flags cleared, plus a 4
    /// second skill dash.
    /// </summary>
    public void Resurrection()
    {
        State = RUNGAME_STATE.PLAY;
        Player.IsDeath = false;
        Player.IsDrop = false;
        Player.IsDirect = false;
        Skill.SetDash(4f);
    }

    /// <summary>
    /// Step 0 waits 1 second only for damage deaths; step 1 clears the player's offset and calls
    /// Resurrection. A fall death also restarts the player at local height 3.5 and clears
    /// deathType.
    /// </summary>
    void gameResurrection()
    {
        switch (anime_flg)
        {
            case 0:
                if (deathType == DeathType.Damage)
                {
                    anime_timer += Time.deltaTime;

                    if (anime_timer > 1.0f)
                    {
                        anime_flg = 1;
                        anime_timer = 0.0f;
                    }
                }
                else
                {
                    anime_flg = 1;
                    anime_timer = 0.0f;
                }
                break;

            case 1:
                {
                    Player.ClearNekoRootPos();
                    Player.NyankoLocalPosition = Vector3.zero;

                    if (deathType == DeathType.Fall)
                    {
                        deathType = DeathType.None;
                        Player.NyankoLocalPosition = new Vector3(0, 3.5f, 0);
                        State = RUNGAME_STATE.PLAY;
                        Player.IsDeath = false;
                        Player.IsDirect = false;
                    }

                    Resurrection();
                    anime_flg = 0;
                    anime_timer = 0.0f;
                    break;
                }
        }
    }

    void gameNextArea()
    {
    }

    /// <summary>
    /// The player stops following the Navi and State becomes NEXTAREA, whose handler is empty,
    /// until the area manager reports the cannon finished through cannonFinish.
    /// </summary>
    public void SetCannon(GameObject cannon)
    {
        Player.NaviFollowType = Player.NaviFollowState.NotFollow;

        Player.SetCannon(cannon);

        State = RUNGAME_STATE.NEXTAREA;
        areaManager.SetCannon(cannon);
    }

    /// <summary>
    /// Back to PLAY after the cannon. Boss areas hide the boss UI; other areas show it unless this
    /// is a boss run. The area notice shows only in normal runs before the cannon end; then the
    /// pool is emptied and the cannon count raised.
    /// </summary>
    void cannonFinish()
    {
        State = RUNGAME_STATE.PLAY;


        if (areaManager.Type == AreaData.Type.Boss)
            uiManager.SetBossActiveUI(false);
        else if( !Data.IsBossRun )
            uiManager.SetBossActiveUI(true);

        Player.FinishToriDash();
        Player.IsCanon = false;

        if (!this.Data.IsBossRun)
        {
            if (!areaManager.IsCannonEnd)
            {
                noticeController.SetStart(areaManager.Type);
            }
        }

        pool.RemoveAll();

        this.Data.CannonCount += 1;

    }

    /// <summary>
    /// Applied when the interim report closes: score-type bonuses add BonusArgs[0] as scaled score
    /// plus 100 coins, StrayBoss adds BonusArgs[0] to the shown distance plus 100 coins, and Zeny
    /// adds BonusArgs[0] coins; other types give nothing.
    /// </summary>
    void setResultBonus()
    {
        switch (areaManager.BonusType)
        {
            case AreaBonusData.Type.EnemyLine:
            case AreaBonusData.Type.CastleBoss:
            case AreaBonusData.Type.Score:
                addScore(areaManager.BonusArgs[0], true);
                addKoban(100);
                break;

            case AreaBonusData.Type.StrayBoss:
                // Added to viewMeter directly, so it bypasses the PLAY, road and boss-run checks
                // in addMeter.
                addViewMeter(areaManager.BonusArgs[0]);
                addKoban(100);
                break;

            case AreaBonusData.Type.Zeny:
                addKoban(areaManager.BonusArgs[0]);
                break;
        }
    }

    public void StartJumpGuide()
    {
        noticeController.SetStart(NoticeController.NoticeType.Tap);
    }

    /// <summary>
    /// Death sequence: after deathEndWaitSecond it plays the UI animation for the death type if
    /// there is one, waits for it to stop and hides it, then raises EndDeath once and idles in End
    /// until another handler changes State.
    /// </summary>
    void gameDeath()
    {
        switch ((DeathState)anime_flg)
        {
            case DeathState.Start:
            {
                anime_timer = 0;
                ++anime_flg;

                break;
            }
            case DeathState.Wait:
            {
                anime_timer += Time.deltaTime;

                if (anime_timer < deathEndWaitSecond)
                {
                    break;
                }

                Animation deathAnim = uiManager.getDeathAnimation(deathType, true);

                if (deathAnim == null)
                {
                    // No animation for this type, so go straight to raising EndDeath.
                    anime_flg = (int)DeathState.FallResurectionCheck;
                    break;
                }

                ++anime_flg;
                break;
            }

            case DeathState.Animation:
            {
                // Fetched again with false; the Wait step only advanced here after a non-null
                // result for the same deathType.
                Animation deathAnim = uiManager.getDeathAnimation(deathType, false);
                if (!deathAnim.isPlaying)
                {
                    deathAnim.gameObject.SetActive(false);
                    ++anime_flg;
                }
                break;
            }

            case DeathState.FallResurectionCheck:
            {
                EndDeath(deathType);
                ++anime_flg;
                break;
            }

            case DeathState.End:
            {
                break;
            }
        }
    }

    /// <summary>
    /// The raw meter always grows; the shown distance grows only while the boss road allows it,
    /// State is PLAY and this is not a boss run.
    /// </summary>
    public void addMeter(float add_meter)
    {
        if (bossManager.Road.IsAddMeter && State == RUNGAME_STATE.PLAY && !Controller.getInstance().GameData.RunGame.IsBossRun)
        {
            addViewMeter(add_meter);
        }
        meter += add_meter;
    }

    /// <summary>
    /// Converted to thousandths and truncated: 0.0125 adds 12.
    /// </summary>
    void addViewMeter(float add_meter)
    {
        viewMeter += (int)(add_meter * 1000f);

    }

    /// <summary>
    /// Zero fields in the master data are logged as an error and replaced one by one with 50
    /// enemies, 40 to clear and a 10000 bonus, so the line can still run. Each start is counted in
    /// AreaCounts[1].
    /// </summary>
    public void StartEnemyLine(int id)
    {
        StageEnemyLineData enemyLineData = this.MapData.GetEnemyLineData(id);
        if (enemyLineData.EnemyNum == 0 || enemyLineData.ClearNum == 0 || enemyLineData.BonusPoint == 0)
        {
            Debug.LogError("EnemylineData is Null");
            enemyLineData.EnemyNum = (enemyLineData.EnemyNum != 0) ? enemyLineData.EnemyNum : 50;
            enemyLineData.ClearNum = (enemyLineData.ClearNum != 0) ? enemyLineData.ClearNum : 40;
            enemyLineData.BonusPoint = (enemyLineData.BonusPoint != 0) ? enemyLineData.BonusPoint : 10000;
        }

        isEnemyLine = true;
        this.Data.AreaCounts[1] += 1;
        enemyLine.SetStart(enemyLineData);
        Player.StartEnemyLine();

    }

    /// <summary>
    /// Counts a success; isEnemyLine is cleared in endEnemyLine, not here.
    /// </summary>
    public void FinishEnemyLine()
    {
        this.Data.EnemyLineSuccessCount += 1;

        enemyLine.SetEnd();
        Player.FinishEnemyLine();
    }

    /// <summary>
    /// Receives the 0 to 255 value from the iTween calls in changeSpeed.
    /// </summary>
    void colorSpeedUp(float value)
    {
        uiManager.SetSpeedUp(value);
    }

    /// <summary>
    /// Four fever slots; SetFeverFlg marks one, and SetEmptyFever clears them all and passes
    /// game_fever_emp to the UI.
    /// </summary>
    bool[] fever = new bool[4];
    public void SetFeverFlg(int index)
    {
        fever[index] = true;
        uiManager.SetFever(index, "");
    }

    public void SetEmptyFever()
    {
        for (int i = 0; i < fever.Length; i++)
        {
            fever[i] = false;
            uiManager.SetFever(i, "game_fever_emp");
        }
    }

    /// <summary>
    /// Handler for the enemy line's end event; after it, kills no longer add line bonus counts.
    /// </summary>
    void endEnemyLine(GameObject sender)
    {
        isEnemyLine = false;
        areaManager.SetEnemyLineResult(enemyLine);
    }

    /// <summary>
    /// Maps the guide id to its progress bit (ids not listed use bit 0), shows the guide only if
    /// that bit is not yet set, saves the bit before waiting, and freezes play until the guide
    /// closes.
    /// </summary>
    public void StartTutorialGuid(int id)
    {
        TutorialManager tutorialManager = TutorialManager.getInstance();
        if( tutorialManager == null )
        {
            return;
        }

        int tutorialFlag = 1 << 0;
        switch ((TutorialManager.TutorialList)id)
        {
            case TutorialManager.TutorialList.TUTORIAL:
                tutorialFlag = 1 << 0;
                break;
            case TutorialManager.TutorialList.MOVE_TUTORIAL:
                tutorialFlag = 1 << 1;
                break;
            case TutorialManager.TutorialList.ENEMYLINE_TUTORIAL:
                tutorialFlag = 1 << 2;
                break;
            case TutorialManager.TutorialList.BOSSBATTLE_TUTORIAL:
                tutorialFlag = 1 << 3;
                break;
            case TutorialManager.TutorialList.MOVE_TUTORIAL_END:
                tutorialFlag = 1 << 5;
                break;
            case TutorialManager.TutorialList.MOVE_TUTORIAL_END2:
                tutorialFlag = 1 << 6;
                break;
            case TutorialManager.TutorialList.SPECIAL_GAUGE_TUTORIAL:
                tutorialFlag = 1 << 4;
                break;
        }

        if( ( SingletonBase<Data.UserData>.Instance.UserParam.tutorial_progress & tutorialFlag ) != 0 )
        {
            return;
        }

        uiManager.showTutorialGuid(id);
        tutorialManager.saveTutorialProgress(tutorialFlag);
        StartCoroutine(tutorialGuidWait(uiManager.hideTutorialGuid));
    }

    /// <summary>
    /// Freezes time and locks the controller, then counts one nominal frame (1 / targetFrameRate)
    /// per rendered frame, since scaled time is stopped; at 30 fps the 10 second cap is 300 frames.
    /// A tap closes it once more than 1 second has counted; counting pauses while is_quitpopup is
    /// set.
    /// </summary>
    private IEnumerator tutorialGuidWait(System.Action CallBackFunction = null)
    {
        int TIME = 10;

        Controller.getInstance().is_lock = true;
        Time.timeScale = 0.0f;
        float timer = 0.0f;
        float stepTime = 1.0f / Application.targetFrameRate;
        while (timer < TIME)
        {
            if (!controller.is_quitpopup)
            {
                timer += stepTime;
                if (isTouch && timer > 1)
                {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 1.0f;
        Controller.getInstance().is_lock = false;

        if( CallBackFunction != null )
        {
            CallBackFunction();
        }
    }

    #region Damage & Score & Koban

    /// <summary>
    /// Skill manager callbacks: each forwards to the counters and scoring below, and every score
    /// they add goes through the score scale.
    /// </summary>
    void onDamage(float value, bool is_obj)
    {
        addDamage(value, is_obj);
    }

    /// <summary>
    /// Counts the destroyed object by type before scoring.
    /// </summary>
    void onDestroyObject(int value, hitObject.Type type)
    {
        this.Data.DestoryCounts[(int)type] += 1;
        addScore(value, true);
    }

    void onHitEnemy(int value, EnemyBase.EnemyType type)
    {
        addEnemyKillCount(type);
        addScore(value, true);

    }

    void onHitKoban(int num, int score, kobanObject.Type type)
    {
        addKoban(num, type);
        addScore(score, true);

    }

    void onHitScore(int value, ScoreObject.Type type)
    {
        addScore(value, type);
    }

    void onHitKougekidama(int value, kougekidamaObject.Type type)
    {
        addScore(value, type);
    }

    void onHitMiniHeart(int value)
    {
        addScore(value, true);
    }

    /// <summary>
    /// Ignored while direct, preparing an area change or invincible. Object hits are absorbed by a
    /// shield or damage-invalid skill with a flash and 0.1 s invincibility; otherwise the damage is
    /// scaled by DamageScale percent (20 at 150 becomes 30) and followed by shake, 1 s
    /// invincibility and a broken combo. Returns whether the player is now dead.
    /// </summary>
    bool addDamage(float damage, bool is_obj = false)
    {
        if (Player.IsDirect || Player.IsAreaChangePrepare)
        {
            return false;
        }

        if (Player.muteki_time > 0) return false;

        if (is_obj)
        {
            if (IsShield || this.Skill.IsInvalidDamage)
            {
                Controller.getInstance().SetFlash(1, 120, 0, 0.3f, DamegeInvalidColor);
                Player.setMuteki(0.1f, true);
                return false;
            }

            damage = damage * DamageScale / 100;

            Player.AddDamage(damage);
            this.Data.DamageCount += 1;

            Controller.getInstance().setFade(120, 0, 0.3f, DamageColor);

            SetCameraShake(0.25f, 0.6f);
            Player.setMuteki(1f, true);

            failedCombo();
        }

        float per = 0.0f;
        // At 0 health a guts skill keeps the player alive and in PLAY; otherwise death goes
        // through the skill manager as Damage for object hits and GiveUp for other damage.
        if (Player.Health > 0)
        {
            if ((Player.Health / Player.HealthMax) > 0.01f)
            {
                per = Player.Health / Player.HealthMax;
            }
            else
            {
                per = 0.01f;
            }
        }
        else
        {
            if (this.Skill.IsGuts == true)
            {
                per = 0.01f;
                Player.IsDeath = false;
                this.State = RUNGAME_STATE.PLAY;
                Player.IsDirect = false;
            }
            else
            {
                per = 0.0f;

                if (is_obj)
                {
                    this.Skill.SetDeath(DeathType.Damage);
                }
                else
                {
                    this.Skill.SetDeath(DeathType.GiveUp);
                }
            }
        }

        uiManager.SetHealth(Player.Health);

        return Player.IsDeath;
    }

    /// <summary>
    /// Starts the death for the given type: a fall drops the player and breaks the combo, damage
    /// plays the crash, and time-up and give-up slide. Every type, even an unknown one that is only
    /// logged, then enters DEATH with the step reset, stops the Navi, plays the death sound and
    /// clears the player's movement.
    /// </summary>
    public void SetDeath(RunGame.DeathType type)
    {
        deathType = type;
        switch (deathType)
        {
            case DeathType.Fall:
                {
                    Player.IsDrop = true;
                    Player.IsDeath = true;

                    failedCombo();
                    // A fall also passes 0.1 damage through the skill manager.
                    skillManager.AddDamage(0.1f, true);
                }
                break;

            case DeathType.Damage:
                {
                    Player.SetDeathCrash();
                }
                break;

            case DeathType.TimeUp:
            case DeathType.GiveUp:
                {
                    Player.SetDeathSliding();
                    failedCombo();
                }
                break;

            default:
                Debug.LogError("SetDeath Error!!");
                break;
        }

        State = RUNGAME_STATE.DEATH;
        anime_flg = 0;
        anime_timer = 0.0f;

        navi.SetSpeed(0f, false);


        SoundManager.Instance.Play(MasterDataTable.CommonSe.se9_player_death, SoundManager.Port.Effect);

        Player.move_power = Vector3.zero;
    }

    /// <summary>
    /// Ignored once the player is dead; otherwise goes through SetHealth so the UI reads the
    /// player's health after Player.SetHealth.
    /// </summary>
    public void addHealth(float add)
    {
        if (Player.IsDeath) return;
        SetHealth(Player.Health + add);
    }

    public void SetHealth(float value)
    {
        Player.SetHealth(value);
        uiManager.SetHealth(Player.Health);
    }

    /// <summary>
    /// The percent scale is the skill score scale (or 100 when scaling is off) plus the selected
    /// character's level score_bonus, in integer math: 500 at 120 + 10 gives 650. The level bonus
    /// applies even when scaling is off.
    /// </summary>
    void addScore(int add, bool scaleEnabled = true)
    {
        int scoreScale = this.Skill.LocalScoreScale;
        if (scaleEnabled == false) scoreScale = 100;
        var nekoDamaLvData = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaLvData(SingletonBase<Data.UserData>.Instance.SelectedNyankoData.ID, SingletonBase<Data.UserData>.Instance.SelectedNyankoData.level);
        scoreScale += nekoDamaLvData.score_bonus;
        this.Data.Score += add * scoreScale / 100;
    }

    void addScore(int add, ScoreObject.Type type)
    {
        addScore(add, true);
        this.Data.ScoreGetCounts[(int)type] += 1;
    }

    void addScore(int add, kougekidamaObject.Type type)
    {
        addScore(add, true);
    }

    /// <summary>
    /// Rounded up after the coin scale: 7 coins at 150 gives 10.5, stored as 11.
    /// </summary>
    void addKoban(int add)
    {
        float skillScale = this.Skill.TotalKobanScale / 100.0f;
        int kobanPoint = (int)Math.Ceiling(add * skillScale);
        // 小判は乗算でガメツイ数値にするぜ
        this.Data.Koban += kobanPoint;
    }

    /// <summary>
    /// Only positive amounts count toward the pickup counter for the type.
    /// </summary>
    void addKoban(int add, kobanObject.Type type)
    {
        addKoban(add);
        if (add > 0)
        {
            this.Data.KobanGetCounts[(int)type] += 1;
        }
    }

    void onAddSpecialPower(float value)
    {
        bossManager.SpecialGauge += value;
    }

    /// <summary>
    /// While an enemy line runs, each kill also counts toward its bonus.
    /// </summary>
    void addEnemyKillCount(EnemyBase.EnemyType type)
    {
        if (isEnemyLine)
        {
            enemyLine.AddBonusCount(1);
        }
        this.Data.EnemyKillCounts[(int)type] += 1;
    }

    /// <summary>
    /// Registers the player, then the stage skills from runtime data, then each chosen cheat item;
    /// init calls this before clearing Data.
    /// </summary>
    void setSkill()
    {
        // ステージスキルをセットする
        Skill.SetPlayer(Player);
        Network.Api.DataModel.Skill[] skills = RunGameRuntimeData.Instance.skills;

        for( int i = 0; i < skills.Length; i++ )
        {
            Skill.AddSkillData( skills[i], true );
        }

        for( int i = 0; i < Controller.getInstance().GameData.RunGameLoad.CheatItemList.Count; i++ )
        {
            this.Skill.SetCheatSkill( Controller.getInstance().GameData.RunGameLoad.CheatItemList[i] );
        }
    }

    public void SetMoveOutMeter()
    {
        uiManager.SetMoveOutMeter(0.5f);
    }

    public void SetMoveInMeter()
    {
        uiManager.SetMoveInMeter(0.5f);
    }

    // enemyの連続撃破関連--------------------------------------------------------------
    SetBonusData[] enemySetList = new SetBonusData[36]; // 連続撃破関連
    /// <summary>
    /// Coins and score items have their own 36 slots; hearts share scoreSetList with score items.
    /// </summary>
    SetBonusData[] kobanSetList = new SetBonusData[36]; // 連続撃破関連
    SetBonusData[] scoreSetList = new SetBonusData[36]; // 連続撃破関連

    /// <summary>
    /// Each object type registers when placed, reports a hit through its Attack method and a pass
    /// through its Miss method; enemy misses also raise OnEnemyGroupMiss.
    /// </summary>
    public void setEnemyGroup(Enemy enemy)
    {
        this.setGroup(enemySetList, enemy, enemy.gameObject);
    }
    public void enemyGroupAttack(Enemy enemy)
    {
        this.groupAttack(enemySetList, enemy, enemy.gameObject);
    }
    public void enemyGroupMiss(Enemy enemy)
    {
        this.groupMiss(enemySetList, enemy, enemy.gameObject);
        OnEnemyGroupMiss();
    }

    public void setKobanGroup(kobanObject koban)
    {
        setGroup(kobanSetList, koban, koban.gameObject);
    }
    public void kobanGroupAttack(kobanObject koban)
    {
        groupAttack(kobanSetList, koban, koban.gameObject);
    }

    public void kobanGroupMiss(kobanObject koban)
    {
        this.groupMiss(kobanSetList, koban, koban.gameObject);
    }

    public void SetScoreGroup(ScoreObject score)
    {
        setGroup(scoreSetList, score, score.gameObject);
    }
    public void ScoreGroupAttack(ScoreObject score)
    {
        groupAttack(scoreSetList, score, score.gameObject);
    }

    public void ScoreGroupMiss(ScoreObject score)
    {
        this.groupMiss(scoreSetList, score, score.gameObject);
    }

    public void SetHeartGroup(HeartObject heart)
    {
        setGroup(scoreSetList, heart, heart.gameObject);
    }
    public void HeartGroupAttack(HeartObject heart)
    {
        groupAttack(scoreSetList, heart, heart.gameObject);
    }

    public void HeartGroupMiss(HeartObject heart)
    {
        this.groupMiss(scoreSetList, heart, heart.gameObject);
    }

    /// <summary>
    /// First joins any group that has a member closer than SET_BOUNUS_DISTANCE, taking the new
    /// count as GroupNo; otherwise it opens the first slot whose List is null with bonus 0. If all
    /// 36 slots are in use and none is near, the target's group fields are left unchanged.
    /// </summary>
    private void setGroup<T>(SetBonusData[] bonusList, T target, GameObject gameObject) where T : IGroupBonus
    {
        Vector3 targetPos = gameObject.transform.position;
        for (int i = 0; i < bonusList.Length; i++)
        {
            if (bonusList[i].List != null)
            {
                int j;
                List<GameObject> gList = bonusList[i].List;
                for (j = 0; j < gList.Count; j++)
                {
                    if (Vector3.Distance(targetPos, gList[j].transform.position) < SET_BOUNUS_DISTANCE)
                    {
                        bonusList[i].Add(gameObject);
                        target.GroupId = i;
                        target.GroupNo = bonusList[i].List.Count;
                        return;
                    }
                }
            }
        }

        for (int i = 0; i < bonusList.Length; i++)
        {
            if (bonusList[i].List == null)
            {
                bonusList[i].Add(gameObject);
                target.GroupId = i;
                target.GroupNo = bonusList[i].List.Count;
                bonusList[i].Bonus = 0;
                return;
            }
        }
    }

    /// <summary>
    /// Adds the target's GroupBonus to its group and removes it. When the group empties without a
    /// miss and had more than one member, it raises the combo and pays successCombo before clearing
    /// the slot. A slot with no List is logged and left as is.
    /// </summary>
    private void groupAttack<T>(SetBonusData[] bonusList, T target, GameObject gameObject, int scale = 1) where T : IGroupBonus
    {
        int id = target.GroupId;
        bonusList[id].Bonus += target.GroupBonus;

        if (bonusList[id].List == null)
        {
            string str = " group error!!";

            if (target is Enemy)
                str = "enemy" + str;
            else if (target is kobanObject)
                str = "koban" + str;

            Debug.LogError(str);
            return;
        }

        bonusList[id].Remove(gameObject);

        if (bonusList[id].List.Count == 0)
        {
            if (!bonusList[id].IsMiss && bonusList[id].MaxCount > 1)
            {
                comboNum += 1;
                successCombo(comboNum, bonusList[id], scale);
            }

            bonusList[id].Clear();
        }
    }

    /// <summary>
    /// Removes the object if it is in its group; the last member clears the slot, otherwise the
    /// group is marked missed so finishing it gives no combo.
    /// </summary>
    private void groupMiss<T>(SetBonusData[] bonusList, T target, GameObject gameObject) where T : IGroupBonus
    {
        int id = target.GroupId;
        if (bonusList[id].List != null && bonusList[id].List.IndexOf(gameObject) >= 0)
        {
            bonusList[id].Remove(gameObject);
            if (bonusList[id].List.Count == 0)
            {
                bonusList[id].Clear();
            }
            else {
                bonusList[id].IsMiss = true;
            }
        }
    }

    /// <summary>
    /// Boss runs skip combos entirely, including the max combo record. Every fifth combo pays the
    /// group's accumulated bonus times scale as scaled score and marks it perfect: combo 10 with
    /// bonus 300 calls addScore(300).
    /// </summary>
    void successCombo(int num, SetBonusData bonusData, int scale)
    {
        if (this.Data.IsBossRun)
        {
            return;
        }

        bool isPerfect = false;
        if (num % 5 == 0)
        {
            isPerfect = true;
        }

        if (num % 5 == 0)
        {
            int bonusScore = bonusData.Bonus * scale;
            addScore(bonusScore);
            uiManager.SetPerfect(bonusScore);

            isPerfect = true;
        }

        if (this.Data.MaxComboCount < num) this.Data.MaxComboCount = num;

        uiManager.SetCombo(comboNum, isPerfect);
    }

    /// <summary>
    /// Boss fights never break the combo.
    /// </summary>
    void failedCombo()
    {
        if (bossManager.IsBoss)return;
        comboNum = 0;
        uiManager.SetCombo(0, false);
    }
    // 連続撃破関連---------------------------------------------------------------------
    void onEndStartJump()
    {
        navi.SetSpeed(CurrentSpeed, false);
    }

    void setSpeedUp()
    {
        changeSpeed(2);
    }

    /// <summary>
    /// Acts only when the clamped grade changes, so +2 at grade 10 does nothing. Raising sets the
    /// new speed and, outside boss runs, fades the speed-up colour in over 0.5 s and out after 2 s
    /// via iTween, then raises SpeedValueChanged. Lowering sets speed 0 with the flag true and then
    /// the new speed.
    /// </summary>
    private void changeSpeed(int add)
    {
        int beforeLevel = this.CurrentSpeedGrade;
        int beforeSpeed = this.CurrentSpeed;
        addSpeedGrade(add);
        int currentLevel = this.CurrentSpeedGrade;

        if (beforeLevel != currentLevel)
        {
            Debug.Log(string.Format("Speed:{0}->{1} Grade:{2}->{3}", beforeSpeed, this.CurrentSpeed, beforeLevel, currentLevel));
            if (add > 0)
            {
                navi.SetSpeed(this.CurrentSpeed, false);

                if (this.Data.IsBossRun)
                {
                    return;
                }

                if (currentLevel > 0)
                {
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 255, "time", 0.5f, "onupdate", "colorSpeedUp"));
                    iTween.ValueTo(gameObject, iTween.Hash("from", 255, "to", 0, "time", 0.7f, "delay", 2f, "onupdate", "colorSpeedUp"));
                }

                SpeedValueChanged();
            }
            else
            {
                navi.SetSpeed(0, true);
                navi.SetSpeed(this.CurrentSpeed, false);
            }
        }
    }

    /// <summary>
    /// Ends each active item through the skill manager; called on direct, area-change preparation
    /// and the player's line lock.
    /// </summary>
    private void resetItemEffect()
    {
        if (is_item_dash)
        {
            this.Skill.EndDash();
        }
        if (IsGigantic)
        {
            this.Skill.EndGigantic();
        }
        if (is_item_magnet)
        {
            this.Skill.EndMagnet();
        }
    }

    /// <summary>
    /// Adds the defeated boss's parameter score, scaled.
    /// </summary>
    private void onBossBattleEnd()
    {
        int bossScore = bossManager.CurrentBoss.Parameter.Score;
        addScore(bossScore);

    }

    /// <summary>
    /// Run end from the area manager: fades the music and goes straight to SetData, skipping the
    /// stand-up step used after a death.
    /// </summary>
    void onRunGameEnd()
    {
        setFadeOutBGM();
        State = RUNGAME_STATE.DEATHEND;
        resultChangeState = ResultChangeState.SetData;
    }

    /// <summary>
    /// Called after a death; the first time it lowers the music and offers a continue, and after
    /// one continue it goes to the result.
    /// </summary>
    public void StartResult()
    {
        if (moneyResurrectionCount < 1)
        {
            setRessurectionBGMVolume(true);
            setRunGameContinuePopup();
        }
        else
        {
            changeStateResult();
        }
    }

    void changeStateResult()
    {
        State = RUNGAME_STATE.DEATHEND;
        resultChangeState = ResultChangeState.NyankoStundup;
        setFadeOutBGM();
    }

    /// <summary>
    /// Result pipeline: stand-up; SetData fills the results, opens the result popup and starts the
    /// ranking sends; ResultPopup waits for OK or Retry to set Wipe; Wipe waits for all popups to
    /// close and for wipeWaitSecond, then starts the wipe; once it ends, the quest end request goes
    /// out.
    /// </summary>
    void gameDeathEnd()
    {
        switch (resultChangeState)
        {
            case ResultChangeState.NyankoStundup:
                {
                    Player.SetGameFinish();
                    resultChangeState = ResultChangeState.SetData;
                    break;
                }
            case ResultChangeState.SetData:
                {
                    SoundManager.Instance.StopBGM();
                    SetResultData();
                    SetRunGameResultPopup();
                    StartCoroutine(TransmissionScoreDataCoroutine());
                    resultChangeState = ResultChangeState.ResultPopup;
                    break;
                }
            case ResultChangeState.ResultPopup:
                {
                    break;
                }
            case ResultChangeState.Wipe:
                {
                    if ( PopupManager.Instance.GetCurrent() != null )
                    {
                        break;
                    }

                    anime_timer -= Time.deltaTime;
                    if( anime_timer > 0.0f )
                    {
                        break;
                    }
                    resultChangeState = ResultChangeState.WipeWait;
                    uiManager.SetWipe(CameraLeaf, Player.NyankoHeadPosition);
                    break;
                }

            case ResultChangeState.WipeWait:
                {
                    if (uiManager.IsWipeAnimation == false)
                    {
                        resultChangeState = ResultChangeState.ResultConnectionWait;

                        questEndApiResult = null;

                        ApiRequestManager.Instance.RequestQuest(QuestProtocol.end, this.onQuestEndConnectionResult, controller.GameData);
                    }
                    break;
                }
            case ResultChangeState.ResultConnectionWait:
                {
                    // The scene only changes after the quest end call succeeds with result code 0
                    // and all three ranking sends have finished or timed out. A failed quest end
                    // call shows an error popup and is sent again when OK is tapped.
                    if (questEndApiResult != null && questEndApiResult.IsSucceed() && (int)questEndApiResult.result_code == 0)
                    {
                        if (GetSendRankingEnd())
                        {
                            resultChangeState = ResultChangeState.ChangeScene;
                        }
                    }
                    else if (questEndApiResult != null)
                    {
                        // The result is cleared before the popup opens so this branch does not run
                        // again each frame; the popup's OK sends the request again.
                        ApiRequestResult failedResult = questEndApiResult;
                        questEndApiResult = null;
                        PopupManager.Instance.SystemErrShow(SingletonBase<Data.MasterData>.Instance.GetMessagText(MasterDataUtil.MSG.Common_Dialog_Error_Title), SingletonBase<Data.MasterData>.Instance.GetErrorMessage(failedResult), () =>
                        {
                            PopupManager.Instance.Hide();
                            ApiRequestManager.Instance.RequestQuest(QuestProtocol.end, this.onQuestEndConnectionResult, controller.GameData);
                        });
                    }
                    break;
                }
            // Saves the run's achievement data and raises OnChangeScene.
            case ResultChangeState.ChangeScene:
                {
                    SetAchievementData();
                    OnChangeScene();

                    break;
                }
        }
    }

    private void onQuestEndConnectionResult(ApiRequestResult result)
    {
        questEndApiResult = result;
    }

    /// <summary>
    /// Skill scales are stored as percentages above 100, so a distance scale of 130 shows +30.
    /// Data.Meter is replaced by the scaled ViewMeter, which is the value the ranking send reads
    /// next.
    /// </summary>
    public void SetResultData()
    {
        ResultData resultData = controller.GameData.Result;

        resultData.DistancePercent = Skill.MovementDistanceScale - 100;
        resultData.KobanPercent = Skill.TotalKobanScale - 100;
        resultData.NekoExpPercent = Skill.NekoExpScale - 100;
        resultData.PlayerExpPercent = Skill.PlayerExpScale - 100;
        resultData.TotalScorePercent = Skill.TotalScoreScale - 100;
        resultData.GetMaterialPercent = Skill.GatMaterialScale - 100;

        this.Data.Meter = this.ViewMeter;
    }

    private void SetAchievementData()
    {
        RunGameData rungameData = Controller.getInstance().GameData.RunGame;
        SingletonBase<Data.UserData>.Instance.AchievementData.SetRunGameData(rungameData);
        Controller.getInstance().GameData.isPlayedRungame = true;
        this.controller.SaveDataManager.SaveUserData(null);
    }

    /// <summary>
    /// Sends score, meter and best combo; each call names this GameObject and the method that marks
    /// its send finished, so those method names must match. After 20 seconds of frame time all
    /// three flags are forced true so the result flow cannot wait forever.
    /// </summary>
    private IEnumerator TransmissionScoreDataCoroutine()
    {
        LobiRankingAPIBridge.SendRanking(this.name, "SendScoreCallback", "score", this.Data.Score);
        LobiRankingAPIBridge.SendRanking(this.name, "SendMeterCallback", "meter", (long)this.Data.Meter);
        LobiRankingAPIBridge.SendRanking(this.name, "SendComboCallback", "combo", this.Data.MaxComboCount);

        float timer = 0;
        while (!GetSendRankingEnd())
        {
            yield return null;
            timer += Time.deltaTime;
            if (timer >= TimeOutSecond)
            {
                sendScoreEnd = true;
                sendMeterEnd = true;
                sendComboEnd = true;
                yield break;
            }
        }
    }

    private bool GetSendRankingEnd()
    {
        return sendScoreEnd && sendMeterEnd && sendComboEnd;
    }

    void SendScoreCallback(string message)
    {
        Debug.Log("SendScoreCallback : " + message);
        sendScoreEnd = true;
    }

    void SendMeterCallback(string message)
    {
        Debug.Log("SendMeterCallback : " + message);
        sendMeterEnd = true;
    }

    void SendComboCallback(string message)
    {
        Debug.Log("SendComboCallback : " + message);
        sendComboEnd = true;
    }

    /// <summary>
    /// Enters MONEYRESURRECTION at WaitPopup and shows the continue popup with the boss-run flag
    /// and jewel count; OK moves on to the server call, cancel goes to the result, and the movie
    /// button plays an ad.
    /// </summary>
    void setRunGameContinuePopup()
    {
        Debug.Log("Money Resurrection");
        State = RUNGAME_STATE.MONEYRESURRECTION;
        changeState(PurchaseResurrectionState.WaitPopup);

        restoreStep = 0;

        RunGameContinuePopupParam param = PopupManager.Instance.GetParam<RunGameContinuePopupParam>();
        param.MakeParam(this.Data.IsBossRun, SingletonBase<Data.UserData>.Instance.Jewel);
        param.CallbackCanacelButton = this.onTouchCancelResurrection;
        param.CallbackOKButton = this.onTouchOkResurrection;
        param.CallbackMovieButton = this.onTouchMovieResurrection;
        PopupManager.Instance.Show<RunGameContinuePopup>(param);
    }

    void onTouchOkResurrection()
    {
        nextState();
    }

    /// <summary>
    /// Boss runs confirm retiring first; the right button closes all popups and goes to the result.
    /// </summary>
    void onTouchCancelResurrection()
    {
        if( Controller.getInstance().GameData.RunGame.IsBossRun )
        {
            showReconfirmDialog();
            return;
        }

        PopupManager.Instance.Hide();
        changeStateResult();
    }

    /// <summary>
    /// A completed ad revives directly, without the server call; an ad that is not ready or not
    /// watched to the end shows an error popup instead.
    /// </summary>
    void onTouchMovieResurrection()
    {
        if (controller.MovieManager.IsReady())
        {
            controller.MovieManager.Show(movieCallback);
        }
        else
        {
            movieShowFailure("広告が再生できませんでした");
        }
    }

    void movieCallback(MovieManager.Status status)
    {
        switch (status)
        {
            case MovieManager.Status.Success:
                {
                    setPurchaseResurrection();
                }
                break;

            case MovieManager.Status.Failure:
                {
                    movieShowFailure("広告が最後まで再生されませんでした。");
                }
                break;
        }
    }

    void movieShowFailure(string str)
    {
        PopupManager popupMgr = PopupManager.Instance;
        Common1ButtonPopupParam param = popupMgr.GetParam<Common1ButtonPopupParam>();
        MasterData master = MasterData.Instance;

        param.Title = master.GetMessagText(MasterDataUtil.MSG.Common_Dialog_Error_Title);
        param.Text = str;
        param.CallbackBtn = () =>
        {
            popupMgr.Hide();
        };

        popupMgr.ShowSwap<Common1ButtonPopup>( param );
    }

    void showReconfirmDialog()
    {
        PopupManager popupMgr = PopupManager.Instance;
        Common2ButtonPopupParam param = popupMgr.GetParam<Common2ButtonPopupParam>();
        MasterData master = MasterData.Instance;

        param.Title = master.GetMessagText(MasterDataUtil.MSG.Retire_RunGame);
        param.Text = master.GetMessagText(MasterDataUtil.MSG.Retire_BossBattle);
        param.CallbackLeftBtn = () => { popupMgr.Hide(); };
        param.CallbackRightBtn = () => { popupMgr.HideAll(); changeStateResult(); };
        popupMgr.ShowSwap<Common2ButtonPopup>( param );
    }

    /// <summary>
    /// Counts the continue, refills health, restarts the boss recovery timer in boss runs with a
    /// boss present, closes the popup and starts the resurrection, then reports an exchange of item
    /// 9002 to Tapjoy.
    /// </summary>
    void setPurchaseResurrection()
    {
        moneyResurrectionCount++;
        Skill.SetHealth(Player.HealthMax);

        if (Controller.getInstance().GameData.RunGame.IsBossRun && bossManager.IsBoss)
        {
            bossManager.SetRecoverTimer();
        }
        PopupManager.Instance.Hide();
        StartResurrection();

        PurchaseItem purchaseItem = new PurchaseItem
        {
            purchase_item_id = 9002
        };

        TapjoyController.Instance.Purcase(TapjoyController.PurcaseType.Exchange, purchaseItem);
    }

    /// <summary>
    /// Retries the server call after buying jewels, starting again at ConnectionStep.Start.
    /// </summary>
    void setPurchaseResurrectionConnection()
    {
        State = RUNGAME_STATE.MONEYRESURRECTION;
        changeState(PurchaseResurrectionState.Connection);
        changeStep((int)ConnectionStep.Start);
    }

    /// <summary>
    /// End applies the outcome once: success revives, which moves State to RESURRECTION, and
    /// failure goes to the result, which moves it to DEATHEND.
    /// </summary>
    void gameMonyeResurrection()
    {
        switch (purchaseResurrectionState)
        {
            case PurchaseResurrectionState.None:
                {
                    break;
                }
            case PurchaseResurrectionState.WaitPopup:
                {
                    break;
                }
            case PurchaseResurrectionState.Connection:
                {
                    updateConnection();
                    
                    break;
                }
            case PurchaseResurrectionState.End:
                {
                    if (purchaseResurrectionResult)
                    {
                        setPurchaseResurrection();
                    }
                    else
                    {
                        changeStateResult();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Start and ConnectionStart advance one step each, and the request's callback moves
    /// ConnectionWait on to ConnectionEnd. A failure with HTTP OK is a result code error: too few
    /// jewels opens the purchase popup, and anything else falls through to the system error popup,
    /// whose OK reopens the continue popup.
    /// </summary>
    void updateConnection()
    {
        switch ((ConnectionStep)monyeResurrectionStep)
        {
            case ConnectionStep.Start:
                {
                    nextStep();
                    break;
                }
            case ConnectionStep.ConnectionStart:
                {
                    ApiRequestManager.Instance.RequestQuest(QuestProtocol.resurrection, this.onConnectionResult, controller.GameData);

                    nextStep();
                    break;
                }
            case ConnectionStep.ConnectionWait:
                {
                    break;
                }
            case ConnectionStep.ConnectionEnd:
                {
                    purchaseResurrectionResult = false;

                    if (apiResult.IsSucceed())
                    {
                        // 成功
                        UserGetResponse response = apiResult.response_parameter as UserGetResponse;
                        SingletonBase<Data.UserData>.Instance.UpdataUserData(response.user, response.server_time);
                        purchaseResurrectionResult = true;
                        changeStep((int)ConnectionStep.End);
                    }
                    else
                    {
                        // 接続エラー
                        // ResultCode
                        if (apiResult.status_code == Network.HttpStatusCode.Ok)
                        {
                            changeStep((int)ConnectionStep.ResultCodeError);
                        }
                        else
                        {
                            changeStep((int)ConnectionStep.ConnectionError);
                        }
                    }

                    break;
                }
            case ConnectionStep.ResultCodeError:
                {
                    // ResultCode
                    if (apiResult.result_code == ApiResultCode.ShortOfJewel)
                    {
                        // エラー
                        // エラーの原因別にポップアップを変えている
                        PopupManager.Instance.Hide();
                        setPurchaseCheckPopup();
                    }
                    else {
                        changeStep((int)ConnectionStep.ConnectionError);
                    }
                    break;
                }
            case ConnectionStep.ConnectionError:
                {
                    // エラー
                    // 接続エラー
                    PopupManager.Instance.SystemErrShow(SingletonBase<Data.MasterData>.Instance.GetMessagText(MasterDataUtil.MSG.Common_Dialog_Error_Title), SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiResult), onTapSystemErrorOK);
                    nextStep();
                    break;
                }

            case ConnectionStep.ErrorPopupWait:
                {
                    break;
                }

            case ConnectionStep.End:
                {
                    changeState(PurchaseResurrectionState.End);
                    break;
                }
        }
    }

    /// <summary>
    /// Stores the result and advances from ConnectionWait to ConnectionEnd.
    /// </summary>
    private void onConnectionResult(ApiRequestResult result)
    {
        this.apiResult = result;
        nextStep();
    }

    /// <summary>
    /// Returns to the continue popup so the player can choose again.
    /// </summary>
    void onTapSystemErrorOK()
    {
        PopupManager.Instance.Hide();
        setRunGameContinuePopup();
    }

    /// <summary>
    /// Every sub-state change restarts the connection steps at 0.
    /// </summary>
    void changeState(PurchaseResurrectionState nextState)
    {
        purchaseResurrectionState = nextState;
        monyeResurrectionStep = 0;
    }

    /// <summary>
    /// Relies on enum order: WaitPopup + 1 is Connection.
    /// </summary>
    void nextState()
    {
        changeState(purchaseResurrectionState + 1);
    }

    void changeStep(int nextStep)
    {
        monyeResurrectionStep = nextStep;
    }

    void nextStep()
    {
        monyeResurrectionStep++;
    }

    /// <summary>
    /// True lowers the music to reviveCheckBgmVolume times the user's volume over the fade-out time
    /// (0.3 × 0.8 = 0.24); false restores the user's volume over the fade-in time.
    /// </summary>
    void setRessurectionBGMVolume(bool fadeout)
    {
        float vol1, vol2;
        Data.UserData userData = SingletonBase<Data.UserData>.Instance;
        if (fadeout)
        {
            vol1 = reviveCheckBgmVolume * userData.BgmVolume;
            vol2 = reviveCheckBgmFadeOutSecond;
        }
        else {
            vol1 = userData.BgmVolume;
            vol2 = reviveCheckBgmFadeInSecond;
        }
        SoundManager.Instance.SetBGMVolume(vol1, vol2);
    }

    void setFadeOutBGM()
    {
        SoundManager.Instance.SetBGMVolume(0, reviveCheckBgmFadeOutSecond);
    }

    public enum PurchaseJewelState
    {
        None,
        WaitPopup,
        WaitSDK,
        Success,
        Error,
        Cancel,
        End,
    }

    private PurchaseJewelState purchaseJewelState;

    /// <summary>
    /// Only WaitSDK and Success act: the purchase manager is polled until it ends; a successful
    /// purchase closes the popup and retries the server resurrection, and a failed one returns to
    /// the continue popup.
    /// </summary>
    void gamePurchaseJewel()
    {
        switch (purchaseJewelState)
        {
            case PurchaseJewelState.WaitPopup: break;
            case PurchaseJewelState.WaitSDK:
                {
                    if (controller.PurchaseManager.IsEnd)
                    {
                        if (controller.PurchaseManager.Result)
                        {
                            purchaseJewelState = PurchaseJewelState.Success;
                        }
                        else
                        {
                            setRunGameContinuePopup();
                        }
                    }
                }
                break;
            case PurchaseJewelState.Cancel: break;
            case PurchaseJewelState.Success:
                {
                    // リトライ
                    PopupManager.Instance.Hide();
                    setPurchaseResurrectionConnection();
                    break;
                }
                
            case PurchaseJewelState.Error: break;
            case PurchaseJewelState.End: break;
        }
    }

    /// <summary>
    /// Shown when the resurrection call reports too few jewels; cancel returns to the continue
    /// popup, and OK starts a Jewel3000 purchase and waits for the SDK.
    /// </summary>
    void setPurchaseCheckPopup()
    {
        State = RUNGAME_STATE.PURCHASEJEWEL;
        purchaseJewelState = PurchaseJewelState.WaitPopup;

        PurchaseCheckPopupParam param = PopupManager.Instance.GetParam<PurchaseCheckPopupParam>();
        param.MakeParam(SingletonBase<Data.UserData>.Instance.Jewel);
        param.CallbackCanacelButton = this.onTouchCanacelPurchaseCheck;
        param.CallbackOKButton = this.onTouchOkPurchaseCheck;
        PopupManager.Instance.Show<PurchaseCheckPopup>(param);
    }

    void onTouchCanacelPurchaseCheck()
    {
        PopupManager.Instance.Hide();
        setRunGameContinuePopup();
    }

    void onTouchOkPurchaseCheck()
    {
        controller.PurchaseManager.Activate(PurchaseItem.Identify.Jewel3000);
        PopupManager.Instance.Hide();
        purchaseJewelState = PurchaseJewelState.WaitSDK;
    }

    private void addSpeedGrade(int add)
    {
        this.CurrentSpeedGrade += add;
    }

    /// <summary>
    /// OK and Retry both start the wipe countdown from wipeWaitSecond, play the OK sound and close
    /// the popup. Retry is offered only when tutorial bit 1 &lt;&lt; 7 is set; it sets IsRetry and
    /// drops the chosen cheat items if their total use_cost exceeds the user's money.
    /// </summary>
    private void SetRunGameResultPopup()
    {
        RunGameResultPopupParam param = PopupManager.Instance.GetParam<RunGameResultPopupParam>();
        Data.UserData userData = SingletonBase<Data.UserData>.Instance;
        Data.Achievement achievement = userData.AchievementData;

        param.MaxScore = achievement.MaxScore;
        param.TotalMoney = userData.Money;
        param.GetScore = this.Data.Score;
        param.GetMoney = this.Data.Koban;

        param.CallbackOKButton = () =>
        {
            this.resultChangeState = ResultChangeState.Wipe;
            this.anime_timer = this.wipeWaitSecond;
            SoundManager.Instance.Play(MasterDataTable.CommonSe.se21_result_ok, SoundManager.Port.Effect);
            PopupManager.Instance.Hide();
        };

        param.CallbackRankingButton = () =>
        {
            LobiRankingBridge.PresentRanking();
        };

        if ((SingletonBase<Data.UserData>.Instance.UserParam.tutorial_progress & (1 << 7)) != 0)
        {
            param.CallbackRetryButton = () =>
            {
                this.IsRetry = true;

                int useAllCost = 0;
                for (int i = 0; i < Controller.getInstance().GameData.RunGameLoad.CheatItemList.Count; i++)
                {
                    ItemDataBase itemData = MasterData.Instance.GetItemData(Controller.getInstance().GameData.RunGameLoad.CheatItemList[i], MasterDataTable.PossessionType.Cheat);
                    useAllCost += itemData.use_cost;
                }

                if (SingletonBase<Data.UserData>.Instance.Money < useAllCost)
                {
                    Controller.getInstance().GameData.RunGameLoad.CheatItemList = new List<int>();
                }

                this.resultChangeState = ResultChangeState.Wipe;
                this.anime_timer = this.wipeWaitSecond;
                SoundManager.Instance.Play(MasterDataTable.CommonSe.se21_result_ok, SoundManager.Port.Effect);
                PopupManager.Instance.Hide();
            };
        }

        PopupManager.Instance.Show<RunGameResultPopup>(param);
    }

    #endregion
}
