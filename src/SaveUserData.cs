/*
 * Saves the local player's progress to an ES2 file as one JSON string under a single key, and
 * restores it. The `data` snapshot is the shared state. setUserData copies the live UserData
 * singleton into it before Save serializes it. Load replaces it from JSON and then runs
 * getUserData to push it back into the singleton. The constructor sets the live user id and resets
 * UserParam defaults as a side effect. The same snapshot also keeps a monthly payment total that
 * TryPayment and SetPaymentData reset when the calendar month changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network.Api.DataModel;
using Data;
using Network;
using Network.Api;
using LitJson;

/// <summary>
/// ユーザデータ保存
/// </summary>
public class SaveUserData : SaveDataBase
{
    /// <summary>
    /// The whole snapshot sits under this one key. Save, Load and CheckData all use it.
    /// </summary>
    private const string userDataList = "userDataList";
    /// <summary>
    /// Load replaces this object wholesale, so references taken from it before a Load point at the
    /// old snapshot.
    /// </summary>
    UserDataBackup data = new UserDataBackup();

    /// <summary>
    /// Building an instance is not free of effects. It assigns a new id to ApiRequestManager and
    /// overwrites the live UserParam fields.
    /// </summary>
    public SaveUserData()
    {
        fileName = "HF5Pb2CURURW";
        filePassWord = "SAVE_FILE_PASSWORD_PLACEHOLDER";
        fileVersion = "1.0.8";
        // Example: with Time.time 3.5 the id becomes "2_<guid>_3500", the seconds since startup in
        // milliseconds, truncated.
        string id = 2 + "_" + System.Guid.NewGuid().ToString() + "_" + (int)(Time.time*1000f);
        data.ID = id;
        SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.UserID = id;
        User userParam = SingletonBase<Data.UserData>.Instance.UserParam;
        userParam.name = "にゃんこ";
        userParam.display_id = string.Empty;
        userParam.level = 1;
        userParam.exp = 0;
        userParam.grade_id = 1;
        userParam.group_id = 1;
        userParam.current_stage_id = 1;
        userParam.current_stage_distance = 0;
        userParam.tutorial_progress = 0;
        userParam.help_bonus_summons_material_id = 0;
        // The item list stays null until getUserData rebuilds it through createItemList.
        userParam.item = null;
    }

    /// <summary>
    /// 支払い情報
    /// </summary>
    public PaymentInfoData PaymentInfo { get { return data.paymentInfo; ; } }

    private void setUserData()
    {
        UserData userData = SingletonBase<UserData>.Instance;

        data.Name = userData.Name;
        data.TutorialProgress = userData.TutorialProgress;
        data.FreeJewel = userData.FreeJewel;
        data.PurchaseJewel = userData.PurchaseJewel;
        data.Soul = userData.SkillSoul;
        data.FreeMoney = userData.FreeMoney;
        data.CheatItem = userData.CheatItem;

        data.NyankoList = new List<NyankoSaveData>();
        // count is the index in NyankoList. If several entries have position 1, the last one wins.
        // If none has it, SelectedNyankoIndex keeps its previous value.
        int count = 0;
        foreach (var item in userData.NyankoList)
        {
            // Only id, count, new flag and creation time are stored. The remaining character
            // fields are rebuilt with fixed values on load.
            NyankoSaveData nyankoData = new NyankoSaveData(item.main_character_id, item.num, item.is_new,item.created_at);
            data.NyankoList.Add(nyankoData);

            if (item.position == 1)
            {
                data.SelectedNyankoIndex = count;
            }
            count++;
        }

        data.Achievement = userData.AchievementData;

        data.BgmVolume = userData.BgmVolume;
        data.SeVolume = userData.SeVolume;
    }

    private void getUserData()
    {
        UserData userData = SingletonBase<UserData>.Instance;

        // ユーザーIDセット
        SingletonMonoBehaviour<ApiRequestManager>.Instance.UserID = data.ID;

        userData.Name = data.Name;

        userData.NyankoList = new List<MainCharacter>();
        int position = 0;
        foreach (var item in data.NyankoList)
        {
            // Every entry is built with the same fixed arguments, and then the saved fields are
            // laid over it.
            MainCharacter nyanko = DataUtil.CreateMainCharaData(item.id, 1, 1, 0, 1, 0, 0, 0);
            nyanko.num = item.num;
            nyanko.is_new = item.is_new;
            nyanko.created_at = item.createdAt;
            // Only the entry at the saved index is marked with position 1.
            if (position == data.SelectedNyankoIndex)
            {
                nyanko.position = 1;
            }

            userData.NyankoList.Add(nyanko);

            position++;
        }

        userData.AchievementData = data.Achievement;

        userData.BgmVolume = data.BgmVolume;
        userData.SeVolume = data.SeVolume;

        userData.UserParam.tutorial_progress = data.TutorialProgress;
        // Items are not stored as a list. They are regenerated from the saved currency and
        // cheat-item counts.
        userData.UserParam.item = createItemList();
        SingletonBase<UserData>.Instance.UpdataUserData(userData.UserParam, (int)Controller.getInstance().CurrentUnixTime);
    }

    /// <summary>
    /// ユーザーデータ保存
    /// </summary>
    /// <param name="missionDatas">ミッションデータ</param>
    public string Save(List<int> missionDatas)
    {
        // A null list leaves the mission values untouched.
        if (missionDatas != null) data.Achievement.SetMissonDataValue(missionDatas);

        setUserData();

        string userDataListJson = JsonMapper.ToJson(data);

        // Write errors are only logged. The JSON is returned either way, so the return value does
        // not confirm that the file was written.
        using (ES2Writer writer = ES2Writer.Create(fileName, Setting))
        {
            try
            {
                writer.Write(userDataListJson, userDataList);  // save user data
                writer.Save(false);
            }
            catch (Exception ex)
            {
                Debug.Log("ES2 Writer Error : " + ex.Message);

            }
        }

        return userDataListJson;
    }

    /// <summary>
    /// ユーザーデータ読み込み
    /// </summary>
    public void Load(string userDataListJson = "")
    {
        // Only an empty string reads the file. Passing a JSON string, such as one returned by
        // Save, skips the file entirely.
        if (userDataListJson == string.Empty)
        {
            using (ES2Reader reader = ES2Reader.Create(fileName, Setting))
            {
                try
                {
                    userDataListJson = reader.Read<string>(userDataList);
                }
                catch (Exception ex)
                {
                    // The error is only logged, and parsing below still runs on whatever string is
                    // left.
                    Debug.Log("ES2 Reader Error : " + ex.Message);
                }
            }
        }

        data = JsonMapper.ToObject<UserDataBackup>(userDataListJson);

        getUserData();
    }

    /// <summary>
    /// データチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckData()
    {
        // Delegates to the base check with the same key that Save writes.
        return dataCheck(userDataList);
    }

    /// <summary>
    /// アイテムリストを作成する
    /// </summary>
    /// <returns></returns>
    private List<Item> createItemList()
    {
        List<Item> itemList = new List<Item>();
        // Flat id/quantity pairs: even indexes hold item ids and odd indexes hold counts. Hearts
        // always restore as 7, and all summon materials restore as 0.
        int[] idNumList = new int[] {
            (int)ItemID.ID_FREE_JEWEL,data.FreeJewel,
            (int)ItemID.ID_JEWEL_A, data.PurchaseJewel,
            (int)ItemID.ID_HEART, 7,
            (int)ItemID.ID_MONEY, data.FreeMoney,
            (int)ItemID.ID_SOUL, data.Soul,
            (int)ItemID.ID_START_DASH, data.CheatItem.GetNum((int)ItemID.ID_START_DASH),
            (int)ItemID.ID_EXP_X2, data.CheatItem.GetNum((int)ItemID.ID_EXP_X2),
            (int)ItemID.ID_START_SHIELD, data.CheatItem.GetNum((int)ItemID.ID_START_SHIELD),
            (int)ItemID.ID_ITEM_EX, data.CheatItem.GetNum((int)ItemID.ID_ITEM_EX),
            (int)ItemID.ID_HP_UP, data.CheatItem.GetNum((int)ItemID.ID_HP_UP),
            (int)ItemID.ID_BATON, data.CheatItem.GetNum((int)ItemID.ID_BATON),
            (int)ItemID.ID_CAT_EXP_X3, data.CheatItem.GetNum((int)ItemID.ID_CAT_EXP_X3),
            (int)ItemID.ID_SUMMONS_PARTS, 0,
            (int)ItemID.ID_SUMMONING_STONE, 0,
            (int)ItemID.ID_SUMMONING_SPHERE_FIRE, 0,
            (int)ItemID.ID_SUMMONING_SPHERE_WATER, 0,
            (int)ItemID.ID_SUMMONING_SPHERE_THUNDER, 0,
            (int)ItemID.ID_SUMMONING_SPHERE_WOOD, 0,
            (int)ItemID.ID_SUMMONING_JEWEL_FIRE, 0,
            (int)ItemID.ID_SUMMONING_JEWEL_WATER, 0,
            (int)ItemID.ID_SUMMONING_JEWEL_THUNDER, 0,
            (int)ItemID.ID_SUMMONING_JEWEL_WOOD, 0,
            (int)ItemID.ID_SUMMONING_GOD_JEWEL, 0,
            (int)ItemID.ID_N_SUMMONS_RECIPE, 0,
            (int)ItemID.ID_H_SUMMONS_RECIPE, 0,
            (int)ItemID.ID_TOUGRASHI, 0,
            (int)ItemID.ID_KATUOBUSHI, 0,
            (int)ItemID.ID_ONIGIRI, 0,
            (int)ItemID.ID_OSAKE, 0
        };

        // Each step reads one pair. For example, i=0 gives item 1 with data.FreeJewel. There are
        // 29 pairs, so the array length is 58.
        for (int i = 0; i < idNumList.Length; i += 2)
        {
            Item item = new Item() { item_id = idNumList[i], quantity = idNumList[i + 1] };
            itemList.Add(item);
        }
        return itemList;
    }

    /// <summary>
    /// 支払いが可能か
    /// </summary>
    /// <param name="paymentNum">支払金額</param>
    /// <returns>残額 0：支払い不可　-1：上限なし</returns>
    public int TryPayment(int paymentNum)
    {
        // Even though this only checks, the month reset below writes MonthlyPay = 0 to the stored
        // data.
        PaymentInfoData paymentInfo = data.paymentInfo;

        // 月をまたいでいたら、金額リセット
        string nowMonth = Controller.getInstance().CurrentTime.ToString("yyyy-MM");
        // Comparing "yyyy-MM" strings resets the total on any month or year change.
        string lastMonth = Utils.UnixTime2DateTime(paymentInfo.LastPayDate, true).ToString("yyyy-MM");
        if (nowMonth != lastMonth) paymentInfo.MonthlyPay = 0;

        int limit = paymentInfo.paymentLimit;
        // A negative limit returns 0, meaning payment is refused. A zero limit returns -1, meaning
        // there is no cap.
        if (limit < 0) return 0; // オーバー（支払い不可）
        else if (limit == 0) return -1;         // 無制限

        // Example: limit 5000 with 3000 already paid gives 500 for a payment of 1500, and -500 for
        // a payment of 2500.
        return limit - (paymentInfo.MonthlyPay + paymentNum);           // 支払い額-現在の支払い額
    }

    /// <summary>
    /// 支払いデータ追加
    /// </summary>
    /// <param name="paymentNum"></param>
    public void SetPaymentData(int paymentNum)
    {
        PaymentInfoData paymentInfo = data.paymentInfo;

        // 月をまたいでいたら、金額リセット
        string nowMonth = Controller.getInstance().CurrentTime.ToString("yyyy-MM");
        string lastMonth = Utils.UnixTime2DateTime(paymentInfo.LastPayDate, true).ToString("yyyy-MM");
        if (nowMonth != lastMonth) paymentInfo.MonthlyPay = 0;

        // After a month change the total restarts from this payment. Setting LastPayDate to now
        // makes the next check compare against this month.
        paymentInfo.MonthlyPay += paymentNum;
        paymentInfo.LastPayDate = (int)Controller.getInstance().CurrentUnixTime;
    }
}
