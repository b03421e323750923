/*
 * Holds run-game debug settings as a singleton and turns them into game data a single time, once
 * master data reports IsReadySecondary. Update polls each frame while is_debug is true. Convert
 * fills UserData with generated characters and selections, then writes the boss stage and boss
 * data into the Controller's GameData. isEntry stops a second run. When is_debug is false,
 * LateAwake restores defaults and Update never converts.
 */
using UnityEngine;
using Network.Api.DataModel;
using Data;

public class RunGameDebug : SingletonMonoBehaviour<RunGameDebug> {
	/// <summary> 猫の最大Lv </summary>
	public const int NEKO_LV_MAX = 3;

	/// <summary> ユーティリティーの最大Lv </summary>
	public const int TORI_LV_MAX = 2;

	/// <summary>  ゲーム用データへ変換済みか </summary>
	private bool isEntry = false;

	/// <summary>  ステージNo </summary>
	public int start_no = 0;

	/// <summary>  Area指定 </summary>
	public AreaData.Type debug_area_type = AreaData.Type.Normal;

	/// <summary> ゲーム開始後必ずFeverモードになる </summary>
	public bool quickFeverEnabled = false;

	/// <summary> 使用するマップ </summary>
	public RunGameDefine.MapKind selectedMapId = RunGameDefine.MapKind.Random;

	/// <summary> 次Areaを選ぶ </summary>
	public bool nextAreaTypeSelected = false;

	/// <summary>  Area指定 </summary>
	public AreaData.Type nextAreaType = AreaData.Type.Normal;

	/// <summary> デバッグ有効か </summary>
	public bool is_debug = true;

	public string debug_stage_name = "move";

	/// <summary> ステージの設定有効か </summary>
	public bool isStageDebug = false;

	/// <summary> フィールドの設定有効か </summary>
	public bool isWeatherDebug = false;

	/// <summary> 使用する天候 </summary>
	public RoadMaterialManager.WEATHER_TYPE selectedWeatherId = RoadMaterialManager.WEATHER_TYPE.LEAF;

	/// <summary> スキル発動有効か </summary>
	public bool skillEnebled = true;

	/// <summary> 落下死有効か </summary>
	public bool fallDeathEnebled = true;

	/// <summary> ダメージ死有効か </summary>
	public bool damageDeathEnebled = true;

	/// <summary> 選択猫 </summary>
	public int SelectedNekoIndex = 0;

	/// <summary> 選択猫 </summary>
	public string SelectedNekoSeriesID = string.Empty;

	/// <summary> 選択猫のレベルIndex </summary>
	public int SelectedNekoLvID = 0;

	/// <summary> 選択鳥 </summary>
	public int SelectedToriIndex = 0;

	/// <summary> 選択鳥 </summary>
	public string SelectedToriID = string.Empty;

	/// <summary> 選択鳥のレベルIndex </summary>
	public int SelectedToriLvID = 0;

	/// <summary> 選択装備 </summary>
	public int SelectedEuipmentID = 0;

	/// <summary> 使用するボス </summary>
	public int bossId = 1;

	/// <summary> 使用するボスのレベル </summary>
	public int bossLevel = 1;

	/// <summary> ボスを出すためにcastleMapにする </summary>
	public bool bossEnabled = false;

	/// <summary> 
	/// ボスが出現してからボスとの決着がつくまでの制限時間が有効になるユーティリティが有効か
	/// 有効のステージは悪天候の魔女ステージのみ。
	/// </summary>
	public bool bossTimerEnabled = false;

	/// <summary> ボスの制限時間の初期値 </summary>
	public float bossTimer = 120f;
	
	/// <summary> 敵のボスがゲーム開始から怒った感じの見た目になる</summary>
	public bool bossAngerAlways = false;

	/// <summary> グループラベルを表示するか </summary>
	public bool GroupLabelEnable = false;

	/// <summary>  再開位置で遷移するシーン </summary>
	public string RunGameScene = "RunGame";

