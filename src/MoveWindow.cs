/*
 * Shows the stage progress basket. Awake turns the distance covered into a 0–1 bar value and fills
 * up to two reward icons. MSGCMD_StartMoveAnimation starts a two-second demo that moves the basket
 * between the two castle markers while switching sprites. When the demo ends, ENDMOVEANIM is
 * broadcast to the parent's hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カゴ表示を担当します。
/// </summary>
public class MoveWindow : UIParameterComponentBase
{
    private const float demoTime = 2.0f; // デモアニメの時間

    [SerializeField]
    private UIProgressBar Progress = null;    //カゴ前面イメージ

    [SerializeField]
    private UISprite Kago = null;             //カゴ本体

    private bool isDemo = false;
    private float animeTimer = 0f;
    private float percent;

    //報酬アイテムのアイコン
    [SerializeField]
    private Icon.Icon m_uiSozaiA = null;
    [SerializeField]
    private Icon.Icon m_uiSozaiB = null;

    private Vector3 startPosition = Vector3.zero;       // アニメ開始位置
    private Vector3 endPosition = Vector3.zero;	        // アニメの終端位置

    private void Awake()
    {
        int stageId = SingletonBase<Data.UserData>.Instance.CurrentStageId;
        Data.StageData data = SingletonBase<Data.MasterData>.Instance.GetStageData(stageId);
        // Missing stage data or zero distance gives 0, which avoids a division by zero. Example:
        // 150 covered of 600 gives 0.25.
        if (data != null && data.distance != 0)
        {
            percent = SingletonBase<Data.UserData>.Instance.CurrentStageDistance;
            percent /= data.distance;
        }
        else
        {
            percent = 0;
        }

        if (Progress)
        {
            Progress.value = percent;

            int grade = SingletonBase<Data.UserData>.Instance.GradeId;
            // The icons show the first two entries of this reward list, each only if the list
            // holds it. They are set only when Progress is assigned.
            List<Data.StageRewardData> rewardData = SingletonBase<Data.MasterData>.Instance.GetStageRewardDatas(stageId, 1);
            if (rewardData != null && rewardData.Count >= 1)
            {
                m_uiSozaiA.Initialize(Icon.Category.Item, rewardData[0].reward_value_1, Icon.Size.SS, 10, 0);
            }
            if (rewardData != null && rewardData.Count >= 2)
            {
                m_uiSozaiB.Initialize(Icon.Category.Item, rewardData[1].reward_value_1, Icon.Size.SS, 10, 0);
            }
        }

    }

    private void Update()
    {
        if (isDemo)
        {
            // This local shadows the field and measures demo progress, not stage progress.
            float percent = animeTimer / demoTime;
            Kago.transform.localPosition = Vector3.Lerp(startPosition, endPosition, percent);
            // The sprite switches every 10 percentage points, which is 0.2 s. Percent 0.15 gives
            // 15, showing "nyan_kago"; 0.25 gives 5, showing "nyan_kago2".
            if ((percent * 100 % 20) > 10)
            {
                Kago.spriteName = "nyan_kago";
            }
            else
            {
                Kago.spriteName = "nyan_kago2";
            }

            animeTimer += Time.deltaTime;

            if (animeTimer >= demoTime)
            {
                isDemo = false;
                // DontRequireReceiver lets the broadcast pass without error when no sibling
                // handles it.
                transform.parent.BroadcastMessage(MSGCMD.ENDMOVEANIM, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public override void MSGCMD_StartMoveAnimation()
    {
        // Both ends take y 50, so the basket moves only along X and Z between the castle markers.
        startPosition = transform.FindChild("background/siro_left").localPosition;
        startPosition.y = 50;
        endPosition = transform.FindChild("background/siro_right").localPosition;
        endPosition.y = 50;
        animeTimer = 0;

        isDemo = true;
    }
}
