/*
 * Keeps a rolling supply of road segments ahead of the runner, decides when the current area ends,
 * and plays the scripted transitions between areas. alwaysProc runs every frame and adds one road
 * whenever the navi runs short: a map-pattern road, an endless road once every boss battle is
 * over, or a closing set of area-end roads, after which loading stops until changeArea restarts
 * it. normalProc uses areaDirect to pick one of three frame-driven state machines: the cannon area
 * change started by SetCannon, the castle-battle ending started from a boss event, and the
 * return-trip goal entered when a cannon change finishes with IsCannonEnd set. Results for the
 * interim report are written into one shared bonusArgs list, and the public Action fields tell
 * other code when each stage ends.
 */
using System.Collections.Generic;
using Data;

public class AreaManager : GameBase
{
    // ゴールの位置
    private const int EndMeter = 570;
    private const int LastRunMeter = 90;

    /// <summary>
    /// Read by changeArea, setInterimReport and the last cannon state to pick the return-trip
    /// route; alwaysProc sets it to false each time it creates an area end.
    /// </summary>
    public bool IsCannonEnd;

    /// <summary>
    /// This field and the two below are captured in init; every frame method dereferences them
    /// without null checks.
    /// </summary>
    private RunGame rungame;
    private Area area;
    private Navi navi;

    /// <summary>
    /// Set once the area-end roads are queued; while true alwaysProc adds no roads, and only
    /// changeArea clears it again.
    /// </summary>
    private bool isLoadEndRoad;
    /// <summary>
    /// Set by setEndlessRoad when every boss battle is over; outside boss rush, unsetEndless clears
    /// it at the next boss battle end.
    /// </summary>
    private bool isEndlessRoad;

    // 使い回し用のタイマー
    private float animeTimer;

    // プレイヤーの向き
    private AreaDirection areaDirect;

    // 次のマップ表示時のアニメーション
    private NextAreaState nextAreaState;

    // ボス終了後の最後の数歩の演出
    private EndCastleBattleState endCastleBattleState;

    // 帰り道ゴール時の演出
    private EndMoveState endMoveState;

    /// <summary>
    /// Found by scene path in init; the WaitResult and BonusWait states poll its IsIdle to know
    /// when the report is finished.
    /// </summary>
    private InterimReportController interimReportController;
    // バナー表示のためのコントローラー
    private ExtendController extendController;

    // 大砲のオブジェクト
    private UnityEngine.GameObject cannonObject;

    // 生成出来る道のリスト
    private List<UnityEngine.GameObject> roadList = new List<UnityEngine.GameObject>();
    /// <summary>
    /// One list is reused for every result: BonusArgs returns this same instance and each
    /// Set*Result method clears and refills it, so a caller holding the reference sees it change on
    /// the next call.
    /// </summary>
    private List<int> bonusArgs = new List<int>();

    // エリアの種類
    public AreaData.Type Type
    {
        get
        {
            return this.area.Type;
        }
    }
    // エリアの獲物
    public AreaBonusData.Type BonusType
    {
        get
        {
            return this.area.BonusType;
        }
    }
    // リザルトのパメラーター
    public List<int> BonusArgs
    {
        get
        {
            // Count-type bonuses, and any type not listed, rebuild the list as the single value
            // area.BonusValue, e.g. KobanPickNum with BonusValue 30 returns [30]. EnemyLine,
            // Fever, CastleBoss and StrayBoss return the list unchanged, so they hold whatever the
            // matching Set*Result method stored last, or an empty list if none ran.
            switch (area.BonusType)
            {
                case AreaBonusData.Type.BossDefeatNum:
                case AreaBonusData.Type.DashBulletCount:
                case AreaBonusData.Type.EnemyDefeatNum:
                case AreaBonusData.Type.ItemPickNum:
                case AreaBonusData.Type.JumpGetNum:
                case AreaBonusData.Type.KobanPickNum:
                case AreaBonusData.Type.KobanPickSerif:
                case AreaBonusData.Type.ProduceNum:
                case AreaBonusData.Type.SpearAttackNum:
                case AreaBonusData.Type.TrampolineGetNum:
                case AreaBonusData.Type.WeaponAttackNum:
                    this.bonusArgs.Clear();
                    this.bonusArgs.Add(this.area.BonusValue);
                    return this.bonusArgs;

                case AreaBonusData.Type.EnemyLine:
                case AreaBonusData.Type.Fever:
                case AreaBonusData.Type.CastleBoss:
                case AreaBonusData.Type.StrayBoss:
                    return this.bonusArgs;

                default:
                    this.bonusArgs.Clear();
                    this.bonusArgs.Add(this.area.BonusValue);
                    return this.bonusArgs;
            }
        }
    }
    // 現在の距離
    public int CurrentDistance
    {
        get
        {
            return this.rungame.ViewMeter;
        }
    }
    // 現在のブロック位置
    public int StartBlock
    {
        get
        {
            return this.area.StartBlock;
        }
    }

    // 起動最初の1回
    protected override void init()
    {
        base.init();

        // The controller and rungame have to be fetched first, because the Area subscriptions
        // below go through rungame.Player and rungame.BossManager.
        this.controller = Controller.getInstance();
        this.rungame = this.controller.rungame;
        this.navi = SingletonMonoBehaviour<Navi>.Instance;

        this.isLoadEndRoad = false;
        this.isEndlessRoad = false;

        // エリア管理
        this.area = new Area(this);
        // The start road is the first entry of roadList, so it is the first one removed when the
        // list is trimmed to four.
        this.roadList.Add(Road.SetStartRoad(this.rungame.Data.IsBossRun));
        // OnDestroy removes this handler again; the setEndlessRoad subscription on the next line
        // is not removed there.
        this.area.OnChangeControll += this.rungame.Player.SetControllType;
        // When every boss battle has ended, road generation in alwaysProc switches to endless
        // roads.
        this.rungame.BossManager.OnAllBossBattleEnd += this.setEndlessRoad;

        this.area.SetStartArea();
        // Counts the starting area in AreaCounts, and for a Boss area builds three roads in
        // advance.
        this.setAreaFieldMap(this.area.Type);

        // If no object exists at this path, Find returns null and this line throws before
        // extendController is set.
        this.interimReportController = UnityEngine.GameObject.Find("UI Root (2D)/Camera/Center/interimReport").GetComponent<InterimReportController>();
        this.extendController = UnityEngine.GameObject.Find("ExtendPanel").GetComponent<ExtendController>();
    }

