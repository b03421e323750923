/*
 * Static helpers that read the UserData and MasterData singletons. They look up owned characters,
 * equipment and items, copy and build their data records, turn master-table values into display
 * text, and compute progress ratios and counts for the UI. Owned-entity lookups walk UserData
 * lists. Master lookups first format integer ids as zero-padded strings of five or six digits,
 * which are then compared with the string ids stored in those tables. Item lookups share
 * ITEM_CATEGORY_TABLE as their search order, and GetItemHaveQuantityByID is built on
 * GetItemDataByID. Time labels come from the gap between a Unix time and Controller's current
 * time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Data;
using Network.Api.DataModel;
using Network.Api.Response;
using UnityEngine;

public class DataUtil
{
    /// <summary>
    /// Upper bound that getSummonPlayNum returns once its summed play count goes above it.
    /// </summary>
    private const int MAX_SUMMON_NUM = 999;

    /// <summary>
    /// Order in which GetItemNameByID, GetItemDescriptionByID and GetItemDataByID query
    /// MasterData.GetItemData. The first category holding the id wins, so an id present in both 1
    /// and 5 resolves to category 1. Reordering changes which record, and which quantity source, a
    /// lookup uses.
    /// </summary>
    private static ReadOnlyCollection<int> ITEM_CATEGORY_TABLE = Array.AsReadOnly(
        new[]
        {
            1,
            5,
            6,
            7,
            9,
            8,
            999,
            2,
            3,
            4,
        });

    public static int OverlapRewardSoulNum = 1;

    public static int ConfirmRecipeId = 3;

    /// <summary>
    /// Copies the listed fields from src into dst in place and does nothing if either is null.
    /// Fields not listed, such as num and is_new, keep dst's own values.
    /// </summary>
    public static void CopyTo(MainCharacter dst, MainCharacter src ) {
        if (dst == null) {
            return;
        }

        if (src == null) {
            return;
        }

        dst.main_character_id	= src.main_character_id;
        dst.level				= src.level;
        dst.max_level			= src.max_level;
        dst.luck				= src.luck;
        dst.exp					= src.exp;
        dst.skill_exp			= src.skill_exp;
        dst.skill_level			= src.skill_level;
        dst.position			= src.position;
        dst.created_at			= src.created_at;
    }

    /// <summary>
    /// Same null rule as the MainCharacter overload; copies only the id, level, exp, position and
    /// creation time.
    /// </summary>
    public static void CopyTo(SupportCharacter dst, SupportCharacter src)
    {
        if (dst == null)
        {
            return;
        }

        if (src == null)
        {
            return;
        }

        dst.support_character_id	= src.support_character_id;
        dst.level					= src.level;
        dst.exp						= src.exp;
        dst.position				= src.position;
        dst.created_at				= src.created_at;
    }

    /// <summary>
    /// Same null rule; sequence_id is copied too, and it is the key that the accessory box lookups
    /// below match on.
    /// </summary>
    public static void CopyTo(Equipment dst, Equipment src)
    {
        if (dst == null)
        {
            return;
        }

        if (src == null)
        {
            return;
        }

        dst.equipment_id	= src.equipment_id;
        dst.sequence_id		= src.sequence_id;
        dst.level			= src.level;
        dst.exp				= src.exp;
        dst.created_at		= src.created_at;
    }

    /// <summary>
    /// Builds a fresh owned-character record with num fixed at 1 and is_new set to true. max_level
    /// keeps its default because no parameter supplies it.
    /// </summary>
    public static MainCharacter CreateMainCharaData(
        int charaID,
        int lv,
        int luck,
        int exp,
        int skillLv,
        int skillExp,
        int position,
        int createdAt)
    {
        MainCharacter dst = new MainCharacter();
        dst.main_character_id   = charaID;
        dst.level               = lv;
        dst.luck                = luck;
        dst.exp                 = exp;
        dst.skill_level         = skillLv;
        dst.skill_exp           = skillExp;
        dst.position            = position;
        dst.created_at          = createdAt;
        dst.num                 = 1;
        dst.is_new              = true;

        return dst;
    }
    /// <summary>
    /// Builds a support-character record from the given id, level, position and creation time.
    /// </summary>
    public static SupportCharacter CreateSupportCharacter(
        int charaID,
        int lv,
        int exp,
        int position,
        int createdAt)
    {
        SupportCharacter dst = new SupportCharacter();
        dst.support_character_id    = charaID;
        dst.level                   = lv;
        dst.exp                     = 0;
        dst.position                = position;
        dst.created_at              = createdAt;

        return dst;
    }

    /// <summary>
    /// Builds an equipment record; seqID becomes sequence_id, which ties an AccessoryBox entry to
    /// this equipment.
    /// </summary>
    public static Equipment CreateEquipmentData(
        int equipID,
        int seqID,
        int lv,
        int exp,
        int createAt)
    {
        Equipment dst = new Equipment();
        dst.equipment_id    = equipID;
        dst.sequence_id     = seqID;
        dst.level           = lv;
        dst.exp             = exp;
        dst.created_at      = createAt;

        return dst;
    }

    /// <summary>
    /// Pads the id to five digits before matching, so 42 is searched as "00042".
    /// </summary>
    public static Equipment GetOwnEquipmentByID(int id)
    {
        return GetOwnEquipmentByID(id.ToString("D5"));
    }

    /// <summary>
    /// Linear search of UserData.AccessoryList by string ID; returns the first match, or null when
    /// there is none.
    /// </summary>
    public static Equipment GetOwnEquipmentByID(string id)
    {
        foreach (Equipment item in SingletonBase<UserData>.Instance.AccessoryList)
        {
            if (item.ID == id)
            {
                return item;
            }
        }

        return null;
    }

    public static Equipment GetOwnEquipmentBySequenceID(int sequenceID)
    {
        return SingletonBase<UserData>.Instance.GetEquipmentData(sequenceID);
    }

    /// <summary>
    /// Returns the equipment for the sequence id. boxID receives the ID of the first AccessoryBox
    /// entry with the same sequence id, and stays 0 when the equipment is missing or no box entry
    /// holds it.
    /// </summary>
    public static Equipment GetOwnEquipmentBySequenceID(int seqencID, out int boxID)
    {
        boxID = 0;
        var equipment = GetOwnEquipmentBySequenceID(seqencID);
        if (equipment != null)
        {
            foreach (var buff in SingletonBase<UserData>.Instance.AccessoryBox)
            {
                if (buff.SequenceId == equipment.sequence_id)
                {
                    boxID = buff.ID;
                    break;
                }
            }
        }
        return equipment;
    }

    /// <summary>
    /// Resolves a box slot in two steps: find the box entry with this ID, then the accessory whose
    /// sequence_id equals that entry's SequenceId. If a matching box entry has no accessory, the
    /// scan goes on through later box entries before returning null.
    /// </summary>
    public static Equipment GetOwnEquipmentByBoxID(int boxID)
    {
        foreach (var buff in SingletonBase<UserData>.Instance.AccessoryBox)
        {
            if (buff.ID == boxID)
            {
                foreach (var item in SingletonBase<UserData>.Instance.AccessoryList)
                {
                    if (item.sequence_id == buff.SequenceId)
                    {
                        return item;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Main character ids are padded to six digits, unlike the five used for equipment and support
    /// characters: 123 becomes "000123".
    /// </summary>
    public static MainCharacter GetOwnMainCharaByID(int id)
    {
        return GetOwnMainCharaByID(id.ToString("D6"));
    }

    public static MainCharacter GetOwnMainCharaByID(string id)
    {
        return SingletonBase<UserData>.Instance.GetMainCharacter(id);
    }

    public static SupportCharacter GetOwnSupportCharaByID(int id)
    {
        return GetOwnSupportCharaByID(id.ToString("D5"));
    }

    /// <summary>
    /// Linear search of UserData.ToriList by string ID; null when absent.
    /// </summary>
    public static SupportCharacter GetOwnSupportCharaByID(string id)
    {
        foreach (SupportCharacter item in SingletonBase<UserData>.Instance.ToriList)
        {
            if (item.ID == id)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Always returns a new EvolutionMaterial, even when none is owned; quantity holds whatever
    /// GetNum reports for the id.
    /// </summary>
    public static EvolutionMaterial GetOwnEvolutionMaterialByID(int id)
    {
        var item = new EvolutionMaterial();
        item.evolution_material_id = id;
        item.quantity = SingletonBase<UserData>.Instance.EvolutionMaterial.GetNum(id);
        return item;
    }

    /// <summary>
    /// Searches the master item categories in ITEM_CATEGORY_TABLE order, then summon materials,
    /// then summon recipes, and returns the first name found. Returns an empty string when the id
    /// matches nothing.
    /// </summary>
    public static string GetItemNameByID(int id)
    {
        foreach (var category in ITEM_CATEGORY_TABLE)
        {
            var data = SingletonBase<MasterData>.Instance.GetItemData(id, category);
            if (data != null)
            {
                return data.name;
            }
        }

        // Summon materials and recipes are matched by each entry's id field, scanning every value.
        foreach (SummonsMaterialData data in SingletonBase<MasterData>.Instance.SummonsMaterialDatas.Values)
        {
            if (data.id == id)
            {
                return data.name;
            }
        }

        foreach (SummonsRecipeData data in SingletonBase<MasterData>.Instance.SummonsRecipeDatas.Values)
        {
            if (data.id == id)
            {
                return data.name;
            }
        }
        
        return string.Empty;
    }

    /// <summary>
    /// Same search order and empty-string fallback as GetItemNameByID, but returns the description.
    /// </summary>
    public static string GetItemDescriptionByID(int id)
    {
        foreach (var category in ITEM_CATEGORY_TABLE)
        {
            var data = SingletonBase<MasterData>.Instance.GetItemData(id, category);
            if (data != null)
            {
                return data.description;
            }
        }

        foreach (SummonsMaterialData data in SingletonBase<MasterData>.Instance.SummonsMaterialDatas.Values)
        {
            if (data.id == id)
            {
                return data.description;
            }
        }

        foreach (SummonsRecipeData data in SingletonBase<MasterData>.Instance.SummonsRecipeDatas.Values)
        {
            if (data.id == id)
            {
                return data.description;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the master record from the first category in ITEM_CATEGORY_TABLE that has the id,
    /// and the owned count from the store tied to that category. Returns null and 0 when no
    /// category has the id.
    /// </summary>
    public static ItemDataBase GetItemDataByID(int id, out int quantity)
    {
        quantity = 0;
        ItemDataBase ret = null;

        foreach (var category in ITEM_CATEGORY_TABLE)
        {
            var data = SingletonBase<MasterData>.Instance.GetItemData(id, category);
            if (data != null)
            {
                ret = data;

                // Counts for category 1 come from UserParam.item, 6 from CheatItem, 7 from
                // SummonMaterial, 9 from SummonRecipe and 8 from EvolutionMaterial. Categories 5,
                // 999, 2, 3 and 4 have no count source here, so quantity stays 0 for them.
                if (category == 1)
                {
                    foreach (Item item in SingletonBase<UserData>.Instance.UserParam.item)
                    {
                        if (item.item_id == id)
                        {
                            quantity = item.quantity;
                            break;
                        }
                    }
                }
                else if (category == 6)
                {
                    quantity = SingletonBase<UserData>.Instance.CheatItem.GetNum(id);
                }
                else if (category == 7)
                {
                    quantity = SingletonBase<UserData>.Instance.SummonMaterial.GetNum(id);
                }
                else if (category == 9)
                {
                    quantity = SingletonBase<UserData>.Instance.SummonRecipe.GetNum(id);
                }
                else if (category == 8)
                {
                    quantity = SingletonBase<UserData>.Instance.EvolutionMaterial.GetNum(id);
                }
                
                // Stops at the first category holding the id, so later categories are never
                // checked even if they also contain it.
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Owned count only; 0 for unknown ids and for categories without a count source.
    /// </summary>
    public static int GetItemHaveQuantityByID(int id)
    {
        int quantity;
        DataUtil.GetItemDataByID(id, out quantity);
        return quantity;
    }

    /// <summary>
    /// Counts how many summons the user can pay for. For each cost category it divides the owned
    /// amount by the cost and sums the results, capped at MAX_SUMMON_NUM. For example, Money 1000
    /// at a cost of 300 gives 3, and Jewel 50 at a cost of 5 gives 10, so the result is 13.
    /// </summary>
    public static int getSummonPlayNum(int id)
    {
        // Cost categories checked, in this order: 3 is paid with Money, 5 with SkillSoul and 1
        // with Jewel.
        int[] needBaseCategoryIds = new int[]
        {
            3,
            5,
            1,
        };

        int playNum = 0;
        int haveUser, needNum, tPlayNum;
        for (int index = 0; index < needBaseCategoryIds.Length; index++)
        {
            SummonsConditionData condition = SingletonBase<MasterData>.Instance.GetSummonsConditionData(id, needBaseCategoryIds[index]);
            if (condition == null)
            {
                continue;
            }

            // A category missing from the summon's conditions, or with a zero cost, adds nothing.
            if (condition.quantity == 0)
            {
                continue;
            }

            switch (needBaseCategoryIds[index])
            {
                case 3:
                    haveUser = SingletonBase<UserData>.Instance.Money;
                    needNum = condition.quantity;
                    break;
                case 5:
                    haveUser = SingletonBase<UserData>.Instance.SkillSoul;
                    // The soul cost comes from GetSoulNumInSpecialSummon rather than from the
                    // condition's quantity, so it changes with the size of the user's NyankoList.
                    needNum = GetSoulNumInSpecialSummon();
                    break;
                case 1:
                    haveUser = SingletonBase<UserData>.Instance.Jewel;
                    needNum = condition.quantity;
                    break;
                default:
                    haveUser = 0;
                    needNum = 0;
                    break;
            }

            // An empty balance for this currency adds nothing and skips the division.
            if (haveUser == 0)
            {
                continue;
            }

            // Integer division drops the remainder, so 299 Money against a cost of 300 adds 0.
            tPlayNum = haveUser / needNum;
            playNum += tPlayNum;
            // The cap is checked after each currency, so the value returned is never above 999.
            if (playNum > MAX_SUMMON_NUM)
            {
                return MAX_SUMMON_NUM;
            }
        }

        return playNum;
    }

    public static bool GetNyankoBaseDataListBySeriesID(int id, out List<NyankoDamaBaseData> list)
    {
        return GetNyankoBaseDataListBySeriesID(id.ToString("D5"), out list);
    }

    /// <summary>
    /// list is always a new, non-null list of every master entry whose series_id equals id; the
    /// return value says whether it holds any entries.
    /// </summary>
    public static bool GetNyankoBaseDataListBySeriesID(string id, out List<NyankoDamaBaseData> list)
    {
        list = new List<NyankoDamaBaseData>();

        foreach (var item in SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Values)
        {
            if (item.series_id == id)
            {
                list.Add(item);
            }
        }

        return 0 < list.Count;
    }

    /// <summary>
    /// Pads to six digits before the master lookup, so 7 becomes "000007"; the level and
    /// skill-level lookups below pad the same way.
    /// </summary>
    public static NyankoDamaBaseData GetNyankoBaseDataByID(int id)
    {
        return SingletonBase<MasterData>.Instance.GetNyankoDamaBaseData(id.ToString("D6"));
    }

    public static NyankoDamaLvData GetNyankoLvData(int id, int lv)
    {
        return SingletonBase<MasterData>.Instance.GetNyankoDamaLvData(id.ToString("D6"), lv);
    }

    public static NyankoDamaSkillLvData GetNyankoSkillLvData(int id, int lv)
    {
        return SingletonBase<MasterData>.Instance.GetNyankoDamaSkillLvData(id.ToString("D6"), lv);
    }

    public static ToriGunshiBaseData GetToriBaseDataByID(int id)
    {
        return SingletonBase<MasterData>.Instance.ToriGunshiBaseDatas[id.ToString("D5")];
    }

    public static ToriGunshiSkillLvData GetToriLvData(int id, int lv)
    {
        return SingletonBase<MasterData>.Instance.GetToriGunshiSkillLvData(id, lv);
    }

    /// <summary>
    /// Collects the NyankoDama of every main series that BestPartnerBonusDatas links to this
    /// support character. Entries are appended as found, so a series linked twice appears twice.
    /// resultList is always non-null, and the return value says whether it holds anything.
    /// </summary>
    public static bool GetToriShukumeiNyankoBaseDataListByID(int id, out List<NyankoDamaBaseData> resultList)
    {
        resultList = new List<NyankoDamaBaseData>();

        foreach (var item in SingletonBase<MasterData>.Instance.BestPartnerBonusDatas.Values)
        {
            if (item.support_character_id == id)
            {
                List<NyankoDamaBaseData> list;
                if (GetNyankoBaseDataListBySeriesID(item.main_character_series_id, out list))
                {
                    foreach (var item2 in list)
                    {
                        resultList.Add(item2);
                    }
                }
            }
        }

        return 0 < resultList.Count;
    }

    public static AccessoryBaseData GetEquipmentBaseDataByID(int id)
    {
        return SingletonBase<MasterData>.Instance.AccessoryBaseDatas[id.ToString("D5")];
    }

    public static AccessorySkillLvData GetEquipmentLvData(int id, int lv)
    {
        return SingletonBase<MasterData>.Instance.GetAccessorySkillLvData(id.ToString("D5"), lv);
    }

    /// <summary>
    /// Looks only in category 8, the category whose counts GetItemDataByID reads from
    /// EvolutionMaterial.
    /// </summary>
    public static ItemDataBase GetEvolutionMaterialByID(int id)
    {
        return SingletonBase<MasterData>.Instance.GetItemData(id, 8);
    }

    /// <summary>
    /// Overload that drops the owned count.
    /// </summary>
    public static ItemDataBase GetItemDataByID(int id)
    {
        int hoge;
        return GetItemDataByID(id, out hoge);
    }

    /// <summary>
    /// Returns 0 when no skill-level row exists for the id and level, such as a level past the top.
    /// </summary>
    public static int GetNyankoSkillLvCost(int id, int lv)
    {
        NyankoDamaSkillLvData data = SingletonBase<MasterData>.Instance.GetNyankoDamaSkillLvData(id.ToString("D6"), lv);
        return data != null ? data.reinforcement_cost : 0;
    }

    /// <summary>
    /// Finds the highest skill level in SkillTable by stepping up from the current skill_level
    /// until GetSkillLvData returns null, then backing off one. With skill_level 3 and rows for 4
    /// and 5 but not 6, it returns 5. If no higher row exists it returns the current level, and it
    /// returns 0 for a null character or missing SkillData.
    /// </summary>
    public static int GetSkillMaxLevelByMainCharacter(MainCharacter mainChara)
    {
        int maxSkillLevel = 0;
        if (mainChara == null) return maxSkillLevel;
        if (mainChara.SkillData == null) return maxSkillLevel;

        maxSkillLevel = mainChara.skill_level;
        while (true)
        {
            maxSkillLevel++;
            if (
                null == SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(
                    mainChara.SkillData.skill_id,
                    maxSkillLevel)
            )
            {
                maxSkillLevel--;
                break;
            }
        }

        return maxSkillLevel;
    }

    /// <summary>
    /// Same upward walk as the MainCharacter version, but it starts from the support character's
    /// level field.
    /// </summary>
    public static int GetSkillMaxLevelBySupportCharacter(SupportCharacter supportChara)
    {
        int maxSkillLevel = 0;
        if (supportChara == null) return maxSkillLevel;
        if (supportChara.SkillData == null) return maxSkillLevel;

        maxSkillLevel = supportChara.level;
        while (true)
        {
            maxSkillLevel++;
            if (null == SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(supportChara.SkillData.skill_id,
                maxSkillLevel))
            {
                maxSkillLevel--;
                break;
            }
        }

        return maxSkillLevel;
    }

    /// <summary>
    /// Same upward walk, starting from the equipment's level field.
    /// </summary>
    public static int GetSkillMaxLevelByEquipment(Equipment equipment)
    {
        int maxSkillLevel = 0;
        if (equipment == null) return maxSkillLevel;
        if (equipment.SkillData == null) return maxSkillLevel;

        maxSkillLevel = equipment.level;
        while (true)
        {
            maxSkillLevel++;
            if (
                null == SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(
                    equipment.SkillData.skill_id,
                    maxSkillLevel)
            )
            {
                maxSkillLevel--;
                break;
            }
        }

        return maxSkillLevel;
    }

    /// <summary>
    /// Returns the first territory whose assigned main character has this id, or null if none
    /// match. Territories with no main character are skipped.
    /// </summary>
    public static Territory GetTerritoryByMainCharaID(int mainCharaID)
    {
        foreach (var item in SingletonBase<UserData>.Instance.Territory.DataList)
        {
            if (item.main_character != null && item.main_character.main_character_id == mainCharaID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a category and item id to the unit suffix shown after a count. Any pair not listed,
    /// including an unknown category, gets an empty string.
    /// </summary>
    public static string GetItemUnitName(int itemid, int categoryid)
    {
        switch(categoryid)
        {
            case 1:
                switch(itemid)
                {
					case 1:
					case 4:
					case 5:
                        return "個";
                    case 3:
                        return "銭";
                }
                break;
            case 6:
                switch(itemid)
                {
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        return "個";
                }
                break;
            case 7:
                switch(itemid)
                {
                    case 12:
                    case 13:
                        return "枚";
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                        return "個";
                }
                break;
			case 8:	
				switch(itemid)
				{
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
					return "個";
				}
				break;
            case 999:
                switch (itemid)
                {
                    case 101:
                    case 102:
                        return "個";
                }
                break;

        }
        return string.Empty;
    }

    /// <summary>
    /// Formats the time between unixtime and Controller's current time. A span of at least one day
    /// shows as a day count, and anything shorter as hours and zero-padded minutes. For example, 2
    /// days 5 hours gives "2日", and 3 hours 7 minutes gives "3:07".
    /// </summary>
    public static string getDiffTimeText(long unixtime, bool isLimitLong = false)
    {
        string baseText = string.Empty;
        TimeSpan ts = SystemUtils.GetTimeDifference(Network.Utils.UnixTime2DateTime(unixtime), Controller.getInstance().CurrentTime);
        string str = string.Empty;

        int num = 0;

        if ( ts.Days > 0 ) {
            str = "{0}日";
            num = ts.Days;
            baseText = string.Format( str , num );

            // With isLimitLong, spans longer than 365 days show "-" instead of a day count.
            if (isLimitLong && num > 365)
            {
                baseText = "-";
            }
        }
        else {
            baseText = string.Format("{0}:{1:D2}", ts.Hours, ts.Minutes);
        }

        return baseText;
    }

    /// <summary>
    /// Same as getDiffTimeText, except the under-a-day form uses 時 and 分 suffixes, so 3 hours 7
    /// minutes gives "3時07分".
    /// </summary>
    public static string getDiffTimeTextForShop(long unixtime, bool isLimitLong = false)
    {
        string baseText = string.Empty;
        TimeSpan ts = SystemUtils.GetTimeDifference(Network.Utils.UnixTime2DateTime(unixtime), Controller.getInstance().CurrentTime);
        string str = string.Empty;

        int num = 0;

        if (ts.Days > 0)
        {
            str = "{0}日";
            num = ts.Days;
            baseText = string.Format(str, num);

            if (isLimitLong && num > 365)
            {
                baseText = "-";
            }
        }
        else
        {
            baseText = string.Format("{0}時{1:D2}分", ts.Hours, ts.Minutes);
        }

        return baseText;
    }

    /// <summary>
    /// Builds the event boss time label. With isTwentyFourHourDisp it shows the from and to clock
    /// times as "HH:mm～HH:mm". Otherwise it puts message text 1000 in front of the largest unit of
    /// time left until toUnixtime.
    /// </summary>
    public static string getDiffTimeTextForEventBoss(long fromUnixtime, long toUnixtime, bool isTwentyFourHourDisp, bool isWeekly)
    {
        string baseText = string.Empty;
        string str = SingletonBase<MasterData>.Instance.GetMessagText(1000);

        TimeSpan fToTime = SystemUtils.GetTimeDifference(Network.Utils.UnixTime2DateTime(toUnixtime), Controller.getInstance().CurrentTime);

        string tTimeStr = string.Empty;
        int num = 0;

        if (isTwentyFourHourDisp)
        {
            baseText = string.Format("{0}～{1}", Network.Utils.UnixTime2DateTime(fromUnixtime).ToString("HH:mm"), Network.Utils.UnixTime2DateTime(toUnixtime).ToString("HH:mm"));
        }
        else if (!isWeekly && fToTime.Days > 0)
        {
            tTimeStr = "{0}日";
            num = fToTime.Days;
            baseText = str + string.Format(tTimeStr, num);
        }
        else if (fToTime.Hours >= 1)
        {
            // Weekly labels skip the day branch and reach here with only the Hours component, so 1
            // day 2 hours shows as "2時間".
            tTimeStr = "{0}時間";
            num = fToTime.Hours;
            baseText = str + string.Format(tTimeStr, num);
        }
        else if (fToTime.Minutes >= 3)
        {
            tTimeStr = "{0}分";
            num = fToTime.Minutes;
            baseText = str + string.Format(tTimeStr, num);
        }
        else if (fToTime.Minutes < 3)
        {
            // Below three minutes a fixed label is used in place of the minute count.
            tTimeStr = "3分未満";
            num = fToTime.Minutes;
            baseText = str + string.Format(tTimeStr, num);
        }
        else
        {
            baseText = string.Format("{0}:{1:D2}", fToTime.Hours, fToTime.Minutes);
        }

        return baseText;
    }

    /// <summary>
    /// Fills a skill's description template with the values for the given level. Returns an empty
    /// string if the skill or its level row is missing.
    /// </summary>
    public static string GetSkillDescription(int skill_id, int skill_level)
    {
        SkillData             tSkillData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillData(skill_id);
        SkillLvData           tSkillLvData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(skill_id, skill_level);
        
        if (tSkillData == null) return string.Empty;
        if (tSkillLvData == null) return string.Empty;

        string strSkillDescription = tSkillData.description;

        // Because "@fvalN" contains "@valN", each @fvalN is replaced inside its @valN step before
        // @valN itself, so its "@valN" part is never replaced by the integer.
        if (tSkillData.description.Contains("@val1"))
        {
            strSkillDescription = strSkillDescription.Replace("@fval1", (tSkillLvData.value_1 / 1000f).ToString());
            strSkillDescription = strSkillDescription.Replace("@val1", tSkillLvData.value_1.ToString());
        }
        if (tSkillData.description.Contains("@val2"))
        {
            strSkillDescription = strSkillDescription.Replace("@fval2", (tSkillLvData.value_2 / 1000f).ToString());
            strSkillDescription = strSkillDescription.Replace("@val2", tSkillLvData.value_2.ToString());
        }
        if (tSkillData.description.Contains("@val3"))
        {
            strSkillDescription = strSkillDescription.Replace("@fval3", (tSkillLvData.value_3 / 1000f).ToString());
            strSkillDescription = strSkillDescription.Replace("@val3", tSkillLvData.value_3.ToString());
        }
        // The @fval placeholders show the stored integer divided by 1000, so 1500 is shown as 1.5.
        // These steps find no @fvalN left, since the @valN steps above have replaced them.
        if (tSkillData.description.Contains("@fval1"))
        {
            float fval1 = tSkillLvData.value_1;
            fval1 /= 1000;
            strSkillDescription = strSkillDescription.Replace("@fval1", fval1.ToString());
        }
        if (tSkillData.description.Contains("@fval2"))
        {
            float fval2 = tSkillLvData.value_2;
            fval2 /= 1000;
            strSkillDescription = strSkillDescription.Replace("@fval2", fval2.ToString());
        }
        if (tSkillData.description.Contains("@fval3"))
        {
            float fval3 = tSkillLvData.value_3;
            fval3 /= 1000;
            strSkillDescription = strSkillDescription.Replace("@fval3", fval3.ToString());
        }

        return strSkillDescription;
    }

    public static int GetSkillIntParam(int skill_id, int skill_level)
    {
        SkillData tSkillData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillData(skill_id);
        SkillLvData tSkillLvData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(skill_id, skill_level);

        if (tSkillData == null) return 0;
        if (tSkillLvData == null) return 0;

        if (tSkillData.description.Contains("@val1"))
        {
            return tSkillLvData.value_1;
        }
        if (tSkillData.description.Contains("@val2"))
        {
            return tSkillLvData.value_2;
        }
        if (tSkillData.description.Contains("@val3"))
        {
            return tSkillLvData.value_3;
        }

        return 0;
    }

    public static float GetSkillFloatParam(int skill_id, int skill_level)
    {
        SkillData tSkillData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillData(skill_id);
        SkillLvData tSkillLvData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData(skill_id, skill_level);

        if (tSkillData == null) return 0;
        if (tSkillLvData == null) return 0;

        if (tSkillData.description.Contains("@fval1"))
        {
            float fval1 = (float)tSkillLvData.value_1;
            fval1 /= 10;
            return fval1;
        }
        if (tSkillData.description.Contains("@fval2"))
        {
            float fval2 = (float)tSkillLvData.value_2;
            fval2 /= 10;
            return fval2;
        }
        if (tSkillData.description.Contains("@fval3"))
        {
            float fval3 = (float)tSkillLvData.value_3;
            fval3 /= 10;
            return fval3;
        }

        return 0;
    }

    /// <summary>
    /// Returns how far the user is from the current level's exp threshold to the next one:
    /// thresholds 100 and 200 with user exp 150 give 0.5. Returns 0 when either level is missing
    /// from UserLvDatas, which includes the top level.
    /// </summary>
    public static float CalcUserExpProgress(MasterData masterData, User user)
    {
        UserLevelData dataNow;
        if (!masterData.UserLvDatas.TryGetValue( user.level, out dataNow))
        {
            return 0f;
        }

        UserLevelData dataNext;
        if(!masterData.UserLvDatas.TryGetValue( user.level + 1, out dataNext ))
        {
            return 0f;
        }


        float exp = user.exp - dataNow.exp;
        float total = dataNext.exp - dataNow.exp;
        float Percent = exp / total;
        // The clamps keep the bar below full until level-up, so 199 of 200 gives 0.99. They also
        // keep it visibly above empty once exp is gained: thresholds 0 and 1000 with exp 5 give
        // 0.005, which becomes 0.01.
        if (Percent > 0.99f)
        {
            Percent = 0.99f;
        }
        else if (Percent < 0.01f && exp > 0)
        {
            Percent = 0.01f;
        }

        return Percent;
    }

    /// <summary>
    /// Reads the series_id string of the NyankoDama's master record and parses it; returns -1 when
    /// that string is not a whole number.
    /// </summary>
    public static int GetSeriesIdFromNyankoId(int nyankoId)
    {
        var masterData = SingletonBase<MasterData>.Instance;
        return GetSeriesIdFromNyankoId(masterData, nyankoId);
    }

    public static int GetSeriesIdFromNyankoId(MasterData masterData, int nyankoId)
    {
        var nyankoData = masterData.GetNyankoDamaBaseData(nyankoId);
        return DataUtil.SeriesIdFromString(nyankoData.series_id);
    }


    /// <summary>
    /// "00012" gives 12, while null, empty or non-numeric text gives -1.
    /// </summary>
    public static int SeriesIdFromString(string seriesId)
    {
        int id = -1;
        return int.TryParse(seriesId, out id) ? id : -1;
    }


    /// <summary>
    /// Returns 1 at max level. Otherwise it returns the same clamped fraction as
    /// CalcUserExpProgress, using the character's LvData and the next level's row from
    /// GetNyankoLvData.
    /// </summary>
    public static float CalcNyankoExpProgress(MainCharacter nyanko_data)
    {
        if (IsLevelMax(nyanko_data))
            return 1f;

        NyankoDamaLvData nowData = nyanko_data.LvData;
        NyankoDamaLvData nextData = GetNyankoLvData(nyanko_data.main_character_id, nyanko_data.Lv + 1);
        float exp = nyanko_data.exp - nowData.exp;
        float total = nextData.exp - nowData.exp;
        float Percent = exp / total;
        if (Percent > 0.99f)
        {
            Percent = 0.99f;
        }
        else if (Percent < 0.01f && exp > 0)
        {
            Percent = 0.01f;
        }
        return Percent;
    }

    /// <summary>
    /// A character is at max level when GetNyankoLvData has no row for Lv + 1.
    /// </summary>
    public static bool IsLevelMax(MainCharacter neko)
    {
        NyankoDamaLvData next = GetNyankoLvData(neko.main_character_id, neko.Lv + 1);
        if (next == null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns progress toward the next skill level. It gives 0 for a null character, missing
    /// BaseData or no next-level row. It gives 1 when the threshold gap is zero or negative, or
    /// when exp already reaches the gap.
    /// </summary>
    public static float CalcNyankoSkillExpProgress( MainCharacter nyanko_data )
    {
        float result = 0.0f;

        if( nyanko_data != null &&
            nyanko_data.BaseData != null) 
        {
            NyankoDamaSkillLvData nowData = DataUtil.GetNyankoSkillLvData( nyanko_data.main_character_id, nyanko_data.skill_level );
            NyankoDamaSkillLvData nextData = DataUtil.GetNyankoSkillLvData( nyanko_data.main_character_id, nyanko_data.skill_level + 1 );

            int exp = nyanko_data.skill_exp - nowData.exp;
            int total = exp;
			if(nextData != null){
				total = nextData.exp - nowData.exp;
			} else {
				return 0.0f;	
			}
			if(total <= 0f){
				result = 1f;
			} else {
				result = ((float)exp) / ( (float)total );
				// Unlike the level bars, reaching the threshold exactly yields 1 rather than being
				// clamped to 0.99.
				if ( exp >= total ) {
					result = 1.0f;
				}
				else if ( result > 0.99f ) {
					result = 0.99f;
				}
				else if ( exp > 0 && result <= 0.01f ) {
					result = 0.01f;
				}	
			}
        }

        return result;
    }

    /// <summary>
    /// Computes a heart count, capped at 7. At 7 or more it returns the stored Heart. Below 7 it
    /// adds one heart per 30 minutes in the Minutes component of the span since HeartUseTime: Heart
    /// 5 with 45 minutes gives 6. Under 30 minutes it returns 0.
    /// </summary>
    private int GetHeartOnTime()
    {
        if (SingletonBase<UserData>.Instance.Heart < 7)
        {
            TimeSpan ts = SystemUtils.GetTimeDifference(Controller.getInstance().CurrentTime, Network.Utils.UnixTime2DateTime( SingletonBase<UserData>.Instance.HeartUseTime ));
            if (ts.Minutes >= 30)
            {
                int heart = SingletonBase<UserData>.Instance.Heart + (ts.Minutes / 30);
                if (heart >= 7)
                {
                    return 7;
                }

                return heart;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return SingletonBase<UserData>.Instance.Heart;
        }
    }

    /// <summary>
    /// Returns "-" for a null territory or a ranking of 0 or below, and otherwise the ranking
    /// number.
    /// </summary>
    public static string GetTerritoryRankingString(Territory territory)
    {
        if (territory == null) return "-";
        return territory.ranking <= 0 ? "-" : territory.ranking.ToString();
    }
	/// <summary>
	/// Joins message text 1000, a space and the time left until the current ranking's
	/// EffectivePeriodTo, where periods over 365 days show "-". Returns an empty string when the
	/// ranking id has no dates row.
	/// </summary>
	public static string GetRankingLimitDateString() {
		int id = SingletonBase<Data.UserData>.Instance.RankingId;
		Data.RankingDatesData data = SingletonBase<Data.MasterData>.Instance.GetRankingDatesData(id);
		if (data == null) {
			return string.Empty;
		}
		string str = SingletonBase<Data.MasterData>.Instance.GetMessagText(1000) + " ";
		string time = getDiffTimeText(data.EffectivePeriodTo, true);

		return str + time;
	}
    /// <summary>
    /// Shows the high score with group separators, for example 1234567 as "1,234,567" where the
    /// culture uses commas. Returns "-" for a null territory, a negative score or an unranked
    /// territory.
    /// </summary>
    public static string GetTerritoryHeighScoreString(Territory territory)
    {
        if (territory == null) return "-";
        if (territory.high_score < 0) return "-";
        return territory.ranking <= 0 ? "-" : string.Format("{0:#,0}", territory.high_score);
    }

    /// <summary>
    /// Checks run in order: a null territory, a negative high score or no ranking gives "-", and
    /// status 0 gives an empty string. After that, a conquerable score of 0 or less gives "-", and
    /// a positive one is formatted with group separators.
    /// </summary>
    public static string GetTerritoryTargetScoreString(Territory territory)
    {
        if (territory == null) return "-";
        if (territory.high_score < 0) return "-";
        if (territory.ranking <= 0) return "-";

        if (territory.status == 0) return string.Empty;

        if (territory.conquerable_score <= 0) return "-";

        if (territory.conquerable_score > 0)
        {
            return string.Format("{0:#,0}", territory.conquerable_score);
        }

        string str = string.Format("territory_id;{0}\n status;{1}\n ranking:{2}\n high_score;{3}\n conquerable_score:{4}", territory.territory_id, territory.status, territory.ranking, territory.high_score, territory.conquerable_score);
        Debug.LogError(str);
        return "-";

    }

    /// <summary>
    /// Filters the stages of the current event boss quests by type. isBase is true when
    /// EffectivePeriodFrom and EffectivePeriodTo both fall on today's date. A stage counts as
    /// guerrilla when it is isBase and also flagged isWeekly, meaning effective_day_of_week is 0.
    /// Term keeps isWeekly stages that are not guerrilla, Weekly keeps the other stages, Guerrilla
    /// keeps guerrilla stages that have opened and not yet ended, and any other type keeps every
    /// stage.
    /// </summary>
    public static List<StageData> getEventBossStageDataList( UIDef.EventBossType EventType )
    {
        List<EventQuestData> dataList = Controller.getInstance().GameData.GameMainLoad.EventBossQuestList;
        List<StageData> outList = new List<StageData>();
        
        for ( int i = 0; i < dataList.Count; i++ ) {
            StageData stageData = SingletonBase<MasterData>.Instance.StagesDatas[dataList[i].stage_id];
            bool isWeekly = ( stageData.effective_day_of_week == 0 );
            bool isBase = ( Controller.getInstance().CurrentTime.Year == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodFrom).Year &&
                            Controller.getInstance().CurrentTime.Month == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodFrom).Month &&
                            Controller.getInstance().CurrentTime.Day == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodFrom).Day &&
                            Controller.getInstance().CurrentTime.Year == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodTo).Year &&
                            Controller.getInstance().CurrentTime.Month == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodTo).Month &&
                            Controller.getInstance().CurrentTime.Day == Network.Utils.UnixTime2DateTime(stageData.EffectivePeriodTo).Day);
            bool isGuerrilla = ( isWeekly ? isBase : false );
            long openUnixTime = getBossOpenUnixTime( stageData.description, stageData.EffectivePeriodFrom );
            switch ( EventType ) {
                case UIDef.EventBossType.Term:
                    if ( !isWeekly || isGuerrilla ) {
                        continue;
                    }
                    break;
                case UIDef.EventBossType.Weekly:
                    if ( isWeekly ) {
                        continue;
                    }
                    break;
                case UIDef.EventBossType.Guerrilla:
                    if ( !isGuerrilla ) {
                        continue;
                    }
                    // Drops guerrilla stages whose end time is now or already past.
                    if ( stageData.EffectivePeriodTo - Controller.getInstance().CurrentUnixTime <= 0 ) {
                        continue;
                    }
                    // Drops guerrilla stages whose opening time from the description is now or
                    // still ahead, so only stages that are already open remain.
                    if ( openUnixTime - Controller.getInstance().CurrentUnixTime >= 0 ) {
                        continue;
                    }
                    break;
                default:
                    break;
            }
            outList.Add( stageData );
        }
        return outList;
    }
    
    /// <summary>
    /// Reads the opening time from a '/'-separated description: the second part is the hour and the
    /// third is the minute, on the date of effectivePeriodFrom. "Boss/21/30" opens at 21:30. A
    /// description with no '/' or with more than two opens at 00:00. A non-numeric hour or minute
    /// part makes int.Parse throw.
    /// </summary>
    public static long getBossOpenUnixTime( string description, int effectivePeriodFrom )
    {
        string[] openData = description.Split( '/' );
        int openHour = 0;
        int openMin = 0;
        switch ( openData.Length ) {
            case 1:
                break;
            case 2:
                openHour = int.Parse( openData[1] );
                break;
            case 3:
                openHour = int.Parse( openData[1] );
                openMin = int.Parse( openData[2] );
                break;
            default:
                break;
        }
        var localDt = Network.Utils.UnixTime2DateTime( effectivePeriodFrom );
        return Network.Utils.DateTime2UnixTime( new DateTime( localDt.Year, Network.Utils.UnixTime2DateTime(effectivePeriodFrom).Month, Network.Utils.UnixTime2DateTime(effectivePeriodFrom).Day, openHour, openMin, 0 ) );
    }

    /// <summary>
    /// Looks up the soul cost of a special summon by the master NyankoDama count minus the size of
    /// the user's NyankoList. For example, 120 entries with 100 owned asks GetSummonsSoulCost for
    /// 20.
    /// </summary>
    public static int GetSoulNumInSpecialSummon()
    {
        int iNeedSoul = 0;
        int iNonGetGatyaCapusule = SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Count - SingletonBase<UserData>.Instance.NyankoList.Count;
        iNeedSoul = SingletonBase<MasterData>.Instance.GetSummonsSoulCost(iNonGetGatyaCapusule);
        return iNeedSoul;
    }
}
