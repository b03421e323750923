/*
 * Debug setup screen where a character, a support character, three accessories, a stage, three
 * bosses, eighteen territories and cheat items are picked from master data before a run starts
 * directly. Start binds each scroll-view panel's widgets into Selector records and restores the
 * last choices from a JSON file. Update drives a state machine that waits for the secondary master
 * data, keeps level ranges matched to the chosen rows and shows stats for the centred page. Go
 * copies every choice into UserData, the controller's game data and the runtime skill list, then
 * saves and changes scene; Back only saves and leaves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using Network.Api.DataModel;
using Data;
using UnityEngine;

public class DebugEditScene : SceneBase {
    /// <summary>
    /// Number of accessory slots; it sizes equipSelectors and savedata.equips, and
    /// reflectSelectData pads AccessoryBox to at least this many entries.
    /// </summary>
    private const int EQUIP_BOX_NUM = 3;
    /// <summary>
    /// Base for the sequence ids of debug equipment: slot 0 gets 10000 and slot 2 gets 10002.
    /// reflectSelectData uses them to find and replace the entry it made on an earlier run instead
    /// of adding another.
    /// </summary>
    private const int EQUIP_SEQUENCE_ID_OFFSET = 10000;
    /// <summary>
    /// Used both as the neko skill range and as the level range of every territory selector.
    /// </summary>
    private const int SKILL_LEVEL_MAX = 10;
    private const int CASTLE_NUM = 18;
    /// <summary>
    /// Territory selectors per castle page; a territory's column index is page * 5 + slot.
    /// </summary>
    private const int CASTLE_NUM_4_PAGE = 5;
    /// <summary>
    /// Level ranges for the stage selector: Move-type stages get 5 levels, every other type gets 4.
    /// </summary>
    private const int STAGE_MOVE_LEVEL_MAX = 5;
    private const int STAGE_CASTLE_LEVEL_MAX = 4;
    private const int CHEAT_ITEM_NUM = 6;
    /// <summary>
    /// Item ids offered as cheats; position i matches cheatSelectors[i] and savedata.cheats[i], so
    /// the order matters.
    /// </summary>
    private static readonly int[] CHEAT_ITEM_IDS = new int[] {
        6,
        7,
        8,
        9,
        11,
        10,
    };
    /// <summary>
    /// Ids listed here get no toggle. Their cheatSelectors entry stays null, and the toggles on the
    /// cheat panel go only to the remaining ids.
    /// </summary>
    private static readonly int[] CHEAT_ITEM_SKIP_IDS = new int[] {
        11,
    };
    /// <summary>
    /// File name under the asset save path that holds the last selections as JSON.
    /// </summary>
    private const string SAVE_DATA_NAME = "debug_edit.dat";
    
    /// <summary>
    /// Initialize waits for master data and Main runs the editor. Next and Back choose the target
    /// scene, Finalize saves and switches, and End idles.
    /// </summary>
    private enum State {
        Initialize,
        Main,
        Next,
        Back,
        Finalize,
        End,
    }
    /// <summary>
    /// Widgets for one entry on a panel; fields a panel does not use stay null, and the copy
    /// methods in the SaveData region skip null fields.
    /// </summary>
    private class Selector {
        public Transform panel;                     // セレクタと数値コントローラの親
        public CollectionSelector selector;         // Neko/Tori/Equip/Stage/Enemy
        public ValueSelector level;                 // Neko/Tori/Equip/Stage/Enemy/Territory
        public ValueSelector skill;                 // Neko
        public UIToggle enable;                     // Equip/Territory/Cheat
        public UILabel title;
    }
    /// <summary>
    /// Serialised to and from JSON with LitJson; the arrays are sized like the matching selector
    /// arrays, so entries pair up by index.
    /// </summary>
    private class Savedata {
        /// <summary>
        /// One saved entry; which fields matter depends on the Selector it mirrors, and the others
        /// keep their defaults.
        /// </summary>
        public class local_data {
            public bool enable;
            public int id;        // index
            public int level;    // index
            public int skill;    // Neko
            /// <summary>
            /// Defaults are disabled, with id, level and skill index 0, which is the first entry of
            /// each list.
            /// </summary>
            public local_data()
            {
                enable = false;
            }
        }
        /// <summary>
        /// Scroll view page that was showing when the scene was left; Start restores it through
        /// SetPage.
        /// </summary>
        public int page;
        
        public local_data neko;
        public local_data tori;
        public local_data[] equips;
        public local_data stage;
        public local_data[] enemies;
        public local_data[] castles;
        public local_data[] cheats;
        public Savedata() {
            neko = new local_data();
            tori = new local_data();
            equips = new local_data[EQUIP_BOX_NUM];
            for(int i = 0; i < equips.Length; ++i) {
                equips[i] = new local_data();
            }
            stage = new local_data();
            // Three boss slots, matching enemySelectors and the three-element BossDatas array
            // built in reflectSelectData.
            enemies = new local_data[3];
            for(int i = 0; i < enemies.Length; ++i) {
                enemies[i] = new local_data();
            }
            castles = new local_data[CASTLE_NUM];
            for(int i = 0; i < castles.Length; ++i) {
                castles[i] = new local_data();
            }
            cheats = new local_data[CHEAT_ITEM_NUM];
            for(int i = 0; i < cheats.Length; ++i) {
                cheats[i] = new local_data();
            }
        }
    }
    /// <summary>
    /// Current state of the Update state machine; it is changed only through ChangeState, which
    /// also resets stateStep.
    /// </summary>
    private State state;
    private int stateStep;
    /// <summary>
    /// Scene that Finalize switches to; the Next or Back branch sets it just before entering
    /// Finalize.
    /// </summary>
    private string nextSceneName = string.Empty;

    private Selector nekoSelector = new Selector();
    private Selector toriSelector = new Selector();
    private Selector[] equipSelectors = new Selector[EQUIP_BOX_NUM];
    private Selector stageSelector = new Selector();
    private Selector[] enemySelectors = new Selector[3];
    /// <summary>
    /// Castle selectors share the panel of the page they sit on, so several entries hold the same
    /// panel transform.
    /// </summary>
    private Selector[] castleSelectors = new Selector[CASTLE_NUM];
    /// <summary>
    /// Entries whose id is in CHEAT_ITEM_SKIP_IDS stay null.
    /// </summary>
    private Selector[] cheatSelectors = new Selector[CHEAT_ITEM_NUM];

    private Savedata savedata;
    private GameObject goButton;
    /// <summary>
    /// Supplies the centred page for the parameter view and the current page that gets saved.
    /// </summary>
    private DebugEditScrollController scrollController;
    private UILabel paramView;



    /// <summary>
    /// Creates default save data before reading the file, so a missing or unreadable file leaves
    /// the defaults in place. It then binds the widgets by fixed hierarchy paths under the scroll
    /// view.
    /// </summary>
    protected override void Start() {
        base.Start();

        savedata = new Savedata();
        readSavedata();
        
        goButton = GameObject.Find("UI Root (2D)/Camera/Center/GoButton");
        ((Collider)goButton.GetComponent<BoxCollider>()).enabled = false;
        goButton.GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
        paramView = GameObject.Find("UI Root (2D)/Camera/Center/ParamView").GetComponent<UILabel>();
        
        string path = "UI Root (2D)/Camera/Top/Scroll View";
        scrollController = GameObject.Find(path).GetComponent<DebugEditScrollController>();
        // Restores the page recorded by writeSavedata.
        scrollController.SetPage(savedata.page);
        
        nekoSelector.panel = GameObject.Find(path + "/NekoPanel").transform;
        nekoSelector.selector = ((Component)nekoSelector.panel.FindChild("selector")).GetComponent<CollectionSelector>();
        nekoSelector.selector.SelectData = MasterData.Instance.NyankoDamaBaseDatas;
        nekoSelector.selector.ValueViewAccessor = DispNekoSelect;
        nekoSelector.level = ((Component)nekoSelector.panel.FindChild("Level/selector")).GetComponent<ValueSelector>();
        // Placeholder range of one level; updateChainSelector replaces it with the chosen row's
        // max_level once master data is ready.
        nekoSelector.level.Length = 1;
        nekoSelector.skill = ((Component)nekoSelector.panel.FindChild("Skill/selector")).GetComponent<ValueSelector>();
        nekoSelector.skill.Length = SKILL_LEVEL_MAX;
        
        toriSelector.panel = GameObject.Find(path + "/ToriPanel").transform;
        toriSelector.selector = ((Component)toriSelector.panel.FindChild("selector")).GetComponent<CollectionSelector>();
        toriSelector.selector.SelectData = MasterData.Instance.ToriGunshiBaseDatas;
        toriSelector.selector.ValueViewAccessor = DispToriSelect;
        toriSelector.level = ((Component)toriSelector.panel.FindChild("Level/selector")).GetComponent<ValueSelector>();
        toriSelector.level.Length = 1;
        
        // Panels are named EquipPanel0 to EquipPanel2, one per accessory slot; each also has an
        // enable toggle that decides whether the slot is filled.
        for(int i = 0; i < equipSelectors.Length; ++i) {
            Transform panelEquip = GameObject.Find(path + "/EquipPanel" + i).transform;
            equipSelectors[i] = new Selector();
            equipSelectors[i].panel = panelEquip;
            equipSelectors[i].selector = ((Component)panelEquip.Find("selector")).GetComponent<CollectionSelector>();
            equipSelectors[i].selector.SelectData = MasterData.Instance.AccessoryBaseDatas;
            equipSelectors[i].selector.ValueViewAccessor = DispEquipSelect;
            equipSelectors[i].level = ((Component)panelEquip.FindChild("Level/selector")).GetComponent<ValueSelector>();
            equipSelectors[i].level.Length = 1;
            equipSelectors[i].enable = ((Component)panelEquip.FindChild("enable")).GetComponent<UIToggle>();
        }
        
        stageSelector.panel = GameObject.Find(path + "/StagePanel").transform;
        stageSelector.selector = ((Component)stageSelector.panel.Find("selector")).GetComponent<CollectionSelector>();
        stageSelector.selector.SelectData = MasterData.Instance.StagesDatas;
        stageSelector.selector.ValueViewAccessor = DispStageSelect;
        stageSelector.level = ((Component)stageSelector.panel.FindChild("Level/selector")).GetComponent<ValueSelector>();
        stageSelector.level.Length = 1;
        
        // Boss panels are named BossPanel0 to BossPanel2.
        for(int i = 0; i < enemySelectors.Length; ++i) {
            Transform panelEnemy = GameObject.Find(path + "/BossPanel" + i).transform;
            enemySelectors[i] = new Selector();
            enemySelectors[i].panel = panelEnemy;
            enemySelectors[i].selector = ((Component)panelEnemy.Find("selector")).GetComponent<CollectionSelector>();
            enemySelectors[i].selector.SelectData = MasterData.Instance.BossDatas;
            enemySelectors[i].selector.ValueViewAccessor = DispBossSelect;
            enemySelectors[i].level = ((Component)panelEnemy.FindChild("Level/selector")).GetComponent<ValueSelector>();
            enemySelectors[i].level.Length = 1;
        }
        
        // 18 / 5 = 3.6, which rounds to 4, so CastlePanel0 to CastlePanel3 are searched.
        for(int i = 0, l = Mathf.RoundToInt((float)CASTLE_NUM / CASTLE_NUM_4_PAGE); i < l; ++i) {
            Transform panelCastle = GameObject.Find(path + "/CastlePanel" + i).transform;
            // Only labels named "title" are kept; they pair with the value selectors by their
            // order in the hierarchy.
            UILabel[] allLabels = ((Component)panelCastle).GetComponentsInChildren<UILabel>();
            List<UILabel> labels = new List<UILabel>();
            foreach(UILabel label in allLabels) {
                if(label.name == "title") {
                    labels.Add(label);
                }
            }
            ValueSelector[] valueSelectors = ((Component)panelCastle).GetComponentsInChildren<ValueSelector>();
            UIToggle[] toggles = ((Component)panelCastle).GetComponentsInChildren<UIToggle>();
            // Value selector j on page i becomes castle column i * 5 + j; for example, page 3 slot
            // 2 is column 17, the last territory.
            for(int j = 0; j < valueSelectors.Length; ++j) {
                int cloumn = i * CASTLE_NUM_4_PAGE + j;
                castleSelectors[cloumn] = new Selector();
                castleSelectors[cloumn].panel = panelCastle;
                castleSelectors[cloumn].level = valueSelectors[j];
                // Territory levels run over SKILL_LEVEL_MAX values, because the level is passed to
                // the territory's skill.
                castleSelectors[cloumn].level.Length = SKILL_LEVEL_MAX;
                // A selector without a matching title label gets a null title, which
                // updateInitialize checks before writing the name.
                castleSelectors[cloumn].title = (j < labels.Count) ? labels[j] : null;
                castleSelectors[cloumn].enable = toggles[j];
            }
        }

        {
            Transform panelCheat = GameObject.Find(path + "/CheatPanel").transform;
            UIToggle[] toggles = ((Component)panelCheat).GetComponentsInChildren<UIToggle>();
            // Counts toggles already handed out. Because id 11 at position 4 is skipped and takes
            // no toggle, the toggles go to positions 0, 1, 2, 3 and 5.
            int valid = 0;
            for(int i = 0; i < cheatSelectors.Length; ++i) {
                bool flag = false;
                foreach(int skippedId in CHEAT_ITEM_SKIP_IDS) {
                    if(skippedId == CHEAT_ITEM_IDS[i]) {
                        flag = true;
                        break;
                    }
                }
                if(flag) {
                    continue;
                }
                cheatSelectors[i] = new Selector();
                cheatSelectors[i].panel = panelCheat;
                cheatSelectors[i].enable = toggles[valid++];
            }
        }

        // read SecondaryMaster
        if(!MasterData.Instance.IsReadySecondary) {
            // Starts loading the secondary master; updateInitialize polls IsReadySecondary and
            // stays in Initialize until it is true.
            MasterData.Instance.LoadSecondary(this, false);
        }
    }
    
    /// <summary>
    /// Nothing advances while controller.is_lock is set. Next and Back each run for a single frame,
    /// then move to Finalize, which saves once and requests the scene change; End then ignores
    /// later frames, so the change is requested only once.
    /// </summary>
    protected override void Update() {
        base.Update();
        if(controller.is_lock) {
            return;
        }

        switch(state) {
        case State.Initialize:
            updateInitialize();
            break;
        case State.Main:
            updateMain();
            break;
        case State.Next:
            // Choices are copied into game data before the save and the scene change.
            reflectSelectData();
            nextSceneName = "RunGameLoad";
            ChangeState(State.Finalize);
            break;

        case State.Back:
            nextSceneName = "GameMain";
            ChangeState(State.Finalize);
            break;

        case State.Finalize:
            writeSavedata();
            changeScene(nextSceneName);
            ChangeState(State.End);
            break;
        case State.End:break;
        }
    }
        
    /// <summary>
    /// Dispatches on the name of the clicked button; names other than BackButton and GoButton are
    /// ignored.
    /// </summary>
    public void OnClick() {
        string param = UIButton.current.name;
        switch(param)
        {
        case "BackButton": ChangeState(State.Back); break;
        case "GoButton": ChangeState(State.Next); break;
        }
    }
    
    /// <summary>
    /// Returns early each frame until the secondary master is ready, then runs one-time setup and
    /// moves to Main.
    /// </summary>
    private void updateInitialize() {
        if(!MasterData.Instance.IsReadySecondary) {
            return;
        }
        ((Collider)goButton.GetComponent<BoxCollider>()).enabled = true;
        goButton.GetComponentInChildren<UISprite>().color = new Color(1, 1, 1);
        
        // Territory names go to the castle titles in the dictionary's enumeration order, the same
        // order GetTerritoryData(i) uses, so title c and column c refer to the same territory. The
        // loop stops after 18 entries.
        int c = 0;
        foreach(KeyValuePair<int, TerritoriesData> item in MasterData.Instance.TerritoriesDatas) {
            if(castleSelectors[c].title != null) {
                castleSelectors[c].title.text = item.Value.name;
            }
            if(++c >= castleSelectors.Length) {
                break;
            }
        }
        
        // Saved indices are applied first, so the forced pass below sets level ranges for the
        // restored rows and not for the defaults.
        save2selector();
        updateChainSelector(true);

        ChangeState(State.Main);
    }
    
    private void updateMain() {
        updateChainSelector(false);
        UpdateParamView();
    }
    
    /// <summary>
    /// Keeps each level range equal to the max_level of the chosen master row. Without force it
    /// reacts only to selectors whose IsChangedIndex is true, and a missing row falls back to a
    /// range of 1.
    /// </summary>
    private void updateChainSelector(bool force = false) {
        if(force || nekoSelector.selector.IsChangedIndex) {
            NyankoDamaBaseData neko = GetNekoData(nekoSelector.selector.Index);
            nekoSelector.level.Length = (neko == null) ? 1 : neko.max_level;
        }
        if(force || toriSelector.selector.IsChangedIndex) {
            ToriGunshiBaseData tori = GetToriData(toriSelector.selector.Index);
            toriSelector.level.Length = (tori == null) ? 1 : tori.max_level;
        }
        for(int i = 0; i < equipSelectors.Length; ++i) {
            if(force || equipSelectors[i].selector.IsChangedIndex) {
                AccessoryBaseData equip = GetEquipData(equipSelectors[i].selector.Index);
                equipSelectors[i].level.Length = (equip == null) ? 1 : equip.max_level;
            }
        }
        if(force || stageSelector.selector.IsChangedIndex) {
            // A Move stage gets STAGE_MOVE_LEVEL_MAX (5) levels and any other type gets
            // STAGE_CASTLE_LEVEL_MAX (4).
            StageData stage = GetStageData(stageSelector.selector.Index);
            if(stage != null) {
                stageSelector.level.Length = (stage.StageType == StageData.Type.Move) ?
                    STAGE_MOVE_LEVEL_MAX : STAGE_CASTLE_LEVEL_MAX;
            } else {
                stageSelector.level.Length = 1;
            }
        }
        for(int i = 0; i < enemySelectors.Length; ++i) {
            if(force || enemySelectors[i].selector.IsChangedIndex) {
                BossData boss = GetBossData(enemySelectors[i].selector.Index);
                enemySelectors[i].level.Length = (boss == null) ? 1 : boss.max_level;
            }
        }
    }
    
    /// <summary>
    /// Label callbacks for the collection selectors, formatted as id_name, with "Not found." when
    /// the index is past the end of the master table.
    /// </summary>
    private string DispNekoSelect(int index) {
        NyankoDamaBaseData neko = GetNekoData(index);
        if(neko != null) {
            return string.Format("{0}_{1}", neko.id, neko.name);
        }
        return "Not found.";
    }
    private string DispToriSelect(int index) {
        ToriGunshiBaseData tori = GetToriData(index);
        if(tori != null) {
            return string.Format("{0}_{1}", tori.id, tori.name);
        }
        return "Not found.";
    }
    private string DispEquipSelect(int index) {
        AccessoryBaseData equip = GetEquipData(index);
        if(equip != null) {
            return string.Format("{0}_{1}", equip.id, equip.name);
        }
        return "Not found.";
    }
    private string DispStageSelect(int index) {
        StageData stage = GetStageData(index);
        if(stage != null) {
            return string.Format("{0}_{1}", stage.id, stage.name);
        }
        return "Not found.";
    }
    private string DispBossSelect(int index) {
        BossData boss = GetBossData(index);
        if(boss != null) {
            return string.Format("{0}_{1}", boss.id, boss.name);
        }
        return "Not found.";
    }
    
    /// <summary>
    /// Shows the stats of whatever panel the scroll view has centred. Neko, tori and stage are
    /// matched first, then each equip and boss panel; anything left goes to DispCastleParameter,
    /// which returns an empty string for a page without a castle selector.
    /// </summary>
    private void UpdateParamView() {
        string msg = string.Empty;

        Transform page = scrollController.GetCenter().transform;
        if(page.Equals(nekoSelector.panel)) {
            // The neko master id is a string here, so it is parsed to an int for MainCharacter.
            msg = DispNekoParameter(
                int.Parse(GetNekoData(nekoSelector.selector.Index).id),
                nekoSelector.level.Value,
                nekoSelector.skill.Value
                );
        } else if(page.Equals(toriSelector.panel)) {
            msg = DispToriParameter(
                GetToriData(toriSelector.selector.Index).id,
                toriSelector.level.Value
                );
        } else if(page.Equals(stageSelector.panel)) {
            msg = DispStageParameter(
                GetStageData(stageSelector.selector.Index).id
                );
        }
        // An empty message means none of the single-panel pages matched.
        if(msg == string.Empty) {
            for(int i = 0; i < equipSelectors.Length; ++i) {
                if(page.Equals(equipSelectors[i].panel)) {
                    msg = DispEquipParameter(
                        GetEquipData(equipSelectors[i].selector.Index).id,
                        equipSelectors[i].level.Value
                        );
                    break;
                }
            }
        }
        if(msg == string.Empty) {
            for(int i = 0; i < enemySelectors.Length; ++i) {
                if(page.Equals(enemySelectors[i].panel)) {
                    msg = DispBossParameter(
                        GetBossData(enemySelectors[i].selector.Index).id,
                        enemySelectors[i].level.Value
                        );
                    break;
                }
            }
        }
        if(msg == string.Empty) {
            msg = DispCastleParameter(page);
        }
        
        paramView.text = msg;
    }
    /// <summary>
    /// Builds a temporary MainCharacter from id, level and skill level and reads its lookups. Each
    /// null lookup returns a message naming the table that lacked the row, checked before the
    /// format reads it; {0} in the format is the newline.
    /// </summary>
    private string DispNekoParameter(int id, int level, int skill) {
        MainCharacter nyan = new MainCharacter();
        nyan.main_character_id = id;
        nyan.level = level;
        nyan.skill_level = skill;
        if(nyan.BaseData == null) {
            return "Base MasterData not found.";
        }
        if(nyan.LvData == null) {
            return "Lv MasterData not found.";
        }
        if(nyan.SkillData == null) {
            return "Skill Access Data not found.";
        }
        if(nyan.SkillData.SkillData == null) {
            return "Skill MasterData not found.";
        }
        if(nyan.SkillData.SkillLvData == null) {
            return "SkillLv MasterData not found.";
        }
        return string.Format(
            "ID:{1}{0}Name:{2}{0}Lv:{3}/{10}{0}HP:{4} ATK:{5} DEF:{6}{0}SLv:{9}{0}SID:{7}{0}SName:{8}{0}SText:{11}", 
            Environment.NewLine, 
            nyan.main_character_id, 
            nyan.BaseData.name, 
            nyan.level, 
            nyan.LvData.hp, 
            nyan.LvData.attack, 
            nyan.LvData.defence, 
            nyan.SkillData.skill_id, 
            nyan.SkillData.SkillData.name, 
            nyan.skill_level, 
            nyan.BaseData.max_level,
            nyan.SkillData.Text
        );
    }
    /// <summary>
    /// Same pattern for the support character, showing its level against BaseData.max_level and its
    /// rarity.
    /// </summary>
    private string DispToriParameter(string id, int level) {
        SupportCharacter tori = new SupportCharacter();
        tori.ID = id;
        tori.level = level;
        if(tori.BaseData == null) {
            return "Base MasterData not found.";
        }
        if(tori.SkillData == null) {
            return "Skill Access Data not found.";
        }
        if(tori.SkillData.SkillData == null) {
            return "Skill MasterData not found.";
        }
        if(tori.SkillData.SkillLvData == null) {
            return "SkillLv MasterData not found.";
        }
        return string.Format(
            "ID:{1}{0}Name:{2}{0}Rare:{5}{0}SLv:{3}/{4}{0}SID:{6}{0}SName:{7}{0}SText:{8}", 
            Environment.NewLine, 
            tori.support_character_id, 
            tori.BaseData.name, 
            tori.level, 
            tori.BaseData.max_level, 
            tori.BaseData.rarity, 
            tori.SkillData.skill_id, 
            tori.SkillData.SkillData.name, 
            tori.SkillData.Text
        );
    }
    /// <summary>
    /// Same pattern for an accessory, showing its level against max_level, its rarity and its
    /// skill.
    /// </summary>
    private string DispEquipParameter(string id, int level) {
        Equipment equip = new Equipment();
        equip.ID = id;
        equip.level = level;
        if(equip.BaseData == null) {
            return "Base MasterData not found.";
        }
        if(equip.SkillData == null) {
            return "Skill Access Data not found.";
        }
        if(equip.SkillData.SkillData == null) {
            return "Skill MasterData not found.";
        }
        if(equip.SkillData.SkillLvData == null) {
            return "SkillLv MasterData not found.";
        }
        return string.Format(
            "ID:{1}{0}Name:{2}{0}Rare:{5}{0}SLv:{3}/{4}{0}SID:{6}{0}SName:{7}{0}SText:{8}", 
            Environment.NewLine, 
            equip.equipment_id, 
            equip.BaseData.name, 
            equip.level, 
            equip.BaseData.max_level, 
            equip.BaseData.rarity, 
            equip.SkillData.skill_id, 
            equip.SkillData.SkillData.name, 
            equip.SkillData.Text
        );
        
    }
    /// <summary>
    /// Looks the stage up by id; the weather value is cast to RoadMaterialManager.WEATHER_TYPE only
    /// to print its enum name.
    /// </summary>
    private string DispStageParameter(int id) {
        StageData data = MasterData.Instance.GetStageData(id);
        if(data == null) {
            return "MasterData not found.";
        }
        return string.Format(
            "ID:{1}{0}Name:{2}{0}Type:{3}{0}Dist:{4}m{0}Weather:{5}",
            Environment.NewLine,
            data.id,
            data.name,
            data.StageType.ToString(),
            data.distance,
            ((RoadMaterialManager.WEATHER_TYPE)data.weather).ToString()
        );
    }
    /// <summary>
    /// Builds a temporary Enemy for the id and level, plus a BossParameter from it. Attack and
    /// defence are shown as the raw level data with the BossParameter values, truncated to int, in
    /// brackets.
    /// </summary>
    private string DispBossParameter(int id, int level) {
        Network.Api.DataModel.Enemy enemy = new Network.Api.DataModel.Enemy();
        enemy.enemy_id = id;
        enemy.level = level;
        if(enemy.BaseData == null) {
            return "Base MasterData not found.";
        }
        if(enemy.LevelData == null) {
            return "Lv MasterData not found.";
        }
        // Anger is set from the level data's anger gauge before the parameter values below are
        // read.
        BossParameter param = new BossParameter(enemy); {
            param.Anger = enemy.LevelData.anger_gauge;
        }
        string msg = string.Format(
            "ID:{1}{0}Name:{2}{0}Element:{3}{0}Lv:{4}/{5}{0}HP:{6} AGauge:{7} FGauge:{8}{0}ATK:{9}({10}) DEF:{11}({12}){0}Score:{13} Dist:{14} Grade:{15}{0}RewardID:{16}{0}",
            Environment.NewLine,
            enemy.enemy_id,
            enemy.BaseData.name,
            param.Element.ToString(),
            level,
            enemy.BaseData.max_level,
            enemy.LevelData.hp,
            enemy.LevelData.anger_gauge,
            enemy.LevelData.faint_gauge,
            enemy.LevelData.attack, (int)param.Attack,
            enemy.LevelData.defence, (int)param.Defence,
            enemy.LevelData.score,
            enemy.LevelData.distance,
            enemy.LevelData.grade,
            enemy.LevelData.enemy_reward_id
        );
        // Appends one line per reward. A reward without an item shows "??" for its fields, and the
        // rate is printed with at least two digits, so 5 shows as 05%.
        List<BossRewardData.RewardDetail> rewards = enemy.LevelData.RewardData.GetRewards();
        for(int i = 0; i < rewards.Count; ++i) {
            BossRewardData.RewardDetail detail = rewards[i];
            msg += string.Format("{4:D2}% ID:{1} Name:{2} Num:{5}{0}",
                Environment.NewLine,
                detail.item == null ? "??" : detail.item.id.ToString(),
                detail.item == null ? "??" : detail.item.name,
                detail.item == null ? "??" : detail.item.category_id.ToString(),
                detail.rate,
                detail.quantity
            );
        }
        return msg;
    }
    /// <summary>
    /// One castle page holds several territories, so every column whose panel is the centred page
    /// adds a block; CastlePanel1 yields columns 5 to 9. Columns map to territories by enumeration
    /// order through GetTerritoryData.
    /// </summary>
    private string DispCastleParameter(Transform page) {
        string summary = string.Empty;
        for(int i = 0; i < castleSelectors.Length; ++i) {
            if(!page.Equals(castleSelectors[i].panel)) {
                continue;
            }
            if(summary.Length > 0) {
                summary += Environment.NewLine;
            }
            summary += DispCastleParameter(GetTerritoryData(i).id);
        }
        return summary;
    }
    /// <summary>
    /// Looks up the territory and its skill by id and prints both; a missing row yields a message
    /// instead.
    /// </summary>
    private string DispCastleParameter(int id) {
        TerritoriesData data = MasterData.Instance.GetTerritoriesData(id);
        if(data == null) {
            return "MasterData not found.";
        }
        SkillData sdata = MasterData.Instance.SkillTable.GetSkillData(data.skill_id);
        if(sdata == null) {
            return "Skill MasterData not found.";
        }
        return string.Format(
            "ID:{1} Name:{2}{0}SID:{3} SName:{4}{0}", Environment.NewLine,
            data.id, data.name,
            data.skill_id, sdata.name
        );
    }
    
    /// <summary>
    /// Returns the entry at position index in the dictionary's enumeration order. Index 2 gives the
    /// third entry, 0 or any negative index gives the first, and an index past the end gives null.
    /// The selectors were given these same dictionaries as SelectData.
    /// </summary>
    private NyankoDamaBaseData GetNekoData(int index) {
        foreach(KeyValuePair<string, NyankoDamaBaseData> item in MasterData.Instance.NyankoDamaBaseDatas) {
            if(index <= 0) {
                return item.Value;
            }
            index--;
        }
        return null;
    }
    private ToriGunshiBaseData GetToriData(int index) {
        foreach(KeyValuePair<string, ToriGunshiBaseData> item in MasterData.Instance.ToriGunshiBaseDatas) {
            if(index <= 0) {
                return item.Value;
            }
            index--;
        }
        return null;
    }
    private AccessoryBaseData GetEquipData(int index) {
        foreach(KeyValuePair<string, AccessoryBaseData> item in MasterData.Instance.AccessoryBaseDatas) {
            if(index <= 0) {
                return item.Value;
            }
            index--;
        }
        return null;
    }
    /// <summary>
    /// Same positional lookup over StagesDatas.
    /// </summary>
    private StageData GetStageData(int index) {
        foreach(KeyValuePair<int, StageData> dat in MasterData.Instance.StagesDatas)  {
            if(index <= 0) {
                return dat.Value;
            }
            index--;
        }
        return null;
    }
    private BossData GetBossData(int index) {
        foreach(KeyValuePair<int, BossData> item in MasterData.Instance.BossDatas) {
            if(index <= 0) {
                return item.Value;
            }
            index--;
        }
        return null;
    }
    /// <summary>
    /// Same positional lookup over TerritoriesDatas; castle column i maps to the territory at
    /// position i.
    /// </summary>
    private TerritoriesData GetTerritoryData(int index) {
        foreach(KeyValuePair<int, TerritoriesData> dat in MasterData.Instance.TerritoriesDatas) {
            if(index <= 0) {
                return dat.Value;
            }
            index--;
        }
        return null;
    }

    /// <summary>
    /// Turns the current choices into game state for the run. It adds the character, support
    /// character and equipment to UserData, writes stage, bosses and cheats into
    /// controller.GameData, and gathers every active skill into one list in this order: neko, tori,
    /// partner bonus, equipment, territory.
    /// </summary>
    private void reflectSelectData() {
        UserData user = UserData.Instance;

        List<Network.Api.DataModel.Skill> skills = new List<Network.Api.DataModel.Skill>();
        // series comes from the neko and support_character_id from the tori; the partner bonus
        // lookup needs both, so the Neko and Tori blocks must run first.
        int series = 0;
        int support_character_id = 0;
        // Neko
        {
            NyankoDamaBaseData data = GetNekoData(nekoSelector.selector.Index);
            MainCharacter nekochan = new MainCharacter();
            nekochan.ID = data.id;
            nekochan.level = nekoSelector.level.Value;
            nekochan.skill_level = nekoSelector.skill.Value;
            nekochan.SetUp = SetUpType.Shutujin;
            // A new character is appended on every Go and selected as the last entry; earlier ones
            // remain in the list.
            user.NyankoList.Add(nekochan);
            user.SelectedNyankoIndex = user.NyankoList.Count - 1;
            skills.Add(nekochan.SkillData);
            series = int.Parse(nekochan.BaseData.series_id);
        }
        // Tori
        {
            ToriGunshiBaseData data = GetToriData(toriSelector.selector.Index);
            SupportCharacter toritan = new SupportCharacter();
            toritan.ID = data.id;
            toritan.level = toriSelector.level.Value;
            toritan.SetUp = SetUpType.Shutujin;
            user.ToriList.Add(toritan);
            user.SelectedToriIndex = user.ToriList.Count - 1;
            skills.Add(toritan.SkillData);
            support_character_id = toritan.support_character_id;
        }
        // Bonus
        {
            // Each bonus row for this series and support character pair adds its skill at level 1.
            List<BestPartnerBonusData> bonusList = MasterData.Instance.GetBestPartnerBonusData(
                series, support_character_id
            );
            if(bonusList.Count > 0) {
                foreach(BestPartnerBonusData bonusData in bonusList) {
                    skills.Add(new Network.Api.DataModel.Skill(bonusData.skill_id, 1));
                }
            }
        }
        // Equip
        {
            // Pads AccessoryBox to three entries, so indexing by slot below stays in range.
            while(user.AccessoryBox.Count < equipSelectors.Length) {
                user.AccessoryBox.Add(new Buff.AccessoryBoxBuff());
            }
            for(int i = 0; i < equipSelectors.Length; ++i) {
                Selector selector = equipSelectors[i];
                int sequence_id = EQUIP_SEQUENCE_ID_OFFSET + i;
                if(selector.enable.value) {
                    AccessoryBaseData data = GetEquipData(selector.selector.Index);
                    Equipment equip = new Equipment();
                    equip.ID = data.id;
                    equip.level = selector.level.Value;
                    equip.sequence_id = sequence_id;
                    // An accessory already holding this slot's sequence id is replaced, so
                    // repeated runs keep one debug accessory per slot.
                    bool flag = false;
                    for(int j = 0; j < user.AccessoryList.Count; ++j) {
                        if(user.AccessoryList[j].sequence_id == sequence_id) {
                            user.AccessoryList[j] = equip;
                            flag = true;
                            break;
                        }
                    }
                    if(!flag) {
                        user.AccessoryList.Add(equip);
                    }
                    skills.Add(equip.SkillData);
                }
                user.AccessoryBox[i].ID = i + 1;
                // Box ids run from 1 to 3; a disabled slot gets sequence id 0 and adds no skill.
                user.AccessoryBox[i].SequenceId = !selector.enable.value ? 0 : sequence_id;
            }
        }
        // Stage
        {
            StageData data = GetStageData(stageSelector.selector.Index);

            controller.GameData.RunGameLoad.StageId = data.id;
            controller.GameData.RunGameLoad.StageGrade = stageSelector.level.Value;
        }
        // Boss
        {
            // Always three bosses, one per enemy selector, each given the chosen id and level
            // value.
            controller.GameData.RunGame.BossDatas = new Network.Api.DataModel.Enemy[3];
            for(int i = 0; i < controller.GameData.RunGame.BossDatas.Length; ++i) {
                BossData data = GetBossData(enemySelectors[i].selector.Index);
                controller.GameData.RunGame.BossDatas[i] = new Network.Api.DataModel.Enemy();
                controller.GameData.RunGame.BossDatas[i].enemy_id = data.id;
                controller.GameData.RunGame.BossDatas[i].level = enemySelectors[i].level.Value;
            }
        }
        // Territory
        {
            for(int i = 0; i < castleSelectors.Length; ++i) {
                // Only enabled territories add their skill, at the selector's level value.
                if(!castleSelectors[i].enable.value) {
                    continue;
                }
                TerritoriesData data = GetTerritoryData(i);
                skills.Add(new Network.Api.DataModel.Skill(data.skill_id, castleSelectors[i].level.Value));
            }
        }
        // Cheat
        {
            // The list is cleared first, so only this run's cheats remain.
            controller.GameData.RunGameLoad.CheatItemList.Clear();
            for(int i = 0; i < cheatSelectors.Length; ++i) {
                // Skipped ids have no selector.
                if(cheatSelectors[i] == null) {
                    continue;
                }
                if(!cheatSelectors[i].enable.value) {
                    continue;
                }
                int item_id = CHEAT_ITEM_IDS[i];
                // An id is added only when GetItemData returns an item for it.
                ItemDataBase item = MasterData.Instance.GetItemData(item_id, 6);
                if(item == null) {
                    continue;
                }
                controller.GameData.RunGameLoad.CheatItemList.Add(item_id);
            }
        }

        // The gathered list replaces the runtime skill array as a whole.
        SingletonMonoBehaviour<RunGameRuntimeData>.Instance.skills = skills.ToArray();
    }



    #region StateMachine
    /// <summary>
    /// Every state change also resets stateStep to 0.
    /// </summary>
    private void ChangeState(State changeState) {
        state = changeState;
        stateStep = 0;
    }
    private void NextStep() {
        ++stateStep;
    }
    private void ChangeStep(int step) {
        stateStep = step;
    }
    #endregion // StateMachine
    
    #region SaveData
    
    /// <summary>
    /// Save file path: the asset save path joined with debug_edit.dat.
    /// </summary>
    private string getSaveDataPath() {
        return SystemUtils.GetAssetSavePath() + "/" + SAVE_DATA_NAME;
    }
    /// <summary>
    /// Replaces savedata with the parsed JSON. If the file is absent or the read or parse throws,
    /// the exception is caught and the defaults created in Start remain.
    /// </summary>
    private void readSavedata() {
        string path = getSaveDataPath();
        try {
            byte[] bytes = File.ReadAllBytes(path);
            string jsonData = Encoding.UTF8.GetString(bytes);
            savedata = JsonMapper.ToObject<Savedata>(jsonData);
        } catch(Exception e) {
            path = e.Message;
        }
    }
    /// <summary>
    /// Copies widget values into savedata and records the current page before serialising. The
    /// directory is created if absent, and exceptions inside the try are caught so Finalize still
    /// changes scene.
    /// </summary>
    private void writeSavedata() {
        selector2save();
        savedata.page = scrollController.CurrentPage;
        string jsonData = JsonMapper.ToJson(savedata);
        string path = getSaveDataPath();
        try {
            string dir = Path.GetDirectoryName(path);
            if(!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }
            Byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
            File.WriteAllBytes(path, bytes);
        } catch(Exception e) {
            path = e.Message;
        }
    }
    
    /// <summary>
    /// Pushes every saved entry into its selector; null cheat selectors are passed through and
    /// skipped by the per-entry overload.
    /// </summary>
    private void save2selector() {
        save2selector(savedata.neko, nekoSelector);
        save2selector(savedata.tori, toriSelector);
        for(int i = 0; i < equipSelectors.Length; ++i) {
            save2selector(savedata.equips[i], equipSelectors[i]);
        }
        save2selector(savedata.stage, stageSelector);
        for(int i = 0; i < enemySelectors.Length; ++i) {
            save2selector(savedata.enemies[i], enemySelectors[i]);
        }
        for(int i = 0; i < castleSelectors.Length; ++i) {
            save2selector(savedata.castles[i], castleSelectors[i]);
        }
        for(int i = 0; i < cheatSelectors.Length; ++i) {
            save2selector(savedata.cheats[i], cheatSelectors[i]);
        }
    }
    /// <summary>
    /// Reverse of save2selector, collecting every selector into its saved entry by the same
    /// indices.
    /// </summary>
    private void selector2save() {
        selector2save(nekoSelector, savedata.neko);
        selector2save(toriSelector, savedata.tori);
        for(int i = 0; i < equipSelectors.Length; ++i) {
            selector2save(equipSelectors[i], savedata.equips[i]);
        }
        selector2save(stageSelector, savedata.stage);
        for(int i = 0; i < enemySelectors.Length; ++i) {
            selector2save(enemySelectors[i], savedata.enemies[i]);
        }
        for(int i = 0; i < castleSelectors.Length; ++i) {
            selector2save(castleSelectors[i], savedata.castles[i]);
        }
        for(int i = 0; i < cheatSelectors.Length; ++i) {
            selector2save(cheatSelectors[i], savedata.cheats[i]);
        }
    }
    
    /// <summary>
    /// Copies only into the widgets the Selector has, and a null source or destination changes
    /// nothing. id and level are applied as indices, not as master ids or level values.
    /// </summary>
    private void save2selector(Savedata.local_data src, Selector dst) {
        if(src == null) {
            return;
        }
        if(dst == null) {
            return;
        }
        if(dst.selector != null) {
            dst.selector.Index = src.id;
        }
        if(dst.level != null) {
            dst.level.Index = src.level;
        }
        if(dst.skill != null) {
            dst.skill.Index = src.skill;
        }
        if(dst.enable != null) {
            dst.enable.value = src.enable;
        }
    }
    /// <summary>
    /// Mirror of save2selector. It reads Index rather than Value from each present widget, so list
    /// positions are stored, and fields for absent widgets keep their earlier values.
    /// </summary>
    private void selector2save(Selector src, Savedata.local_data dst) {
        if(src == null) {
            return;
        }
        if(dst == null) {
            return;
        }
        if(src.selector != null) {
            dst.id = src.selector.Index;
        }
        if(src.level != null) {
            dst.level = src.level.Index;
        }
        if(src.skill != null) {
            dst.skill = src.skill.Index;
        }
        if(src.enable != null) {
            dst.enable = src.enable.value;
        }
    }
    
    #endregion // SaveData
}