    void OnDestroy()
    {
        // area is null only when init has not run, so there is nothing to unsubscribe.
        if (this.area != null)
        {
            this.area.OnChangeControll -= this.rungame.Player.SetControllType;
        }
    }

    // 常に呼ばれる処理
    protected override void alwaysProc()
    {
        // ナビの長さ
        int naviLen = this.navi.Count - 1;

        // 道をロードしない状態であれば処理を飛ばす
        if (this.isLoadEndRoad)
        {
            return;
        }

        // 道の在庫が足りなくなったら次のステージを選ぶ
        if (naviLen < 30)
        {
            //  ボスに勝利後のエンドレスモードの時
            if (this.isEndlessRoad)
            {
                // 道を生成
                UnityEngine.GameObject roadObj = Road.CreateRoad(Road.normalMapNames[0], this.navi, this.area.nextType);
                Road road = roadObj.GetComponent<Road>();
                road.IsDataLoad = false;

                road.init();
                // Road.NextId goes into the object name.
                roadObj.name = "endlessRoad_" + Road.NextId;
                this.roadList.Add(roadObj);

                // Keeps at most four roads alive, oldest first; e.g. with five entries,
                // roadList[0] is destroyed and the rest shift down.
                while (this.roadList.Count > 4)
                {
                    // 道の親を破壊
                    UnityEngine.GameObject destroyObj = this.roadList[0];
                    this.roadList.RemoveAt(0);
                    this.DestroyRoad(destroyObj);
                }
            }
            else
            {
                // ゴールするかどうか
                bool isCreateEnd = false;

                // ボスの場合はボスを全部倒し終えていたら道を生成する
                if (this.area.Type == AreaData.Type.Boss)
                {
                    // ボスがセットされていたらボスを倒しているかで調べる。
                    if (this.rungame.BossManager.CurrentBoss != null)
                    {
                        // ボスが逃げていたら倒したのでゴールさせる
                        if (this.rungame.BossManager.CurrentBoss.IsEscape || this.rungame.BossManager.CurrentBoss.IsDeath)
                        {
                            isCreateEnd = true;
                        }
                        else
                        {
                            // ゴールにたどり着いたら、ボスをスタートラインに戻す
                            if (this.area.IsRoadEnd)
                            {
                                Road.NextId = this.area.StartBlock;
                            }
                        }
                    }
                    else
                    {
                        isCreateEnd = true;
                    }
                }
                else if (this.area.IsRoadEnd)
                {
                    // Non-boss areas end as soon as Area reports that its roads have run out.
                    isCreateEnd = true;
                }

                // ゴールを生成
                if (isCreateEnd)
                {
                    // 大砲のゴールならエリアを通常にする
                    this.IsCannonEnd = false;

                    if (!this.rungame.Data.IsBossRun)
                    {
                        // 演出のタイミングにあわせるためにマージンを追加
                        int margin = 0;

                        if (this.area.Type == AreaData.Type.Boss)
                        {
                            BossBase boss = this.rungame.BossManager.CurrentBoss;
                            if (boss != null)
                            {
                                // The margin is a percentage of the boss's distance, truncated by
                                // integer division, e.g. Distance 250 and BonusValue 30 give 7500
                                // / 100 = 75.
                                margin = boss.Parameter.Distance * this.area.BonusValue / 100;
                            }
                        }

                        // 残りの距離と演出の距離を比較して、演出の時にゴールなら設定
                        if (this.rungame.ViewMeterToCastle - margin <= EndMeter)
                        {
                            // 現状無し
                        }
                    }

                    // 大砲のゴールの場合はステージエリアを無理やり設定
                    if (this.IsCannonEnd)
                    {
                        this.area.SetNextArea(AreaData.Type.Normal);
                    }
                    else
                    {
                        // 次の種類を抽選
                        this.area.ConditionProc();
                    }

                    // The end roads are added without trimming, so all of them stay alive until
                    // changeArea destroys every road.
                    UnityEngine.GameObject[] createRoadList = Road.SetAreaEndRoad(this.navi, this.area.Type, this.area.nextType);
                    foreach (UnityEngine.GameObject obj in createRoadList)
                    {
                        this.roadList.Add(obj);
                    }

                    RoadMaterialManager.Instance.SetSky(this.area.nextType);
                    // From here on, alwaysProc returns at once until changeArea resets this flag.
                    this.isLoadEndRoad = true;
                }
                else
                {
                    // 道の情報を生成
                    MapData mapdata = this.rungame.MapData;

                    // NextId is the map number. When getMapPattern returns null, PatternId keeps
                    // the value it had before, and that value picks the map name.
                    int mapNo = Road.NextId;
                    string mapStr = string.Empty;
                    // ステージリストを取得
                    int[] pattern = mapdata.getMapPattern(mapNo, this.Type);
                    
                    if (pattern != null)
                    {
                        // Random.Range with int arguments excludes the upper bound, e.g. a pattern
                        // of length 3 picks index 0, 1 or 2.
                        Road.PatternId = pattern[UnityEngine.Random.Range(0, pattern.Length)];
                    }

                    mapStr = mapdata.getMapName(mapNo, this.Type, Road.PatternId);

                    // 道を生成
                    UnityEngine.GameObject roadObj = Road.CreateRoad(mapStr, this.navi, this.area.Type);
                    roadObj.GetComponent<Road>().init();
                    this.roadList.Add(roadObj);

                    while (this.roadList.Count > 4)
                    {
                        // 道の親を破壊
                        UnityEngine.GameObject destroyObj = this.roadList[0];
                        this.roadList.RemoveAt(0);
                        this.DestroyRoad(destroyObj);
                    }
                }
            }
        }
    }

