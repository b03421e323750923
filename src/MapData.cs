/*
 * Holds one stage's map tables, each a CSVPerser filled from a CSV TextAsset: field prefabs and
 * map objects keyed by int, enemy lines, and four MapArrangement slots, each with a shape table
 * and an item-set table. Start takes the parser references held by MasterData.Instance.MapData,
 * while DataSetCoroutine creates new parsers and fills them from Resources. IsReady polls the
 * parsers. The query methods pick a slot by area type, find a shape or item-set row by a string
 * key built from a map number plus a suffix, and read one cell by pattern and column.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Data;

public class MapData : MonoBehaviour
{
    /// <summary>
    /// Shape rows per map: mapLength divides the shape row count by this, so 24 rows give 3 maps.
    /// </summary>
    const int MAP_DATA_AREA_ROW = 8;

    /// <summary>
    /// Column indexes within a map's "data" shape row: ID is column 1, SIZE 2 and RANDOM 3.
    /// </summary>
    enum MAP_ROAD
    {
        NAME = 0,
        ID,
        SIZE,
        RANDOM,
    }

    /// <summary>
    /// Key column passed to every Parse call.
    /// </summary>
    readonly string[] primaryKeys = new string[] { "ID" };

    CSVPerser<int, FieldPrefabData> fieldPrefabs;
    CSVPerser<int, MapObjectData> mapObjects;
    CSVPerser<int, StageEnemyLineData> stageEnemyLineDatas;

    MapArrangement[] mapSets;

    /// <summary>
    /// Both properties return null until the parser exists and reports ready, so lookups through
    /// them throw a NullReferenceException before then.
    /// </summary>
    public Dictionary<int, FieldPrefabData> FieldPrefabs { get { return (fieldPrefabs != null && fieldPrefabs.IsReady) ? fieldPrefabs.ParsedDatas : null; } }
    public Dictionary<int, MapObjectData> MapObjects { get { return (mapObjects != null && mapObjects.IsReady) ? mapObjects.ParsedDatas : null; } }

    /// <summary>
    /// IsReady dereferences stageEnemyLineDatas and mapSets without null checks, so this or
    /// DataSetCoroutine must run before it.
    /// </summary>
    void Start()
    {
        fieldPrefabs = MasterData.Instance.MapData.fieldPrefabs;
        mapObjects = MasterData.Instance.MapData.mapObjects;
        stageEnemyLineDatas = MasterData.Instance.MapData.stageEnemyLineDatas;
        mapSets = MasterData.Instance.MapData.mapSets;
    }

    /// <summary>
    /// Each Initialize method parses one asset into a parser that must already exist, set by Start
    /// or DataSetCoroutine.
    /// </summary>
    public void InitializeFieldPrefab(TextAsset fieldPrefab)
    {
        fieldPrefabs.Parse(this, fieldPrefab, primaryKeys);
    }

    public void InitializeMapObject(TextAsset mapObject)
    {
        mapObjects.Parse(this, mapObject, primaryKeys);
    }

    /// <summary>
    /// Picks the slot for the area type, then sends the asset to its shape or item-set parser; any
    /// other data type is ignored.
    /// </summary>
    public void InitializeArrangement(AreaData.Type type, AreaData.MapDataType dataType, TextAsset asset)
    {
        var a = GetArrangement(type);
        switch (dataType) {
            case AreaData.MapDataType.Shape:
                a.Shapes.Parse(this, asset, primaryKeys);
                break;
            case AreaData.MapDataType.ItemSet:
                a.ItemSets.Parse(this, asset, primaryKeys);
                break;
            default:
                break;
        }
    }

    public void InitializeEnemyLine(TextAsset enemyLine)
    {
        stageEnemyLineDatas.Parse(this, enemyLine, primaryKeys);
    }

    /// <summary>
    /// Returns false while any parser has not finished; the two int-keyed parsers are skipped when
    /// null, and every arrangement slot is checked.
    /// </summary>
    public bool IsReady()
    {
        if (fieldPrefabs != null && !fieldPrefabs.IsReady) {
            return false;
        }
        if (mapObjects != null && !mapObjects.IsReady) {
            return false;
        }
        if (!stageEnemyLineDatas.IsReady) {
            return false;
        }
        for (int i = 0; i < mapSets.Length; i++) {
            if (!mapSets[i].Shapes.IsReady) {
                return false;
            }
            if (!mapSets[i].ItemSets.IsReady) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An unknown id gives null instead of an exception.
    /// </summary>
    public StageEnemyLineData GetEnemyLineData(int id)
    {
        StageEnemyLineData data;
        return stageEnemyLineDatas.ParsedDatas.TryGetValue(id, out data) ? data : null;
    }


    /// <summary>
    /// マップごとのx,y,z回転値を取得
    /// </summary>
    public Vector3 getMapAngle(int no, int boneIndex, AreaData.Type type, int pattern)
    {
        // Each axis has its own shape row: for no 3 the rows are "3x", "3y" and "3z", read at
        // column boneIndex of the pattern; a non-numeric cell yields 0.
        var arrangement = GetArrangement(type);
        float x = arrangement.Shapes.ParsedDatas[no + "x"].GetData(pattern, boneIndex);
        float y = arrangement.Shapes.ParsedDatas[no + "y"].GetData(pattern, boneIndex);
        float z = arrangement.Shapes.ParsedDatas[no + "z"].GetData(pattern, boneIndex);

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// マップ名を取得
    /// </summary>
    public string getMapName(int no, AreaData.Type type, int pattern)
    {
        // Resolves the ID column of the map's data row, then looks that ID up in the field-prefab
        // table, which must be ready.
        var id = getMapID(no, type, pattern);
        return FieldPrefabs[id].prefabName;
    }

    /// <summary>
    /// マップIDを取得
    /// </summary>
    public int getMapID(int no, AreaData.Type type, int pattern)
    {
        var arrangement = GetArrangement(type);
        // The key is the map number followed by "data", so no 2 reads row "2data" at column 1 of
        // the chosen pattern.
        var id = arrangement.Shapes.ParsedDatas[no + "data"].GetData(pattern, (int)MAP_ROAD.ID);
        return id;
    }

    public List<string> getAllMapNames()
    {
        List<string> names = new List<string>();

        // Indexes by position 0 to Count-1, so the field-prefab IDs must be exactly those numbers;
        // any gap throws KeyNotFoundException.
        var count = FieldPrefabs.Count;
        for (int i = 0; i < count; i++) {
            names.Add(FieldPrefabs[i].prefabName);
        }

        return names;
    }

    /// <summary>
    /// マップの長さ
    /// </summary>
    public int getMapSize(int no, AreaData.Type type, int pattern)
    {
        var arrangement = GetArrangement(type);
        // Reads the SIZE column of the data row; a non-numeric cell gives 0.
        return arrangement.Shapes.ParsedDatas[no + "data"].GetData(pattern, (int)MAP_ROAD.SIZE);
    }

    /// <summary>
    /// 左右に広がるマップのパターン
    /// </summary>
    public int[] getMapPattern(int no, AreaData.Type type)
    {
        var arrangement = GetArrangement(type);
        // Always reads pattern 0; the cell holds a list such as "2_3", and "-" means none.
        var data = arrangement.Shapes.ParsedDatas[no + "data"].GetDataString(0, (int)MAP_ROAD.RANDOM);

        if (data == "-") {
            return null;
        }

        var pattern_arr = data.Split('_');
        int[] patterns = new int[pattern_arr.Length];
        for (int i = 0; i < patterns.Length; i++) {
            // Stored numbers start at 1, so "2_3" becomes {1, 2}, ready to use as pattern indexes;
            // a non-numeric part makes int.Parse throw.
            patterns[i] = int.Parse(pattern_arr[i]) - 1;
        }
        return patterns;
    }

    /// <summary>
    /// 指定したマップ位置の左右が変化する距離
    /// </summary>
    public int getLRHeight(int no, int boneIndex, string lr, AreaData.Type type, int pattern)
    {
        var arrangement = GetArrangement(type);
        // The key is the map number, then lr, then "h".
        return arrangement.Shapes.ParsedDatas[no + lr + "h"].GetData(pattern, boneIndex);
    }

    /// <summary>
    /// 指定したマップ位置の左右角度
    /// </summary>
    public int getLRAngle(int no, int boneIndex, string lr, AreaData.Type type, int pattern)
    {
        var arrangement = GetArrangement(type);
        // Same row scheme as getLRHeight, with the suffix "r".
        return arrangement.Shapes.ParsedDatas[no + lr + "r"].GetData(pattern, boneIndex);
    }

    /// <summary>
    /// 呼び出されたマップ配列の長さ
    /// </summary>
    public int mapLength(AreaData.Type type)
    {
        var arrangement = GetArrangement(type);
        // Integer division drops a partial block: 20 rows give 2.
        return arrangement.Shapes.ParsedDatas.Count / MAP_DATA_AREA_ROW;
    }

    /// <summary>
    /// アイテム配置
    /// </summary>
    public int getItemset(string id, int column, AreaData.Type type, int pattern)
    {
        var arrangement = GetArrangement(type);
        // Unlike the shape lookups, the caller gives the full row key; an unknown id throws
        // KeyNotFoundException.
        var index = arrangement.ItemSets.ParsedDatas[id];

        return index.GetData(pattern, column);
    }

    /// <summary>
    /// 呼び出されたアイテム配置配列の長さ
    /// </summary>
    public int itemsetLength(AreaData.Type type)
    {
        var arrangement = GetArrangement(type);
        // Each area's item-set block spans 44 rows, so 88 rows give 2 and so do 90.
        const int row = 44;
        return arrangement.ItemSets.ParsedDatas.Count / row;
    }

    public string getItemName(int id)
    {
        return GetMapObject(id).Name;
    }

    public bool isGround(int id)
    {
        return GetMapObject(id).IsGround;
    }

    MapObjectData GetMapObject(int id)
    {
        return MapObjects[id];
    }

    MapArrangement GetArrangement(AreaData.Type type)
    {
        // The area type's numeric value indexes the array, which DataSetCoroutine sizes to four
        // slots.
        return mapSets[(int)type];
    }

    /// <summary>
    /// Replaces every parser with a new empty one, so data loaded earlier is dropped and IsReady
    /// reports false until the new parses finish. Loads run in a fixed order: map objects, field
    /// prefabs, the shape and item-set tables of each of the four area types, then enemy lines.
    /// </summary>
    public IEnumerator DataSetCoroutine(MonoBehaviour updater, string stageName)
    {
        string stagePathBase = "Datas/area/" + stageName + "/" + stageName + "_";

        fieldPrefabs = new CSVPerser<int, FieldPrefabData>();
        mapObjects = new CSVPerser<int, MapObjectData>();
        stageEnemyLineDatas = new CSVPerser<int, StageEnemyLineData>();
        int length = 4;
        mapSets = new MapArrangement[length];
        for (int i = 0; i < length; i++) {
            mapSets[i] = new MapArrangement();
        }

        var request = Resources.LoadAsync<TextAsset>(stagePathBase + Area.AREA_DATA_SUFFIX[4]);
        // Yields one frame at a time until the asynchronous load completes.
        while (!request.isDone) {
            yield return null;
        }
        var tAsset = request.asset as TextAsset;
        mapObjects.Parse(updater, tAsset, primaryKeys);
        if (!mapObjects.IsReady) {
            yield return null;
        }

        request = Resources.LoadAsync<TextAsset>(stagePathBase + Area.AREA_DATA_SUFFIX[3]);
        while (!request.isDone) {
            yield return null;
        }
        tAsset = request.asset as TextAsset;
        fieldPrefabs.Parse(updater, tAsset, primaryKeys);
        if (!fieldPrefabs.IsReady) {
            yield return null;
        }

        // Eight loads in all; each path adds the area's map-data name and the shape or item-set
        // suffix to the stage prefix.
        for (int type = 0; type < 4; type++) {
            for (int data = 0; data < 2; data++) {
                string path = stagePathBase + AreaData.MapDataName[type] + AreaData.MAP_DATATYPE_SUFFIX[data];
                request = Resources.LoadAsync<TextAsset>(path);
                while (!request.isDone) {
                    yield return null;
                }
                tAsset = request.asset as TextAsset;
                var arrangement = GetArrangement((AreaData.Type)type);
                switch ((AreaData.MapDataType)data) {
                    case AreaData.MapDataType.Shape:
                        arrangement.Shapes.ParseReadLineOnFrame = 200;
                        arrangement.Shapes.Parse(updater, tAsset, primaryKeys);
                        break;
                    case AreaData.MapDataType.ItemSet:
                        arrangement.ItemSets.ParseReadLineOnFrame = 200;
                        arrangement.ItemSets.Parse(updater, tAsset, primaryKeys);
                        break;
                }

                // Waits two seconds after each of the eight tables, so this phase lasts at least
                // sixteen seconds.
                yield return new WaitForSeconds(2);
            }
        }

        string enemyLineName = "stage_enemyline";
        // Enemy lines come from the shared master folder rather than the stage folder and load
        // synchronously.
        tAsset = Resources.Load("Datas/master/" + enemyLineName, typeof(TextAsset)) as TextAsset;
        stageEnemyLineDatas.Parse(updater, tAsset, primaryKeys);
    }
}
