/*
 * Shows the cat's luck, the partner's luck and their total beside a character icon and a pet icon.
 * Setup fills the three labels and starts both icon loads, then reports setup as finished when
 * both are loaded or after about three seconds. ShowContentImpl advances one step per call: Begin
 * clears isShowContentEnd, WaitInfoAnimEnd passes straight through, and NotifyEnd sets it. As a
 * result, content ends on the third call, and later calls do nothing.
 */
using UnityEngine;
using System.Collections;

public class LuckDispFrame : FrameBase
{

    /// <summary>
    /// ネコアイコンローダ
    /// </summary>
    Icon.Icon IconLoader
    {
        get { return m_IconLoader; }
    }
    /// <summary>
    /// トリアイコンローダー
    /// </summary>
    Icon.Icon ToriIconLoader
    {
        get { return m_ToriIconLoader; }
    }

    /// <summary>
    /// ネコ運
    /// </summary>
    string LuckNeko
    {
        get { return m_Luck.text; }
        set { m_Luck.text = value; }
    }

    /// <summary>
    /// トリ運
    /// </summary>
    string LuckTori
    {
        get { return m_LuckTori.text; }
        set { m_LuckTori.text = value; }
    }

    /// <summary>
    /// 運合計
    /// </summary>
    string LuckSum
    {
        get { return m_LuckSum.text; }
        set { m_LuckSum.text = value; }
    }
    [SerializeField]
    Icon.Icon m_IconLoader = null;


    [SerializeField]
    Icon.Icon m_ToriIconLoader = null;


    [SerializeField]
    UILabel m_Luck = null;
    [SerializeField]
    UILabel m_LuckTori = null;
    [SerializeField]
    UILabel m_LuckSum = null;
    public Network.Api.DataModel.MainCharacter NekoData { get; set; }
    public Network.Api.DataModel.SupportCharacter ToriData { get; set; }

    private Step CurStep { get; set; }
    public override void Setup()
    {
        IsSetupEnd = false;

        StartCoroutine(SetupRoutine());
    }

    /// <summary>
    /// スキップ可能かどうか
    /// </summary>
    private bool CanSkip { get; set; }

    protected override void ShowContentImpl(bool skip)
    {
        base.ShowContentImpl(skip);

        CanSkip = skip;

        switch (CurStep)
        {
        //----------------------------------------------------
        case Step.Begin:
            UpdateBegin();
        break;

        //----------------------------------------------------
        case Step.WaitInfoAnimEnd:
            // This step does no waiting; it only moves on at the next call.
            StepOne();
        break;

        //----------------------------------------------------
        case Step.NotifyEnd:
            UpdateNotifyEnd();
        break;

        //----------------------------------------------------
        case Step.End:
        break;
        }

    }

    /// <summary>
    /// Begin only clears the ended flag, so the owner keeps calling until NotifyEnd sets it.
    /// </summary>
    void UpdateBegin()
    {
        isShowContentEnd = false;
        StepOne();
    }

    private float CalcAnimationSec(bool skip)
    {
        if( skip ) return 1.0f;
        return 3.0f;
    }

    void UpdateNotifyEnd()
    {
        isShowContentEnd = true;

        StepOne();
    }


    private void StepOne()
    {
        // The step is incremented through its int value, so the enum declaration order is the
        // sequence.
        int tmpStep = (int)CurStep + 1;
        CurStep = (Step)tmpStep;
    }


    private IEnumerator SetupRoutine()
    {
        // NekoData and ToriData must be assigned before Setup. The cat figure comes from NekoData,
        // while the partner and total figures come from the user data singleton rather than from
        // ToriData.
        LuckNeko = NekoData.luck.ToString();
        LuckTori = SingletonBase<Data.UserData>.Instance.BestPatnerLuck.ToString();
        LuckSum = SingletonBase<Data.UserData>.Instance.Luck.ToString();

        IconLoader.Initialize(Icon.Category.Character, NekoData.SeriesId, Icon.Size.S, 75);
        ToriIconLoader.Initialize(Icon.Category.Pet, ToriData.support_character_id, Icon.Size.S, 75);
        
        // The timeout covers both loads together; if either is still loading after about three
        // seconds, setup reports finished anyway.
        float timer = 3.0f;
        while( IconLoader.Loading ||
               ToriIconLoader.Loading )
        {
            timer -= Time.deltaTime;
            if( timer < 0.0f )
            {
                IsSetupEnd = true;
                yield break;
            }
            yield return null;
        }

        IsSetupEnd = true;
    }

    private enum Step
    {
        Begin,//始まる
        
        WaitInfoAnimEnd,//情報欄デカくなり＆運小さくなるアニメ終了待ち
        
        NotifyEnd,//終了した
        
        End,
    }
}