    // 通常時に呼ばれる処理
    protected override void normalProc()
    {
        base.normalProc();

        // When areaDirect is None, no state machine runs; SetCannon, startEndCastleBattle and the
        // end of the cannon sequence each switch it.
        switch (areaDirect)
        {
            case AreaDirection.CannonDirect:
                this.changeNextArea();
                break;

            case AreaDirection.CataleBossEndDirect:
                this.endCastleBattle();
                break;

            case AreaDirection.MoveEndDirect:
                this.endMove();
                break;
        }
    }

    public void DestroyRoad(UnityEngine.GameObject destroyObj)
    {
        UnityEngine.Object.Destroy(destroyObj);
    }

    /// <summary>
    /// Called through BossManager.OnAllBossBattleEnd. In boss rush the next OnBossBattleEnd starts
    /// the castle-battle ending; otherwise it switches back to normal map roads through
    /// unsetEndless.
    /// </summary>
    public void setEndlessRoad()
    {
        this.isEndlessRoad = true;

        if (this.rungame.Data.IsBossRun)
        {
            // ボスラッシュの時は、ボスをすべて倒して終了なら終了演出で終わる
            this.rungame.BossManager.OnBossBattleEnd += this.startEndCastleBattle;
        }
        else
        {
            this.rungame.BossManager.OnBossBattleEnd += this.unsetEndless;
        }
    }

    private void unsetEndless()
    {
        this.isEndlessRoad = false;
    }

    #region アリア終了のの獲得情報
    // 襲撃のリザルト
    public void SetEnemyLineResult(EnemyLine enemyLine)
    {
        // Layout: [ResultScore * BonusValue / 100, KillCount, EnemyNum], e.g. score 1000 with
        // BonusValue 20 stores 200 as the first entry.
        this.bonusArgs.Clear();

        // 獲得コインのボーナスを記録
        int bonusPercentage = this.area.BonusValue;
        this.bonusArgs.Add(enemyLine.ResultScore * bonusPercentage / 100);
        this.bonusArgs.Add(enemyLine.KillCount);
        this.bonusArgs.Add(enemyLine.EnemyNum);
    }

    // はぐれボスエリアのリザルト
    public void SetStrayBossResult(BossManager bossManager, int bonusDistance, Network.Api.DataModel.Enemy enemyData)
    {
        this.bonusArgs.Clear();

        // 獲得コインのボーナスを記録
        int bonusPercentage = this.area.BonusValue;
        // Layout: bonus, 120 minus BattleTimer truncated, crush flag (1 or 0), reward count, then
        // one triple of type, id and quantity per reward. E.g. BattleTimer 45.7 gives (int)74.3 =
        // 74, and two rewards make 4 + 6 = 10 entries.
        this.bonusArgs.Add(bonusDistance * bonusPercentage / 100);
        this.bonusArgs.Add((int)(120f - bossManager.BattleTimer));

        if (bossManager.IsStrayBossCrushing)
        {
            // ぐしゃりと倒せたら
            this.bonusArgs.Add(1);
        }
        else
        {
            this.bonusArgs.Add(0);
        }

        // リワードを記録
        this.bonusArgs.Add(enemyData.reward.Length);
        foreach (Network.Api.DataModel.EnemyReward reward in enemyData.reward)
        {
            this.bonusArgs.Add(reward.reward_type);
            this.bonusArgs.Add(reward.reward_id);
            this.bonusArgs.Add(reward.reward_quantity);
        }
    }

    // 城はぐエリアの姫に突撃するまでのエリアのリザルト
    public void SetCastleBossResult(BossManager bossManager, int bonusNum)
    {
        this.bonusArgs.Clear();

        // 獲得コインのボーナスを記録
        int bonusPercentage = this.area.BonusValue;
        // Layout: [bonusNum * BonusValue / 100, (int)(120 - BattleTimer)], e.g. bonusNum 400 and
        // BonusValue 25 give 100.
        this.bonusArgs.Add(bonusNum * bonusPercentage / 100);
        this.bonusArgs.Add((int)(120f - bossManager.BattleTimer));
    }

    // FEVERエリアのリザルト
    public void SetFeverResult()
    {
        this.bonusArgs.Clear();
        // Layout: persistence count, then the koban and score gained since the baseline that
        // area.SetStartData recorded at the end of the last cannon change.
        this.bonusArgs.Add(this.area.FeverPersistencyCount);
        this.bonusArgs.Add(this.rungame.Koban - this.area.StartKoban);
        this.bonusArgs.Add(this.rungame.Score - this.area.StartScore);
    }
    #endregion

    #region ボス終了時の出る大砲関連
    // 大砲の表示
    public void SetCannon(UnityEngine.GameObject cannon)
    {
        // Stored for the WaitCannonFire state to animate and for WaitPlayerUpAnimation to destroy.
        this.cannonObject = cannon;

        UnityEngine.GameObject effect = SingletonMonoBehaviour<EffectManager>.Instance.Create(
                                    (int)EffectManager.EFFECT_ENUM.RUNGAME_CANNON_SMOKE,
                                    cannon.transform.position,
                                    cannon.transform.rotation);
        // The smoke effect is not tracked; it is destroyed after five seconds.
        UnityEngine.Object.Destroy(effect, 5.0f);

        // 処理を大砲用に設定
        this.areaDirect = AreaDirection.CannonDirect;
        this.nextAreaState = NextAreaState.Start;

        // When the next area is a Boss area, its boss is picked and handed to BossManager now,
        // before the area change.
        if (this.area.nextType == AreaData.Type.Boss)
        {
            // ボスのリソースロード
            int bossSummonId = 1001;
            StartCoroutine(this.BossResourceLoad(bossSummonId));
         }
    }

