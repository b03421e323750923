/*
 * Chooses and shows at most one guide balloon. Show calls setGuidTweetData, which sorts the master
 * entries by priority and id, skips ids in the saved history and copies the first entry whose
 * condition holds into param. Show then loads the balloon prefab for that entry's balloon type and
 * passes param to GuidTweet with a 1.5-second delay. Taps return through callbackOnClick, which
 * raises ChangeSceneRequest for linked entries. Money and jewel entries are written to history as
 * soon as they are shown; other entries are written through saveGuidTweetHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network.Api.DataModel;

public class GuidTweetManager : MonoBehaviour
{
    /// <summary>
    /// Minimum run gap between movie prompts. Example: last shown at run 12, so at TotalRun 16 the
    /// gap is 4 and the entry is skipped; at 17 it passes.
    /// </summary>
    private const int gameMainMovieRotationRunNum = 5; //指定のラン数ごとにメイン歌ムービー放映

    /// <summary>
    /// Loaded once in Awake and re-sorted in place on every Show.
    /// </summary>
    private List<Data.GuidTweetData> guidTweetDatas;

    [SerializeField]
    private GameObject guidTweetPosObject;

    [SerializeField]
    private GameObject guidTweetArrowPosObject;

    private GameObject guidTweetObject;
    private GameObject guidTweetArrowObject;

    public System.Action<string> ChangeSceneRequest = (string linkTo) => {};

    //勧誘中のメッセージ情報
    public GuidTweetParameter param;

    private void Awake()
    {
        guidTweetDatas = SingletonBase<Data.MasterData>.Instance.GetGuidTweetDatas();
    }

    public void Show()
    {
        setGuidTweetData();

        // An Id of -1 means no entry qualified, and any earlier balloon is left as it was.
        // Otherwise the earlier balloon is destroyed before the new one is made.
        if (param.Id >= 0)
        {
            UnityEngine.Debug.Log("guidTweetId: " + param.Id);

            Destroy(guidTweetObject);
            guidTweetObject = getBalloonObject(param.BalloonType);
            GuidTweet guidTweet = guidTweetObject.GetComponent<GuidTweet>();
            // A time of 0 means the balloon stays until it is replaced.
            guidTweet.SetMessage(param, callbackOnClick, 0, 1.5f);

            if (param.ConditionType == UIDef.GuidTweetConditionType.MoneyNumUnder ||
                param.ConditionType == UIDef.GuidTweetConditionType.JewelNumUnder)
            {
                SingletonMonoBehaviour<SaveDataManager>.Instance.SaveGuidTweetHistory(param.Id);
            }
        }
    }

    private GameObject getBalloonObject(int balloonId)
    {
        // The balloon id is formatted with two digits, so type 3 loads "balloon_03".
        GameObject prefab = Resources.Load<GameObject>("GamePrefabs/UIs/GameMain/balloon_" + balloonId.ToString("00"));
        prefab = GameObject.Instantiate(prefab) as GameObject;
        prefab.transform.SetParent(guidTweetPosObject.transform, false);
        return prefab;
    }

    private GameObject getArrowObject()
    {
        GameObject prefab = Resources.Load<GameObject>("GamePrefabs/UIs/GameMain/tweetArrow");
        prefab = GameObject.Instantiate(prefab) as GameObject;
        prefab.transform.SetParent(guidTweetArrowPosObject.transform, false);
        return prefab;
    }

    private void callbackOnClick()
    {
        // Clicks are ignored while the controller is locked, and also for Id 0 or below, so an
        // entry with id 0 never triggers its link.
        if (Controller.getInstance().is_lock) return;

        if (param.Id <= 0)
        {
            return;
        }

        switch (param.type)
        {
            case GuidTweetParameter.ActionType.ChangeScene:
                ChangeSceneRequest(param.LinkTo);
                break;
        }
    }

    /// <summary>
    /// Records the current entry so later Show calls skip it. Nothing is saved when no entry is
    /// selected.
    /// </summary>
    public void saveGuidTweetHistory()
    {
        if (param.Id <= 0)
            return;

        SingletonMonoBehaviour<SaveDataManager>.Instance.SaveGuidTweetHistory(param.Id);
    }

    private void setGuidTweetData()
    {
        // Reset to -1 on every call, so a run where nothing matches leaves Id at -1 for Show.
        param = new GuidTweetParameter();
        param.Id = -1;

        Data.UserData userData = SingletonBase<Data.UserData>.Instance;

        //履歴取得
        List<int> guidTweetIds = SingletonMonoBehaviour<SaveDataManager>.Instance.LoadGuidTweetHistory();

        //ガチャ回数取得
        int summonNum1 = DataUtil.getSummonPlayNum((int)Network.Api.DataModel.Summon.SummonType.ONE_KIND);
        int summonNum2 = DataUtil.getSummonPlayNum((int)Network.Api.DataModel.Summon.SummonType.ONE_TIME_ONLY);
        int summonNum3 = DataUtil.getSummonPlayNum((int)Network.Api.DataModel.Summon.SummonType.ANY_TIME);

        //新にゃんこ数の計算
        List<global::Network.Api.DataModel.MainCharacter> mainCharacters = userData.NyankoList;
        int newNyankoNum = 0;
        foreach(global::Network.Api.DataModel.MainCharacter newNya in mainCharacters)
        {
            if (newNya.is_new)
            {
                newNyankoNum++;
            }
        }

        //優先度順にソート
        guidTweetDatas.Sort((x, y) =>
        {
            var order = x.priority - y.priority;
            return order == 0 ? x.id - y.id : order;
        });

        foreach (Data.GuidTweetData data in guidTweetDatas)
        {
            //履歴にあるものは除外
            if (guidTweetIds.Contains(data.id))
                continue;

            switch (data.ConditionType)
            {
                case UIDef.GuidTweetConditionType.IsMovieActive:
                    // If bit 128 of tutorial_progress is clear, none of the movie checks run and
                    // the entry qualifies. If it is set, the entry needs at least one run, an
                    // active MovieManager and enough runs since the last recorded show.
                    if ((SingletonBase<Data.UserData>.Instance.UserParam.tutorial_progress & 128) != 0)    // ENDチュートリアル完了済みなら
                    {
                        if (SingletonBase<Data.UserData>.Instance.AchievementData.TotalRun == 0)
                        {
                            continue;
                        }

                        if (!Controller.getInstance().MovieManager.IsActive())
                        {
                            continue;
                        }

                        int lastShow = SingletonMonoBehaviour<SaveDataManager>.Instance.GetSetting(SaveDataSetting.Type.LastPlacementShow);

                        // A stored value of 0 or less skips the run-gap test.
                        if (lastShow > 0)
                        {
                            if (SingletonBase<Data.UserData>.Instance.AchievementData.TotalRun - lastShow < gameMainMovieRotationRunNum)
                            {
                                continue;
                            }
                        }
                    }
                    break;
                case UIDef.GuidTweetConditionType.ReportAchievementNumOver:
                    // "Over" conditions pass when the value is at least condition_value. The money
                    // and jewel "Under" conditions pass when the value is at most condition_value,
                    // so money 500 against 500 passes.
                    if (SingletonBase<Data.UserData>.Instance.AchievementData.GetIsReportAchievementNum() < data.condition_value)
                        continue;
                    break;
                case UIDef.GuidTweetConditionType.SummonNumOver:
                    // The three summon types are added together before the comparison.
                    if (summonNum1 + summonNum2 + summonNum3 < data.condition_value)
                    {
                        continue;
                    }
                    break;
                case UIDef.GuidTweetConditionType.IsNewNyankoNumOver:
                    if (newNyankoNum < data.condition_value)
                    {
                        continue;
                    }
                    break;
                case UIDef.GuidTweetConditionType.IsPlayRunGame:
                    if (!Controller.getInstance().GameData.isPlayedRungame)
                    {
                        continue;
                    }
                    break;
                case UIDef.GuidTweetConditionType.MoneyNumUnder:
                    if (SingletonBase<Data.UserData>.Instance.Money > data.condition_value)
                        continue;
                    break;
                case UIDef.GuidTweetConditionType.JewelNumUnder:
                    if (SingletonBase<Data.UserData>.Instance.Jewel > data.condition_value)
                        continue;
                    break;
            }

            // The first qualifying entry in sort order wins; the break ends the search.
            param.Id = data.id;
            param.LinkTo = data.link_to;

            // Empty when the entry has no text data. GuidTweet then hides the balloon.
            param.Text = createTweetText(data.id, data.text);

            param.ConditionType = data.ConditionType;

            if (!string.IsNullOrEmpty(param.LinkTo))
            {
                param.type = GuidTweetParameter.ActionType.ChangeScene;
            }
            else
            {
                param.type = GuidTweetParameter.ActionType.None;
            }

            param.BalloonType = data.balloon_type;
            break;
        }
    }

    private string createTweetText(int id, string text)
    {
        Data.GuidTweetTextData textData = SingletonBase<Data.MasterData>.Instance.GetGuidTweetTextData(id);
        if (textData == null)
            return string.Empty;

        // The prefix, the entry text and the suffix are joined, then every "<br>" becomes the
        // platform newline.
        string resultText = textData.text_before + text + textData.text_after;
        resultText = resultText.Replace("<br>", Environment.NewLine);
        return resultText;
    }

}
