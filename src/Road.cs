/*
 * Builds one segment of the running course from a prefab whose bones form a nested chain "_in",
 * "_0", "_1" … "_out", each bone carrying "L" and "R" edge children. init walks that chain,
 * shaping each bone from MapData or keeping the prefab layout. It records each bone's world
 * position and angle in Navi and, if Navi accepts them, makes the segment the static beforeRoad,
 * whose end edges the next segment's start copies. For data-loaded segments, Update then places
 * items a few per frame through SetItemObject, ground items first and the rest afterwards.
 * SetStartRoad, SetAreaEndRoad, SetAreaStartRoad and SetCastleEndRoad build special segments by
 * positioning bones by hand, setting IsDataLoad to false and then calling init.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;



public class Road : MonoBehaviour {
    /// <summary>
    /// Chosen by getMapNames; SetAreaEndRoad uses entry 0 for its first segment and entry 1 for its
    /// second, and compares the returned array by reference to tell the fever set apart.
    /// </summary>
    public readonly static string[] normalMapNames = { "normal_00", "normal_01" };
    public readonly static string[] feverMapNames = { "fever_00", "fever_00" };

    /// <summary>
    /// Per-frame budget in Update, so a row holding items at columns 3, 9 and 12 needs two frames:
    /// 3 and 9 in the first, 12 in the next.
    /// </summary>
    private const int ITEM_LOADMAX = 2;
    /// <summary>
    /// SetStartRoad and SetAreaStartRoad place their segment this far below the origin.
    /// </summary>
    public const int START_HILL_HEIGHT = 13;

    /// <summary>
    /// Source of Id in init, incremented once per init; SetAreaStartRoad and SetCastleEndRoad step
    /// it back first, so those segments reuse the previous segment's number and name.
    /// </summary>
    public static int NextId = 0;
    /// <summary>
    /// Queue of shuffled X offsets, rebuilt by setRandomList whenever GetRandomPositionX has
    /// emptied it.
    /// </summary>
    private static List<float> randomList = new List<float>();

    /// <summary>
    /// Shared by all segments and taken from rungame.pool on the first init; until then CreateRoad
    /// always loads a fresh prefab.
    /// </summary>
    static ObjectPool pool = null;

    public int Id;
    public string PrefabName;

    /// <summary>
    /// True means bones are shaped from MapData and Update places items; false keeps the bone
    /// layout already on the object, forces map number 0 in init and makes Update place nothing.
    /// </summary>
    private bool isDataLoad = true;
    public bool IsDataLoad {
        get { return isDataLoad; }
        set { isDataLoad = value; }
    }


    private Controller controller;
    private RunGame rungame;

    /// <summary>
    /// The segment whose init last succeeded; setBone and SetAreaEndRoad copy its last left and
    /// right edge onto the next segment's "_in" edges so consecutive segments meet without a step.
    /// </summary>
    private static Road beforeRoad = null;

    
    /// <summary>
    /// World positions and Euler angles of each bone in chain order, filled by setBone and handed
    /// to Navi in init.
    /// </summary>
    List<Vector3> pos = new List<Vector3>();
    List<Vector3> angle = new List<Vector3>();
    /// <summary>
    /// center[k] is the parent of the k-th bone: center[0] is the segment root, center[1] is "_in",
    /// and the last entry is "_out". Update hangs item row r on center[r / 4 + 1].
    /// </summary>
    List<Transform> center = new List<Transform>();
    List<Transform> left  = new List<Transform>();
    List<Transform> right = new List<Transform>();

    
    // ここから下は自分で作る所
    public static int PatternId = 0;
    /// <summary>
    /// Forward spacing between bones; replaced from MapData only when a nonzero map number is
    /// loaded, so hand-built segments keep 4. SetItemObject spaces item rows by a quarter of it.
    /// </summary>
    float boneDistance = 4;
    /// <summary>
    /// Prefix of the itemset key Update sends to MapData; init sets it to Id.
    /// </summary>
    int itemsetNo = 1;

    public AreaData.Type type;
    /// <summary>
    /// Update's resume point: itemsetCnt is the item row (0 to 43) and itemsetX the column (0 to
    /// 16) that the next frame starts from.
    /// </summary>
    int itemsetCnt;
    int itemsetX;
    /// <summary>
    /// Which pass Update is in: true places items MapData reports as ground, false places the rest
    /// and lets SetItemObject snap them down by raycast. A newly created instance starts false, so
    /// items placed on it before init are snapped too.
    /// </summary>
    bool isLoadGround;
    /// <summary>
    /// Every item SetItemObject has attached to this segment, drained by removeItemObjects.
    /// </summary>
    List<GameObject> itemObj = new List<GameObject>();
    /// <summary>
    /// One shared item material per Variation value, copied from an item's renderer and recoloured
    /// with RoadColor; the array has room for Variation 0 and 1 only.
    /// </summary>
    static Material[] itemMat = new Material[2];


    //---------------------------------------------------------------------------
    public static void DeleteItemMaterial() {
        // With the cache cleared, the next SetItemObject for each variation builds a new material
        // copy from its item's renderer.
        for ( var i = 0; i < itemMat.Length; i++ ) {
            itemMat[i] = null;
        }
    }
	
    //---------------------------------------------------------------------------
    // init
    //---------------------------------------------------------------------------
    void Awake() {
        controller    = Controller.getInstance();
        rungame       = controller.rungame;
    }
    //---------------------------------------------------------------------------
    public void init() {
        if (rungame == null) {
            controller    = Controller.getInstance();
            rungame       = controller.rungame;
        }
        
        if (pool == null) {
            pool = rungame.pool;
        }
        
        // The name is built before Id may be zeroed below, e.g. NextId 7 gives "road_0007" and
        // leaves NextId at 8.
        Id = NextId;
        PrefabName = name;
        name = "road_" + Id.ToString( "0000" );
        NextId++;
        
        itemsetCnt  = 0;
        itemsetX    = 0;

        // Hand-built segments load map number 0, which keeps boneDistance unchanged in
        // setPointData and makes 0 the itemset prefix.
        if (IsDataLoad == false) {
            Id = 0;
        }
        
        setPointData( Id );
        // If Navi rejects the points, the segment is destroyed and returns before becoming
        // beforeRoad, so the next segment still joins to the last accepted one.
        if ( Navi.Instance.AddNaviData( pos.ToArray(), angle.ToArray() ) == false ) {
            Debug.LogError( "road map Loading Error! " + transform.name );
            Destroy( gameObject );
            return;
        }
        
        itemsetNo = Id;

        // Must follow setPointData, because setBone for "_in" still reads the previous segment
        // through beforeRoad.
        beforeRoad = this;

        // Restarts item placement with the ground pass.
        isLoadGround = true;

        // The "way" child takes the road material for the current WeatherFlag.
        var mat = RoadMaterialManager.Instance.RoadMaterial[ (int)RoadMaterialManager.Instance.WeatherFlag ];
        this.transform.FindChild( "way" ).gameObject.GetComponent<Renderer>().material = mat;
    }
    
    /// <summary>
    /// Scans the 44 × 17 item grid from the saved resume point, asking MapData for the id at each
    /// row and column, and keeps scanning further rows in the same frame until ITEM_LOADMAX items
    /// are placed or the grid ends. The grid is scanned twice, placing ground items first and then
    /// the rest.
    /// </summary>
    void Update () {
        //最大個数分だけ地面上にアイテムをセットアップする。フレーム毎に上限を設けている
        int setObjectCountMax = ITEM_LOADMAX;
        int itemCntMax = 11 * 4;       // アイテム配置>> 11行4列
        // Hand-built segments start with the grid already exhausted, so nothing is placed for them
        // here.
        if ( IsDataLoad == false ) {
            itemsetCnt = ( int )itemCntMax;
        }
        
        if ( itemsetCnt < ( int )itemCntMax ) {
            while ( true ) {
                int x = itemsetX;
                for ( ; x < 17; x++ ) {
                    // Rows are keyed one-based, e.g. itemsetNo 12 and row 0 ask for "12_1".
                    int load_id = rungame.MapData.getItemset( itemsetNo + "_" + ( itemsetCnt + 1 ), x, type, PatternId ) ;
                    if ( load_id == 0 ) {
                        continue;
                    }

                    bool is_ground = rungame.MapData.isGround( load_id );
                    // Items of the other kind are skipped now and placed during the other pass.
                    if ( isLoadGround != is_ground ) {
                        continue;
                    }
                    
                    //0には種類があるので、種類分の乱数を足すことでカバー
                    if (load_id == 100) {
                        // Integer Random.Range excludes its maximum, so 100 becomes 101 to 104 and
                        // 110 becomes 111 to 118.
                        load_id += UnityEngine.Random.Range( 1, 5 );
                    } else if (load_id == 110) {
                        load_id += UnityEngine.Random.Range( 1, 9 );
                    }
                    
                    // Column x and row-within-bone itemsetCnt % 4 form the base position; e.g. row
                    // 9 is row 1 on center[9 / 4 + 1] = center[3].
                    Vector3 pos = new Vector3( x, 0, itemsetCnt % 4 );
                    Transform center = this.center[ itemsetCnt / 4 + 1 ];       // centerならスルー
                    
                    // 対象となるアイテムを配置する
                    SetItemObject( load_id, center, pos );

                    --setObjectCountMax;
                    if ( setObjectCountMax == 0 ) {
                        // Moving x past the item just placed makes the next frame resume at the
                        // following column instead of placing it again.
                        x++;
                        break;
                    }
                }
                itemsetX = x;
                // Finishing column 16 moves on to column 0 of the next row.
                if ( itemsetX >= 17 ) {
                    itemsetX = 0;
                    itemsetCnt++;
                }
                
                //アイテムの読み込みが最大数に達していたら、次の配置タイプへの移行を始める（fals & true)
                if ( itemsetCnt >= ( int )itemCntMax ) {
                    // After the ground pass the grid is rescanned from row 0 for the remaining
                    // items; after the second pass itemsetCnt stays at 44 and Update does nothing
                    // more.
                    if ( isLoadGround == true ) {
                        itemsetCnt = 0;
                        isLoadGround = false;
                    }
                    break;
                }
                
                //最大個数分だけ配置できていれば、処理終了
                if ( setObjectCountMax == 0 ) {
                    break;
                }
            }
        }
    }


    //---------------------------------------------------------------------------
    // local setting
    //---------------------------------------------------------------------------
    void setPointData( int map_no ) {
        // Rebuilds all point lists from the bone chain: "_in" under the root, then "_0", "_1", …
        // as long as the next one exists under the previous bone, then "_out". Each setBone
        // returns the bone used as parent for the next lookup, and the final Add makes "_out" the
        // last center entry.
        int cnt = 0;

        // 使いまわすのでリストの初期化
        pos.Clear();
        angle.Clear();
        center.Clear();
        left.Clear();
        right.Clear();

        // Map number 0 keeps the current boneDistance.
        if ( map_no != 0 ) {
            boneDistance = rungame.MapData.getMapSize( map_no, type, PatternId );
        }

        GameObject parent = setBone( gameObject, "_in", map_no );
        while ( parent.transform.FindChild( "_" + cnt ) ) {
            parent = setBone( parent, "_" + cnt, map_no );
            cnt++;
        }
        parent = setBone( parent, "_out", map_no );
        center.Add( parent.transform );
    }
    //---------------------------------------------------------------------------
    GameObject setBone( GameObject parent, string name, int map_no ) {
        // Finds the named bone under parent, shapes it and its edges when IsDataLoad is true, and
        // records the parent in center plus the bone's world position, angle and edges, all in
        // chain order; returns the bone for the next call.
        float pos_l = 0;
        float pos_r = 0;
        float angle_l = 0;
        float angle_r = 0;
        Transform tf = parent.transform.FindChild( name );

        // テストシーンから実行される場合は、道幅の設定などをMapDataから持ってこない
        if ( IsDataLoad == true ) {

            // パックの開始位置は、前のパックの終了地点を丸パクリ
            if ( name == "_in" ) {
                // The start bone takes no rotation from MapData, and its edges copy beforeRoad's
                // last edges, so an earlier segment must already have run init. The left angle is
                // negated here and negated again below, so both edges keep the previous end's Z
                // rotation.
                tf.localRotation = Quaternion.identity;
                
                pos_l   = beforeRoad.left[ beforeRoad.left.Count - 1 ].localPosition.y;
                angle_l = -beforeRoad.left[ beforeRoad.left.Count - 1 ].localRotation.eulerAngles.z;
                
                pos_r   = beforeRoad.right[ beforeRoad.right.Count - 1 ].localPosition.y;
                angle_r = beforeRoad.right[ beforeRoad.right.Count - 1 ].localRotation.eulerAngles.z;
            }
            else {
                // 上記以外は、ファイルから値を取ってくる
                int i = System.Array.IndexOf( RunGameDefine.MAP_BONE_NAME, name );

                tf.localRotation    = Quaternion.Euler( rungame.MapData.getMapAngle( map_no, i, type, PatternId ) );

                pos_l   = rungame.MapData.getLRHeight( map_no, i, "L", type, PatternId );
                angle_l = rungame.MapData.getLRAngle( map_no, i, "L", type, PatternId );

                pos_r   = rungame.MapData.getLRHeight( map_no, i, "R", type, PatternId );
                angle_r = rungame.MapData.getLRAngle( map_no, i, "R", type, PatternId );

                // Each bone sits boneDistance ahead along its parent's forward axis, while "_in"
                // keeps its prefab position.
                tf.localPosition    = Vector3.forward * boneDistance;
            }

            center.Add( parent.transform );
            // Read after the local transform is set, so Navi receives the shaped world position.
            pos.Add ( tf.position );
            angle.Add ( tf.eulerAngles );
            
            // 作成した中央ポインタを元に、左右の位置をセットします
            Transform L_tf  = tf.FindChild( "L" + name );
            // Edges sit 8 units either side of the centre line, raised by their height; the left
            // edge uses the negated angle, so equal left and right values give mirrored tilts.
            L_tf.localPosition  = new Vector3( -8, pos_l, 0 );
            L_tf.localRotation  = Quaternion.Euler( new Vector3( 0, 0, -angle_l ) );
            left.Add ( L_tf );
            
            Transform R_tf  = tf.FindChild( "R" + name );
            R_tf.localPosition  = new Vector3( 8, pos_r, 0 );
            R_tf.localRotation  = Quaternion.Euler( new Vector3( 0, 0, angle_r ) );
            right.Add ( R_tf );
        }
        else {
            // テストシーン用パターン
            center.Add( parent.transform );
            // The bone layout already on the object is recorded unchanged.
            pos.Add ( tf.position );
            angle.Add ( tf.eulerAngles );

            Transform L_tf  = tf.FindChild( "L" + name );
            left.Add ( L_tf );
            
            Transform R_tf  = tf.FindChild( "R" + name );
            right.Add ( R_tf );
        }
        
        return tf.gameObject;
    }
    //---------------------------------------------------------------------------
    // object props setting
    //---------------------------------------------------------------------------
    GameObject SetItemObject( int load_id, Transform parent, Vector3 basePos ) {
        // IDの取得
        string itemName = rungame.MapData.getItemName( load_id );

        int variation = rungame.MapData.MapObjects[ load_id ].Variation;
        string filePath = string.Empty;
        // Variation 0 items come from the shared items folder, others from the folder of the
        // current stage map, e.g. map 3 gives "mapItem_03".
        if ( variation == 0 ) {
            filePath = "GamePrefabs/Items/";
        }
        else {
            int map_no = ( int )controller.GameData.RunGame.CurrentStageTypeData.Map;
            filePath = string.Format ( "GamePrefabs/MapItems/mapItem_{0}/", ( ( int )map_no ).ToString ( "00" ) );
        }


        bool exist = true;
        
        // 事前にプーリングにオブジェクトがあるか確認
        GameObject obj = rungame.pool.getPool( itemName );
        if ( obj == null ) {
            exist = false;
            obj = GameObject.Instantiate( Resources.Load<GameObject>( filePath + itemName ) );
            // Drops the suffix Instantiate adds, so the object carries the prefab's name.
            obj.name = obj.name.Replace( "(Clone)", string.Empty );
        }
        
        // 親子付け及びサイズ修正
        Transform tf    = obj.transform;
        tf.parent       = parent;
        tf.rotation     = parent.rotation;
        // Column x 0 to 16 maps to -4 … 4 in half-unit steps, and each row is a quarter of
        // boneDistance; e.g. column 12, row 2 with boneDistance 4 gives local (2, 0, 2).
        tf.localPosition= new Vector3( basePos.x * 0.5f - 4, basePos.y, basePos.z * boneDistance / 4.0f ); // 4のところは、自分の分割数でどうぞ
        tf.localScale   = Vector3.one;
        
        // 地面合わせ
        if ( isLoadGround == false ) {
            // 地面下や空中にあるオブジェクトを地上面に揃える
            int distance = 10;
            // The ray starts 10 units above the item along its own up axis and runs 11 units down,
            // so it finds layer-10 surfaces from 10 above to 1 below; only hits tagged "ground" or
            // "object" move the item.
            Vector3 direction = obj.transform.TransformDirection( Vector3.down );
            Vector3 start_point = obj.transform.position - direction * distance;
            int layer = 1 << 10;
            RaycastHit hit;
            if ( Physics.Raycast( start_point, direction, out hit, distance + 1, layer ) == true ) {
                if ( hit.transform.tag == "ground" || hit.transform.tag == "object" ) {
                    obj.transform.position = hit.point;
                }
            }
        }
        
        // テクスチャをfeverやnormalによって分ける
        
        MeshRenderer[] render = obj.GetComponentsInChildren< MeshRenderer >();

        Material material = itemMat[ variation ];
        if ( material == null ) {
            foreach ( var child_mat in render ) {
                if ( child_mat.sharedMaterial != null && child_mat.sharedMaterial.HasProperty( "_MatCapColor" ) ) {
                    itemMat[ variation ] = new Material( child_mat.material );
                    material = itemMat[ variation ];
                    material.SetColor( "_MatCapColor", RoadMaterialManager.Instance.RoadColor );
                }
                break;
            }
        }
        else {
            // A cached material is recoloured on every call, so all items sharing it follow the
            // current RoadColor.
            material.SetColor( "_MatCapColor", RoadMaterialManager.Instance.RoadColor );
        }

        foreach ( var child_mat in render ) {
            // Only renderers whose shader has _MatCapColor receive the shared material.
            if ( material != null && child_mat.sharedMaterial != null && child_mat.sharedMaterial.HasProperty( "_MatCapColor" ) ) {
                child_mat.material      = null;
                child_mat.material      = material;
            }
        }
        
        
        // 子要素取得
        Objectbase child = obj.GetComponentInChildren< Objectbase >();
        if ( child != null ) {
            child.setParentRoad( this );
            // Init is called here only for objects taken from the pool.
            if ( exist == true ) {
                child.Init();
            }

            Itembase[] item = obj.GetComponentsInChildren< Itembase >();
            if ( item != null && item.Length > 0 ) {
                // Shadow placement is passed false for segments whose map id is 1 or 5 and true
                // for all others.
                int map_id = rungame.MapData.getMapID( Id, type, PatternId );
                bool ret = !( map_id == 1 || map_id == 5 );
                foreach ( Itembase i in item ) {
                    i.SetShadowPosition( ret );
                }
            }

        }
        
        // リストに追加
        itemObj.Add( obj );
        
        return obj;
    }
    //---------------------------------------------------------------------------
    // remove
    //---------------------------------------------------------------------------
    public void removeItemObjects() {
        // Each pass removes the first entry from itemObj before anything else, so the loop ends
        // even when the object is gone or skipped. Only active objects whose nearest Road ancestor
        // has this segment's name are deleted; objects already parented under another segment
        // stay.
        while ( itemObj.Count > 0 ) {
            GameObject obj = itemObj[ 0 ];
            removeItemObject( obj );

            if ( obj != null ) {
                if ( obj.activeSelf == true && transform.name == obj.transform.GetComponentInParent< Road >().name ) {
                    Objectbase obj_base = obj.transform.GetComponentInChildren< Objectbase >();
                    if ( obj_base != null ) {
                        // プールに戻す場合はBase側で記述してあるので、このルートは通りません
                        obj_base.Delete();
                    }
                    else if ( obj.transform.parent.name != "Pool" ) {
                        // Baseの削除に失敗した場合だけ、物理削除
                        Destroy( obj, 0.0f );
                    }
                }
            }
        }
    }
    public void removeItemObject( GameObject obj ) {
        itemObj.Remove( obj );
    }
    
    
    //---------------------------------------------------------------------------
    // util Method
    //---------------------------------------------------------------------------
    static public GameObject SetStartRoad( bool isBossRun ) {
        // Builds the first segment from the map's "normal_01" prefab, 13 units below the origin,
        // with every bone 2.2 units ahead of its parent; four item-38 objects go on the start line
        // unless it is a boss run.
        int map_no = ( int )Controller.getInstance().GameData.RunGame.CurrentStageTypeData.Map;
        string filePath = string.Format( "GamePrefabs/FieldMapData/map_{0:D2}/", ( int )map_no );

        GameObject obj = GameObject.Instantiate( Resources.Load< GameObject >( filePath + "normal_01" ) );
        Road road = obj.GetComponent< Road >();
        obj.transform.position = Vector3.down * START_HILL_HEIGHT;

        
        Vector3 move = Vector3.forward * 2.2f;
        Transform tf = obj.transform.FindChild( "_in" );
        // The bones are nested, so each name is looked up under the previous bone.
        foreach ( var name in RunGameDefine.MAP_BONE_NAME ) {
            tf = tf.transform.FindChild ( name );
            tf.localPosition = move;
        }

        road.IsDataLoad = false;
        // As a hand-built segment it skips MapData and the "_in" copy from beforeRoad, but still
        // records its layout in Navi and becomes beforeRoad.
        road.init();
        {
            GameObject start_line = GameObject.Instantiate( Resources.Load< GameObject >( filePath + "start" ) );
            start_line.transform.parent = obj.transform;
            obj.transform.position = Vector3.down * START_HILL_HEIGHT;
            if ( !isBossRun ) {

                // init has set isLoadGround, so these are not raycast; columns 2 and 14 give local
                // x -3 and 3, columns 5 and 11 give -1.5 and 1.5, and row -2 puts that pair 2
                // units behind the start line's origin.
                road.SetItemObject( 38, start_line.transform, new Vector3 ( ( 2.0f ), 0, 0 ) );
                road.SetItemObject( 38, start_line.transform, new Vector3 ( ( 14.0f ), 0, 0 ) );
                
                road.SetItemObject( 38, start_line.transform, new Vector3 ( ( 5.0f ), 0, -2 ) );
                road.SetItemObject( 38, start_line.transform, new Vector3 ( ( 11.0f ), 0, -2 ) );
            }

            return obj;
        }
    }
    
    //---------------------------------------------------------------------------
    static string[] getMapNames( AreaData.Type type ) {
        string[] names;
        if ( type == AreaData.Type.Fever ) {
            names = feverMapNames;
        } else {
            names = normalMapNames;
        }
        return names;
    }
    
    //---------------------------------------------------------------------------
    static public GameObject[] SetAreaEndRoad( Navi navi, AreaData.Type type, AreaData.Type nextType ) {
        // Builds two segments that end an area: the first carries the object for nextType, the
        // second is a straight run of bones 10 units apart, widened for the fever set. Both are
        // hand-built, so the edge joining that setBone does for data-loaded segments is done here
        // by hand.
        string[] names = getMapNames( type );
        GameObject[] obj_list = new GameObject[2];

        obj_list[ 0 ]       = CreateRoad( names[ 0 ], navi, type );
        Road road           = obj_list[ 0 ].GetComponent< Road >();

        // エリア区切りの微調整
        string point        = "_in";
        // Read before init makes this segment the new beforeRoad; the sign handling matches
        // setBone's "_in" branch.
        float pos_l         = beforeRoad.left[ beforeRoad.left.Count - 1 ].localPosition.y;
        float angle_l       = -beforeRoad.left[ beforeRoad.left.Count - 1 ].localRotation.eulerAngles.z;
        float pos_r         = beforeRoad.right[ beforeRoad.right.Count - 1 ].localPosition.y;
        float angle_r       = beforeRoad.right[ beforeRoad.right.Count - 1 ].localRotation.eulerAngles.z;

        Transform tf        = road.transform.FindChild( point );
                
        Transform L_tf      = tf.FindChild( "L" + point );
        L_tf.localPosition  = new Vector3( -8, pos_l, 0 );
        L_tf.localRotation  = Quaternion.Euler( new Vector3( 0, 0, -angle_l ) );
        
        Transform R_tf      = tf.FindChild( "R" + point );
        R_tf.localPosition  = new Vector3( 8, pos_r, 0 );
        R_tf.localRotation  = Quaternion.Euler( new Vector3( 0, 0, angle_r ) );


        // ボス出現オブジェクトをセット
        road.IsDataLoad     = false;
        road.init();
        {
            // The item id is nextType's value plus 123; column 8 centres it (8 × 0.5 − 4 = 0), and
            // hanging it on center[11] needs at least 11 bones in the prefab.
            int item_id = ( int )nextType + 123;
            Vector3 pos = Vector3.right * 16.0f / 2.0f;   // どの面を使ってもいいので、一番長い部分を使うものとする
            Transform set_tf = road.center[ 11 ];
            road.SetItemObject( item_id, set_tf, pos );
        }

        obj_list[ 1 ]               = CreateRoad( names[ 1 ], navi, type );
        road                        = obj_list[ 1 ].GetComponent< Road >();
        Vector3 move                = Vector3.forward * 10;
        // True only when getMapNames returned the fever array, that is when type is Fever.
        bool isSongFever            = names == feverMapNames;
        Vector3 scale               = new Vector3( 1.0f , 1.1f , 1.0f );

        tf                          = obj_list[ 1 ].transform.FindChild( "_in" );
        foreach ( var name in RunGameDefine.MAP_BONE_NAME ) {
            tf = tf.transform.FindChild( name );
            tf.localPosition = move;
            
            if ( isSongFever ) {
                tf.localScale = scale;
                tf.FindChild( "L" + name ).localRotation = Quaternion.Euler ( 0.0f, 0.0f, 40.0f);
            }
        }
        
        road.IsDataLoad  = false;
        road.init();

        return obj_list;
    }
    
    //---------------------------------------------------------------------------
    static public GameObject SetAreaStartRoad( Navi navi, AreaData.Type type, float size ) {
        // Stepping NextId back makes init hand out the previous segment's number again, e.g. after
        // road_0005 this one is also named road_0005.
        --NextId;
        string[] names  = getMapNames( type );
        GameObject parent_obj = CreateRoad( names[ 0 ], navi, type );
        Road road       = parent_obj.GetComponent< Road >();

        // Placed 13 below the origin, replacing the Navi end position CreateRoad used.
        parent_obj.transform.position = Vector3.down * START_HILL_HEIGHT;
        Vector3 move    = Vector3.forward * size;
        Quaternion angle = Quaternion.Euler( new Vector3( 4, 0, 0 ) );
        
        Transform tf    = parent_obj.transform.FindChild( "_in" );
        int cnt = 1;
        // Every bone but the one named last in MAP_BONE_NAME is set size ahead and pitched 4°;
        // since the bones are nested, the pitch accumulates along the chain.
        foreach ( var name in RunGameDefine.MAP_BONE_NAME ) {
            if ( cnt < RunGameDefine.MAP_BONE_NAME.Length ) {
                tf = tf.transform.FindChild( name );
                tf.localPosition = move;
                tf.localRotation = angle;
            }
            cnt++;
        }
        
        // テストシーン等のことを考え、他とは別で
        road.IsDataLoad  = false;
        road.init();
        
        return parent_obj;
    }
    

    static public GameObject SetCastleEndRoad( Navi navi, AreaData.Type type, float size ) {
        // Builds the final segment from the map's "end" prefab at the prefab's own position rather
        // than through CreateRoad, so it is not moved to Navi's end and its type is not set. Its
        // items are placed before init, while isLoadGround is still false, so each one is raycast
        // onto the ground.
        --NextId;
        string[] names  = getMapNames( type );
        int map_no      = ( int )Controller.getInstance().GameData.RunGame.CurrentStageTypeData.Map;
        string filePath = string.Format( "GamePrefabs/FieldMapData/map_{0:D2}/", ( int )map_no );
        
        GameObject parent_obj = GameObject.Instantiate( Resources.Load< GameObject >( filePath + "end" ) );
        Road road       = parent_obj.GetComponent< Road >();
        Vector3 move    = Vector3.forward * size;
        Quaternion angle = Quaternion.Euler( new Vector3( 4, 0, 0 ) );

        Transform tf    = parent_obj.transform.FindChild( "_in" );
        Transform L_tf  = null;
        int cnt         = 1;
        //---
        foreach ( var name in RunGameDefine.MAP_BONE_NAME ) {
            if ( cnt < RunGameDefine.MAP_BONE_NAME.Length ) {
                tf = tf.transform.FindChild( name );
                tf.localPosition = move;
                tf.localRotation = angle;

                bool isSetCoin = false;
                // Bones 5 to 7 of MAP_BONE_NAME get item 38 at both sides (columns 2 and 14) and
                // item 30 one bone length further on (row 4 × 4 / 4 = 4).
                isSetCoin = ( name == RunGameDefine.MAP_BONE_NAME[5] ||
                              name == RunGameDefine.MAP_BONE_NAME[6] ||
                              name == RunGameDefine.MAP_BONE_NAME[7] );
                if ( isSetCoin ) {

                    road.SetItemObject( 38, tf, new Vector3 ( ( 2.0f ), 0, 0 ) );
                    road.SetItemObject( 30, tf, new Vector3 ( ( 2.0f ), 0, 4 ) );
                    road.SetItemObject( 38, tf, new Vector3 ( ( 14.0f ), 0, 0 ) );
                    road.SetItemObject( 30, tf, new Vector3 ( ( 14.0f ), 0, 4 ) );
                    
                } else if ( name == RunGameDefine.MAP_BONE_NAME[8] ) {  // goal area
                    road.SetItemObject( 39, tf, new Vector3 ( 8.0f, 0, 0 ) );
                    
                } else if ( name == RunGameDefine.MAP_BONE_NAME[9] ) {  // story area
                    tf.localScale = Vector3.one * 2;
                    road.SetItemObject( 999, tf, new Vector3( 8.0f, 0, 0 ) );
                }
                
                L_tf = tf.FindChild ( "L" + name );
                // Edges are pitched 3° per bone position, left and right in opposite directions,
                // and lifted 3 units; e.g. the third bone (cnt 3) gets 9°.
                L_tf.localRotation = Quaternion.Euler( Vector3.left * 3.0f * ( float )cnt );
                L_tf.localPosition += Vector3.up * 3;
                
                L_tf = tf.FindChild ( "R" + name );
                L_tf.localRotation = Quaternion.Euler( Vector3.right * 3.0f * ( float )cnt );
                L_tf.localPosition += Vector3.up * 3;

            }

            ++cnt;
        }


        // テストシーン等のことを考え、他とは別で
        road.IsDataLoad = false;
        road.init();
        
        return parent_obj;
    }



    static public GameObject CreateRoad( string mapName, Navi navi, AreaData.Type type ) {
        // Places a segment at Navi's last point, or at the origin with no rotation when Navi is
        // empty, reusing a pooled object of that map name if one exists. It does not call init, so
        // callers must call it after any bone edits.
        Vector3 lastPos       = Vector3.zero;
        Quaternion lastAngle  = Quaternion.identity;
        if ( 0 < navi.Count ) {
            // _outの位置から配置
            lastPos   = navi.LastPosition;
            lastAngle = Quaternion.Euler ( navi.LastAngle );
        }

        GameObject obj = null;

        if ( pool != null ) {
            obj = pool.getPool( mapName );
        }
        
        if ( obj == null ) {
            int map_no = ( int )Controller.getInstance().GameData.RunGame.CurrentStageTypeData.Map;
            string filePath = string.Format( "GamePrefabs/FieldMapData/map_{0:D2}/", ( int )map_no );
            obj = GameObject.Instantiate( Resources.Load< GameObject >( filePath + mapName ), lastPos, lastAngle ) as GameObject;
        } else {
            // A pooled segment is detached from its current parent before being placed.
            obj.transform.parent    = null;
            obj.transform.position  = lastPos;
            obj.transform.rotation  = lastAngle;
        }
        
        obj.GetComponent< Road >().type = type;

        return obj;
    }

    //---------------------------------------------------------------------------
    // Random
    static void setRandomList() {
        // Builds count = 3 × 2 × 1 + 1 = 7 values, 3, 2, 1, 0, −1, −2, −3, stores each at a free
        // slot found by probing forward from a random index, then appends them to randomList in
        // slot order.
        float start_x   = 3;
        float distance  = 1;
        int count       = ( int )start_x * 2 * ( int )( 1.0f / distance ) + 1;
        
        // インスタンス生成したいのは山々ですが、面倒なので
        float?[] result = new float?[ count ];
        for ( int i = 0; i < count; i++) {
            result[ i ] = null;
        }
        
        for ( int i = 0; i < count; i++ ) {
            int r;
            // The empty loop only advances r, wrapping at count, until it reaches an unfilled
            // slot; one always exists because fewer than count values have been placed.
            for ( r = UnityEngine.Random.Range( 0, count ); result[ r ].HasValue; r = ( r + 1 ) % count ) {}
            
            result[ r ] = start_x;
            start_x -= distance;
        }

        for ( int i = 0; i < count; i++ ) {
            randomList.Add( result[ i ].Value );
        }
    }
    
    //---------------------------------------------
    public static float GetRandomPositionX() {
        // Each run of seven calls returns every value from −3 to 3 once, in shuffled order, before
        // the list is rebuilt.
        if ( randomList.Count <= 0 ) {
            setRandomList();
        }

        float pos = randomList[ 0 ];
        randomList.RemoveAt( 0 );
        return pos;
    }

}