    /// <summary>
    /// ボスのリソースを読み込む
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private System.Collections.IEnumerator BossResourceLoad(int id)
    {
        // エリアデータからボスを設定
        List<EnemyChoise> bossList = MasterData.Instance.GetBossChoiseDatas(this.area.Level);

        int randomBase = 0;

        // レートの合計を出す
        foreach (EnemyChoise boss in bossList)
        {
            randomBase += boss.rate;
        }

        // 乱数設定
        int rand = UnityEngine.Random.Range(0, randomBase);

        // ボスを選ぶ
        int bossIndex = 0;
        foreach (EnemyChoise boss in bossList)
        {
            rand -= boss.rate;
            if (rand <= 0) break;

            bossIndex++;
        }

        // ボスデータを作成
        Network.Api.DataModel.Enemy[] bossDatas = new Network.Api.DataModel.Enemy[1];
        // A debug boss id takes priority but is used only if it matches a boss in bossList; then
        // it is reset to 0. If nothing matches, bossDatas[0] stays null and the id is kept.
        if (rungame.DebugSetBossId > 0)
        {
            foreach (EnemyChoise boss in bossList)
            {
                if (boss.enemy_id == rungame.DebugSetBossId)
                {
                    bossDatas[0] = new Network.Api.DataModel.Enemy
                    {
                        enemy_id = rungame.DebugSetBossId,
                        grade_id = 1,
                        level = 1,
                        enemy_sequence_no = 0,
                        order = 1,
                        reward = null,
                        reward_summons_recipe = null,
                        stage_enemy_sequence_id = 1
                    };
                    rungame.DebugSetBossId = 0;
                    break;
                }
            }
        }
        else
        {

            // 固定リストにボスが用意されていたら
            int encountNum = UserData.Instance.AchievementData.TotalBossEncount;
            // The fixed table holds enemy id and grade pairs, 30 pairs in all, and is indexed by
            // encounter count while any remain, e.g. encountNum 3 reads entries 6 and 7. Grade and
            // level both take the pair's second value.
            if (encountNum < fixingBossTable.Length / 2)
            {
                bossDatas[0] = new Network.Api.DataModel.Enemy
                {
                    enemy_id = this.fixingBossTable[encountNum * 2],
                    grade_id = this.fixingBossTable[encountNum * 2 + 1],
                    level = this.fixingBossTable[encountNum * 2 + 1],
                    enemy_sequence_no = 0,
                    order = 1,
                    reward = null,
                    reward_summons_recipe = null,
                    stage_enemy_sequence_id = 1
                };
            }
            else
            {
                bossDatas[0] = new Network.Api.DataModel.Enemy
                {
                    enemy_id = bossList[bossIndex].enemy_id,
                    grade_id = bossList[bossIndex].enemy_lv,
                    level = bossList[bossIndex].enemy_lv,
                    enemy_sequence_no = 0,
                    order = 1,
                    reward = null,
                    reward_summons_recipe = null,
                    stage_enemy_sequence_id = 1
                };
            }

        }
        // 遭遇カウント進める
        UserData.Instance.AchievementData.TotalBossEncount++;

        // ボスのリソースを読み込む
        this.rungame.BossManager.setBossAppearance(bossDatas);
        // All the work runs in the coroutine's first step; nothing waits across frames.
        yield break;
    }