	//	-----------------------------------------------------------------------	//
	//	基底クラスメソッド																//
	//	-----------------------------------------------------------------------	//
	/// <summary>
	///  最後に呼ばれてシングルトンを起動
	/// </summary>
	protected override void LateAwake(){
		// Defaults apply only when debugging is off; with is_debug true the inspector values are
		// kept.
		if( is_debug == false ) {
			resetValue();
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update(){
		// Checked every frame until the conversion has run once; the conversion reads master data
		// tables, so they must be loaded first.
		if( isEntry == false && is_debug && MasterData.Instance.IsReadySecondary ) {
			Convert();
		}
	}

	//	-----------------------------------------------------------------------	//
	//																				//
	//	-----------------------------------------------------------------------	//
	/// <summary>
	/// 値を戻す
	/// </summary>
	public void resetValue(){
		// Leaves isEntry, is_debug, isWeatherDebug, selectedWeatherId, SelectedToriID and bossId
		// unchanged.
		start_no = 0;
		debug_stage_name = "move";
		debug_area_type = AreaData.Type.Normal;
		quickFeverEnabled = false;
		selectedMapId = RunGameDefine.MapKind.Random;
		nextAreaTypeSelected = false;
		nextAreaType = AreaData.Type.Normal;
		isStageDebug = false;
		skillEnebled = true;
		fallDeathEnebled = true;
		damageDeathEnebled = true;
		SelectedNekoIndex = 0;
		SelectedNekoSeriesID = "0001";
		SelectedNekoLvID = 0;
		SelectedToriIndex = 0;
		SelectedToriLvID = 0;
		SelectedEuipmentID = 0;
		bossEnabled = false;
		bossTimerEnabled = false;
		bossTimer = 120f;
		bossLevel = 1;
		bossAngerAlways = false;
		this.RunGameScene = "RunGame";
		GroupLabelEnable = false;
	}

	private void Convert() {
		if (isEntry) {
			return;
		}

		RunGameDebug2UserData();
		RunGameDebug2RunGameData();

		isEntry = true;
	}

	private void RunGameDebug2UserData() {

		UserData uData = UserData.Instance;

		// Each NyankoDamaBase entry gets three characters, pairing level and skill level by index:
		// (1,1), (10,5), (20,10).
		int[] lvList = { 1, 10, 20 };
		int[] skillLvList = { 1, 5, 10 };

		foreach (var data in MasterData.Instance.NyankoDamaBaseDatas) {
			for (int i = 0; i < lvList.Length; ++i)
			{
				MainCharacter mc = new MainCharacter();
				mc.ID = data.Value.id;
				mc.Lv = lvList[i];
				mc.SkillLv = skillLvList[i];
				uData.NyankoList.Add(mc);
			}
		}

		int[] skillLvList2 = { 1, 10 };

		// Each ToriGunshiBase entry gets two support characters, with skill levels 1 and 10.
		foreach (var data in MasterData.Instance.ToriGunshiBaseDatas) {
			for (int i = 0; i < skillLvList2.Length; ++i)
			{
				SupportCharacter mc = new SupportCharacter();
				mc.ID = data.Value.id;
				mc.SkillLv = skillLvList2[i];
				uData.ToriList.Add(mc);
			}
		}

		int CatIndex = -1;
		for (int i = 0; i < uData.NyankoList.Count; ++i ) {
			// A first matching entry added above is a level 1 entry, so SelectedNekoLvID 0, 1 or 2
			// steps to level 1, 10 or 20. For example, a first match at index 6 with
			// SelectedNekoLvID 2 selects index 8.
			if (uData.NyankoList[i].BaseData.series_id == this.SelectedNekoSeriesID ) {
				CatIndex = i;
				CatIndex += this.SelectedNekoLvID;
				break;
			}
		}
		// No match leaves -1, which falls back to the first character.
		if( CatIndex < 0 ) {
			CatIndex = 0;
		}

		uData.SelectedNyankoIndex = CatIndex;

		CatIndex = -1;
		for( int i=0; i<uData.ToriList.Count; ++i ) {
			// Matches by base id rather than by series; SelectedToriLvID 0 or 1 steps to skill
			// level 1 or 10 in the same way.
			if( uData.ToriList[i].BaseData.id == this.SelectedToriID ) {
				CatIndex = i;
				CatIndex += this.SelectedToriLvID;
				break;
			}
		}
		if( CatIndex < 0 ) {
			CatIndex = 0;
		}
		// Defaults to index 0 when no tori has that id.
		uData.SelectedToriIndex = CatIndex;
	}

	private void RunGameDebug2RunGameData() {
		Controller controller = Controller.getInstance();
		// Without a Controller no game data is written, but Convert still marks the conversion as
		// done.
		if( controller == null ) {
			return;
		}

		MasterData mData = MasterData.Instance;


		if( bossEnabled ) {
			// Takes the first Castle stage in StagesDatas' enumeration order; if there is none,
			// the stage id stays as it was.
			foreach( var data in mData.StagesDatas ) {
				if( data.Value.StageType == StageData.Type.Castle ) {
					controller.GameData.RunGameLoad.StageId = data.Value.id;
					break;
				}
			}
		}

		// Always builds three boss slots, each with the same bossId and bossLevel, whether or not
		// bossEnabled is set.
		controller.GameData.RunGame.BossDatas = new Network.Api.DataModel.Enemy[3];
		for( int i=0; i<controller.GameData.RunGame.BossDatas.Length; ++i ) {
			controller.GameData.RunGame.BossDatas[i] = new Network.Api.DataModel.Enemy();
			controller.GameData.RunGame.BossDatas[i].enemy_id = bossId;
			controller.GameData.RunGame.BossDatas[i].level = bossLevel;
		}
	}
}