    // エリア切り替え時のアニメーションをさせる
    private void changeNextArea()
    {
        // Counts up every frame; states that wait on time reset it to 0 when they change state.
        this.animeTimer += UnityEngine.Time.deltaTime;

        // Each state runs once per frame and moves to the next one only when its condition is met,
        // so the sequence takes many frames.
        switch (this.nextAreaState)
        {
            // なし
            case NextAreaState.None:
                break;

            // スタート
            case NextAreaState.Start:
                this.navi.SetSpeed(40f, false);
                this.rungame.SetCameraRotate(new UnityEngine.Vector3(35f, 45f, 30f), 0f, 0f);
                this.rungame.SetCameraRotate(new UnityEngine.Vector3(15f, 15f, 0f), 1f, 0f);

                this.animeTimer = 0f;
                this.nextAreaState = NextAreaState.WaitCannonFire;
                break;

            // 大砲か発射される演出待ち
            case NextAreaState.WaitCannonFire:
                // 大砲から煙が出てから大砲発射演出
                if (!this.cannonObject.GetComponent<UnityEngine.Animation>().isPlaying)
                {
                    // 大砲を打ち出す
                    UnityEngine.Animation animation = this.cannonObject.GetComponent<UnityEngine.Animation>();
                    string animeName = "123_cannon_fire";
                    animation[animeName].speed = 1.0f;
                    animation[animeName].time = 0.0f;
                    animation.Play(animeName);

                    // カメラを振動させる
                    this.rungame.SetCameraShake(0.2f, 0.1f);

                    // ナビと同じ回転をさせる
                    this.rungame.Player.NaviFollowType = Player.NaviFollowState.FrontUp;
                    this.rungame.SetCameraRotate(new UnityEngine.Vector3(-25f, 0f, -10f), 0.3f, 0f);

                    this.animeTimer = 0f;
                    this.nextAreaState = NextAreaState.WaitStartNyanko;
                }
                break;

            // にゃんこが発射するまで待つ
            case NextAreaState.WaitStartNyanko:
                // 速度を一回減速
                if (this.animeTimer < 0.1f)
                {
                    this.navi.SetSpeed(100f, false);
                }

                if (this.animeTimer > 0.2f)
                {
                    //にゃんこ発射
                    this.rungame.Player.SetNyankoActive(true);
                    // にゃんこのダッシュアニメに変更
                    this.rungame.Player.SetDash();
                    this.nextAreaState = NextAreaState.WaitStartAnimation;
                }
                break;

            // ナビが動くアニメーション待ち
            case NextAreaState.WaitStartAnimation:
                // 道を動かすアニメが終わってなければ
                if (this.animeTimer > 1.3f)
                {
                    this.rungame.SetCameraFocus(RunGame.FocusType.Player);
                    this.rungame.CameraTree.position = this.rungame.Player.NyankoPosition;

                    // ナビの追従を切る
                    this.rungame.Player.NaviFollowType = Player.NaviFollowState.NotFollow;

                    // ナビを止めて移動しないようにする
                    this.navi.Lock(true);
                    // カメラの位置を修正
                    this.rungame.SetCameraRotate(new UnityEngine.Vector3(-25f, 25f, -10f), 0f, 0f);
                    // 俯瞰カメラを設定
                    this.rungame.SetCameraRotate(new UnityEngine.Vector3(-70f, 125f, -10f), 1f, 0f);
                    
                    this.animeTimer = 0f;
                    this.nextAreaState = NextAreaState.WaitMoveNavi;

                    // カメラは自動操作にする
                    this.rungame.IsCameraLock = true;
                }
                break;

            // ナビが大砲発射を待つ
            case NextAreaState.WaitMoveNavi:
                // 大砲の位置へ移動して、大砲を打ち出す演出
                if (this.animeTimer > 0.8f)
                {
                    UnityEngine.Animation animatino = this.rungame.CameraLeaf.gameObject.GetComponent<UnityEngine.Animation>();
                    string nowAnimeName = "cam_areachange_start";
                    animatino[nowAnimeName].speed = 1.0f;
                    animatino[nowAnimeName].time = 0.0f;
                    animatino.Play(nowAnimeName);

                    this.nextAreaState = NextAreaState.WaitPlayerUpAnimation;
                }
                break;

            // カメラ移動アニメーション待ち
            case NextAreaState.WaitPlayerUpAnimation:
                // 大砲発射演出が終わるまで待つ
                if (!this.rungame.CameraLeaf.GetComponent<UnityEngine.Animation>().isPlaying)
                {
                    this.nextAreaState = NextAreaState.WaitFliyngAnimation;
                    // カメラはプレイヤー操作にする
                    this.rungame.IsCameraLock = true;

                    UnityEngine.Object.Destroy(this.cannonObject);
                }
                break;

            // 大砲が発射されて、シリアスになるのを待つ
            case NextAreaState.WaitFliyngAnimation:
                this.nextAreaState = NextAreaState.WaitResult;
                break;

            //　リザルトが終わるまで待つ
            case NextAreaState.WaitResult:
                // When the interim report is idle, OnInterimReportClose fires; EnemyLine and Fever
                // areas skip the WaitExtend state.
                if (this.interimReportController.IsIdle)
                {
                    this.OnInterimReportClose();

                    if (this.Type == AreaData.Type.EnemyLine || this.Type == AreaData.Type.Fever)
                    {
                        // 襲撃とFEVERの場合はエクステンドを飛ばす
                        this.nextAreaState = NextAreaState.AreaLoad;
                    }
                    else
                    {
                        this.nextAreaState = NextAreaState.WaitExtend;
                    }
                }
                break;

            // エクステンドが終わるまで待つ
            case NextAreaState.WaitExtend:
                this.nextAreaState = NextAreaState.AreaLoad;
                break;

            // エリアを変更する
            case NextAreaState.AreaLoad:
                if (!this.rungame.Data.IsBossRun)
                {
                    // のこり距離メートルが、演出開始メートル以下であれば
                    if (this.rungame.ViewMeterToCastle <= LastRunMeter)
                    {
                    }
                }

                // changeArea destroys and rebuilds every road, so it runs while the camera is
                // still away from the course.
                this.changeArea();
                this.nextAreaState = NextAreaState.StartFinishAnimation;
                break;

            // エリアが変わる演出の終了の演出
            case NextAreaState.StartFinishAnimation:
                UnityEngine.Animation fianlAnimation = this.rungame.CameraLeaf.gameObject.GetComponent<UnityEngine.Animation>();
                string animeFinishStart = "cam_areachange_start";

                // With speed -1 and time set to the clip length, the start clip plays backwards to
                // its beginning.
                fianlAnimation[animeFinishStart].speed = -1f;
                fianlAnimation[animeFinishStart].time = fianlAnimation[animeFinishStart].length;
                fianlAnimation.Play(animeFinishStart);

                // Outside boss rush, the new area's type chooses the music: Fever gets the FEVER
                // track, every other type gets NORMAL.
                if (!this.rungame.Data.IsBossRun)
                {
                    if (this.area.Type == AreaData.Type.Fever)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM((int)SoundDefine.BGM.FEVER, 1f, 2f, 1f);
                    }
                    else
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM((int)SoundDefine.BGM.NORMAL, 1f, 2f, 1f);
                    }
                }
                this.nextAreaState = NextAreaState.CloseCamera;
                break;

            // 演出終了時のカメラ演出
            case NextAreaState.CloseCamera:
                // ナビが減速して一時停止した後に演出をさせる
                if (!this.rungame.CameraLeaf.GetComponent<UnityEngine.Animation>().isPlaying)
                {
                    // カメラの位置を修正
                    this.rungame.SetCameraRotate(UnityEngine.Vector3.zero, 0f, 0f);
                    this.rungame.CameraTree.localPosition = UnityEngine.Vector3.zero;
                    this.rungame.IsCameraLock = false;

                    // プレイヤーの演出をさせる
                    UnityEngine.Animation animation2 = this.rungame.CameraLeaf.gameObject.GetComponent<UnityEngine.Animation>();
                    string animeName = "cam_bonus";
                    animation2[animeName].speed = 1.0f;
                    animation2[animeName].time = 1.5f;
                    animation2.Play(animeName);

                    // プレイヤーを道に付けて追従させる
                    this.rungame.Player.NaviFollowType = Player.NaviFollowState.InterrimReportFinish;
                    
                    // 演出終了後はナビが移動するようにする
                    this.navi.UnLock(120f);

                    this.rungame.SetCameraFocus(RunGame.FocusType.Player);
                    this.animeTimer = 0f;
                    nextAreaState = NextAreaState.WaitFinishAnimation;
                }
                break;

            // 演出の終了待ち
            case NextAreaState.WaitFinishAnimation:
                // 残りの場合は終了
                if (!this.rungame.CameraLeaf.GetComponent<UnityEngine.Animation>().isPlaying)
                {
                    // 終了へ
                    this.nextAreaState = NextAreaState.None;

                    // 大砲の終わりの場合は
                    if (this.IsCannonEnd)
                    {
                        this.areaDirect = AreaDirection.MoveEndDirect;
                        this.endMoveState = EndMoveState.StartWait;
                        this.animeTimer = 2f;
                        this.navi.SetSpeed(100f, false);
                    }
                    else
                    {
                        this.navi.SetSpeed(this.rungame.CurrentSpeed, false);
                        this.rungame.Player.IsDirect = false;
                    }

                    this.area.SetStartData(this.rungame.Score, this.rungame.Koban);

                    this.OnCannonFinish();
                }
                break;
        }
    }
    #endregion
    #region ボス終了時の演出関連
    // ボスが駆け寄る前の最後のエリア開始
    private void startEndCastleBattle()
    {
        // Removes itself from OnBossBattleEnd, so this ending starts only once, after a
        // five-second countdown.
        areaDirect = AreaDirection.CataleBossEndDirect;
        this.endCastleBattleState = EndCastleBattleState.StartWait;
        this.rungame.BossManager.OnBossBattleEnd -= this.startEndCastleBattle;
        this.animeTimer = 5f;
    }

    // ボスが駆け寄る前の最後のエリアの処理
    private void endCastleBattle()
    {
        // Nothing runs outside the PLAY state, so the countdown is paused as well.
        if (this.rungame.State != RunGame.RUNGAME_STATE.PLAY)
        {
            return;
        }

        this.animeTimer -= UnityEngine.Time.deltaTime;

        switch (this.endCastleBattleState)
        {
            // なし
            case EndCastleBattleState.None:
                break;

            // スタートの待ち時間
            case EndCastleBattleState.StartWait:
                // ボスの突進が始まる時にエリアを正しく設定
                if (this.animeTimer <= 0f)
                {
                    // プレイヤーの後ろから追従
                    this.rungame.SetCameraRotate(new UnityEngine.Vector3(10f, 45f, 30f), 0f, 0f);
                    this.rungame.SetCameraRotate(new UnityEngine.Vector3(-2f, 18f, 5f), 1f, 0f);

                    this.endCastleBattleState = EndCastleBattleState.Start;
                }
                break;

            // はぐれボス終了時演出のスタート
            case EndCastleBattleState.Start:
                // Moves to WaitResult before showing the report; the report's idle flag then ends
                // that state.
                this.endCastleBattleState = EndCastleBattleState.WaitResult;

                // 演出のリザルトを表示
                this.setInterimReport();

                // プレイヤーを道に付けて追従させる
                this.rungame.Player.LockLine();
                this.rungame.Player.NaviFollowType = Player.NaviFollowState.RunGameFollow;
                this.rungame.SetCameraFocus(RunGame.FocusType.Player);
                break;

            // リザルトが終わるまで待つ
            case EndCastleBattleState.WaitResult:
                if (this.interimReportController.IsIdle)
                {
                    this.OnInterimReportClose();

                    this.endCastleBattleState = EndCastleBattleState.WaitStop;
                }
                break;

            // プレイヤーが道に沿って移動し始めるのを待つ
            case EndCastleBattleState.WaitStop:
                // 道を停止
                this.navi.SetSpeed(0f, false);

                // エンドステートへ移動
                this.endCastleBattleState = EndCastleBattleState.WaitNyankoFinishAnime;

                //  ゴール手前だったらにゃんこの終了時演出のモーションを発動させる
                this.rungame.Player.setCastleBattleEnd();
                break;

            // 演出待ち
            case EndCastleBattleState.WaitNyankoFinishAnime:
                // 演出のフォーカスをボスに合わせる
                // ぶら下がりアニメが終わってからボスを
                this.navi.SetSpeed(0f, false);

                // Focuses the camera while the fall animation plays; once the end animation plays,
                // a one-second wait starts.
                if (this.rungame.Player.IsAnimation("pl_finish_fall", 0))
                {
                    this.rungame.SetCameraFocus(RunGame.FocusType.PlayerCastleEnd);
                }
                // ゴに落ちた
                else if (this.rungame.Player.IsAnimation("pl_finish_end", 0))
                {
                    this.animeTimer = 1.0f;
                    this.endCastleBattleState = EndCastleBattleState.EndWait;
                }
                break;

            // 行動終了
            case EndCastleBattleState.EndWait:
                // 演出のフォーカスをボスに合わせる
                // ぶら下がりアニメが終わってからボスを
                this.navi.SetSpeed(0f, false);

                // After that second, OnCastleBattleFinish is raised once, and the End state keeps
                // the navi stopped.
                if (this.animeTimer <= 0f)
                {
                    this.OnCastleBattleFinish();

                    this.endCastleBattleState = EndCastleBattleState.End;
                }
                break;

            // 行動終了
            case EndCastleBattleState.End:
                this.navi.SetSpeed(0f, false);
                break;
        }
    }

    // 帰り道専用のゴールのエリア開始
    private void endMove()
    {
        // タイマーを増やす
        this.animeTimer -= UnityEngine.Time.deltaTime;

        string animeEndMove = "cam_move_end";

        switch (this.endMoveState)
        {
            // なし
            case EndMoveState.None:
                break;

            // スタートの待ち時間
            case EndMoveState.StartWait:
                // The navi moves at speed 100 until the two seconds have passed.
                this.navi.SetSpeed(100f, false);

                // タイマーが終了したら
                if (this.animeTimer <= 0f)
                {
                    // プレイヤーの後ろから追従
                    this.rungame.SetCameraRotate(UnityEngine.Vector3.zero, 0f, 0f);
                    this.rungame.CameraLeaf.GetComponent<UnityEngine.Animation>().Play(animeEndMove);

                    this.endMoveState = EndMoveState.WaitStop;

                    // プレイヤーを道に付けて追従させる
                    this.rungame.Player.LockLine();
                    this.rungame.Player.NaviFollowType = Player.NaviFollowState.RunGameFollow;
                    this.rungame.SetCameraFocus(RunGame.FocusType.Player);

                    // プレイヤーがナビと並走するまで時間を与える
                    this.animeTimer = 1f;
                }
                break;

            // プレイヤーが道に沿って移動し始めるのを待つ
            case EndMoveState.WaitStop:
                // 道を停止
                this.navi.SetSpeed(0f, false);

                if (this.animeTimer <= 0f)
                {
                    // エンドステートへ移動
                    this.endMoveState = EndMoveState.WaitNyankoFinishAnime;

                    // 帰り道の終了モーションを発動させる
                    this.rungame.Player.setMoveEnd();
                }
                break;

            // 演出待ち
            case EndMoveState.WaitNyankoFinishAnime:
                // 演出のフォーカスをボスに合わせる
                // ぶら下がりアニメが終わってからボスを
                this.navi.SetSpeed(0f, false);

                if (this.rungame.Player.IsAnimation("pl_finish_fall", 0))
                {
                    this.rungame.SetCameraFocus(RunGame.FocusType.PlayerMoveEnd);
                }
                // ゴに落ちた
                else if (this.rungame.Player.IsAnimation("pl_finish_end", 0))
                {
                    // Once the end animation plays, the report opens; setInterimReport picks
                    // CannonEnd mode because areaDirect is MoveEndDirect and IsCannonEnd is set.
                    this.animeTimer = 1.0f;
                    // ボーナス獲得要素
                    this.endMoveState = EndMoveState.BonusWait;
                    // 演出のリザルトを表示
                    this.setInterimReport();
                }
                break;

            // ボーナス
            case EndMoveState.BonusWait:
                // 演出のフォーカスをボスに合わせる
                // ぶら下がりアニメが終わってからボスを
                this.navi.SetSpeed(0f, false);

                // リザルトが表示されるまで待つ
                if (this.interimReportController.IsIdle)
                {
                    // コインとスコアを2倍にする
                    this.rungame.Data.Score *= 2;
                    this.rungame.Data.Koban *= 2;
                    this.rungame.UI.PlayEndMoveEffect();
                    // 演出終了ステートにいく
                    this.endMoveState = EndMoveState.EndWait;
                    //にゃんこスパークル
                    UnityEngine.GameObject obj = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)EffectManager.EFFECT_ENUM.RUNGAME_NYANKO_SPARKLE,
                                                   UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                    obj.transform.SetParent(this.rungame.Player.transform, false);
                    // OnMoveEnd fires 1.5 seconds after the doubling.
                    this.animeTimer = 1.5f;
                }
                break;

            // 行動終了
            case EndMoveState.EndWait:
                // 演出のフォーカスをボスに合わせる
                // ぶら下がりアニメが終わってからボスを
                this.navi.SetSpeed(0f, false);

                if (this.animeTimer <= 0f)
                {
                    this.OnMoveEnd();

                    this.endMoveState = EndMoveState.End;
                }
                break;

            // 行動終了
            case EndMoveState.End:
                this.navi.SetSpeed(0f, false);
                break;
        }
    }
    #endregion

    #region エリア変更時の処理
    // 道をすべて破壊
    private void changeArea()
    {
        // 道の親を破壊
        while (this.roadList.Count > 0)
        {
            UnityEngine.GameObject destroyObj = this.roadList[0];
            this.roadList.RemoveAt(0);
            UnityEngine.Object.Destroy(destroyObj);
        }
        this.navi.Clear();

        // ロードを開始
        this.isLoadEndRoad = false;

        // 大砲を使って戻る場合は晴れに
        if (this.IsCannonEnd) {
            RoadMaterialManager.Instance.SetWeather(RoadMaterialManager.WEATHER_TYPE.NONE, true);

            // FEVERマップなら、FEVER天気を開始させる
        } else if (this.area.nextType == AreaData.Type.Fever) {
            RoadMaterialManager.Instance.SetWeather(RoadMaterialManager.WEATHER_TYPE.FEVER, true);
            // 通常なら、GameDataからもとの天気を開始させる
        } else {
            RoadMaterialManager.WEATHER_TYPE beforeWeather = Controller.getInstance().GameData.RunGame.Weather;
            RoadMaterialManager.Instance.SetWeather(beforeWeather, true);
        }

        // エリアが変わる時のイベントを呼ぶ
        OnChangeArea();

        // 外周の道を再生成する
        this.navi.BoneCount = Road.NextId * 11;

        // 大砲を使って戻る場合は帰り道用のゴール道を生成
        if (this.IsCannonEnd)
        {
            roadList.Add(Road.SetCastleEndRoad(this.navi, this.area.nextType, 8f));
        }
        else
        {
            // Flick control passes 2.2 to SetAreaStartRoad instead of the 8 used for other control
            // types.
            if (this.rungame.Player.ControllType == PlayerTouchController.ControllType.Flick)
            {
                this.roadList.Add(Road.SetAreaStartRoad(this.navi, this.area.nextType, 2.2f));
            }
            else
            {
                this.roadList.Add(Road.SetAreaStartRoad(this.navi, this.area.nextType, 8f));
            }
        }

        // フィールドに出すマップを設定
        this.setAreaFieldMap(this.area.Type);
    }

    // 現在対象のエリアによって、ナビを分岐表示
    private void setAreaFieldMap(AreaData.Type type)
    {
        // Normal areas need no extra roads; Boss areas run CheckBoss and build three endless-style
        // roads, decreasing NextId after each one.
        switch (type)
        {
            // ステージの場合は何も行わない
            case AreaData.Type.Normal:
                break;

            // ボスの場合はマップの情報のみ生成
            case AreaData.Type.Boss:
                this.rungame.BossManager.CheckBoss();

                for (int i = 0; i < 3; i++)
                {
                    // 道を生成
                    UnityEngine.GameObject roadObj = Road.CreateRoad(Road.normalMapNames[0], this.navi, this.area.nextType);
                    Road road = roadObj.GetComponent<Road>();
                    road.IsDataLoad = false;

                    road.init();
                    this.roadList.Add(roadObj);
                    Road.NextId--;
                }
                break;
        }

        // エリアの長さを追加
        this.rungame.Data.AreaCounts[(int)type]++;
    }

    /// <summary>
    /// Modes are checked in this order: CannonEnd for the return trip, then Boss or Battle
    /// depending on boss rush, then EnemyLine, then Fever, and Run for anything else.
    /// </summary>
    private void setInterimReport()
    {
        // リザルトのモードを決める
        InterimReportController.PlayMode mode = InterimReportController.PlayMode.Run;

        if (this.areaDirect == AreaDirection.MoveEndDirect && this.IsCannonEnd)
        {
            mode = InterimReportController.PlayMode.CannonEnd;
        }
        else if (this.Type == AreaData.Type.Boss)
        {
            if (this.controller.GameData.RunGame.IsBossRun)
            {
                mode = InterimReportController.PlayMode.Boss;
            }
            else
            {
                mode = InterimReportController.PlayMode.Battle;
            }
        }
        else if (this.Type == AreaData.Type.EnemyLine)
        {
            mode = InterimReportController.PlayMode.EnemyLine;
        }
        else if (this.Type == AreaData.Type.Fever)
        {
            // The Fever result has to be written into bonusArgs before the controller is activated
            // and reads it.
            this.SetFeverResult();
            mode = InterimReportController.PlayMode.Fever;
        }
        this.interimReportController.Activate(mode, this);
    }
    #endregion

    // ボスが生成される固定リスト
    private readonly int[] fixingBossTable = new int[]
    {
        //捕食者   ★1
        //新兵     ★1
        //チーター ★1
        //勇者     ★1
        1001, 1,
        1002, 1,
        1003, 1,
        1004, 1,

        //捕食者   ★1
        //新兵     ★1
        //チーター ★1
        //勇者     ★1
        1001, 1,
        1002, 1,
        1003, 1,
        1004, 1,

        //捕食者   ★1
        //ナース   ★1
        //チーター ★1
        //アーチャー  ★
        1001, 1,
        2002, 1,
        1003, 1,
        2004, 1,

        1002, 1,
        2001, 1,
        1004, 1,
        2003, 1,

        //捕食者   ★2
        //ナース   ★2
        //チーター ★2
        //アーチャー  ★
        1001, 2,
        2002, 2,
        1003, 2,
        2004, 2,

        1002, 2,
        2001, 2,
        1004, 2,
        2003, 2,

        1001, 2,
        3002, 1,
        1003, 3,
        3004, 1,

        1002, 3,
        3001, 1,
    };

    private enum AreaDirection
    {
        None,
        CannonDirect,
        CataleBossEndDirect,
        MoveEndDirect,
    }

    // 大砲包囲演出
    private enum NextAreaState
    {
        None,
        Start,
        WaitCannonFire,
        WaitStartNyanko,
        WaitStartAnimation,
        WaitMoveNavi,
        WaitPlayerUpAnimation,
        WaitFliyngAnimation,
        WaitResult,
        WaitExtend,
        AreaLoad,
        CloseCamera,
        StartFinishAnimation,
        WaitFinishAnimation,
    }

    // ボス終了時演出の終了
    private enum EndCastleBattleState
    {
        None,
        StartWait,
        Start,
        WaitResult,
        WaitStop,
        WaitNyankoFinishAnime,
        EndWait,
        End,
    }

    // 帰り道ゴール時終了の終了
    private enum EndMoveState
    {
        None,
        StartWait,
        Start,
        WaitResult,
        WaitStop,
        WaitNyankoFinishAnime,
        BonusWait,
        PointUpAnimation,
        EndWait,
        End,
    }

    #region イベント定義
    // エリアが変わった時のイベント
    public System.Action OnChangeArea = () => { return; };

    // エリア説明が終わった時のイベント
    public System.Action OnInterimReportClose = () => { return; };

    // 大砲が終わった時のイベント
    public System.Action OnCannonFinish = () => { return; };

    // ボス戦専用のゴール手前演出終了のイベント
    public System.Action OnCastleBattleFinish = () => { return; };

    // 帰り道専用のゴール演出終了のイベント
    public System.Action OnMoveEnd = () => { return; };
    #endregion
}
