/*
 * Displays a player's name, level and experience progress; setting Name, Level or Exp writes
 * straight to the UI. StartAnimation stores the target level, progress and duration, then runs
 * AnimationRoutine. The routine tweens the experience bar through the UpdateHandler and
 * CompleteHandler callbacks, counts the level label up, and shows the level-up display if the
 * level rises. It sets IsAnimationEnd once every part has finished and a closing delay has passed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユーザー情報（名前・レベル・経験値）を管理するよ～
/// </summary>
public class UserInfo : MonoBehaviour
{

    #region Properties

    /// <summary>プレイヤーの名前</summary>
    public string Name
    {
        get { return m_Name; }
        set
        {
            m_Name = value;
            SetNameUI(m_Name);
        }
    }
    private string m_Name;

    /// <summary>プレイヤーのレベル</summary>
    public int Level
    {
        get { return m_LevelValue; }
        set
        {
            m_LevelValue = value;
            SetLevelUI(m_LevelValue);
        }
    }
    private int m_LevelValue;
    /// <summary>現在のレベルの経験値の進捗。</summary>
    public float Exp
    {
        get { return m_ExpValue; }
        set
        {
            m_ExpValue = value;
            SetExpUI(m_ExpValue);
        }
    }
    private float m_ExpValue;
    #endregion

    #region Flyweights

    [SerializeField]
    private UILabel m_NameUi;
    [SerializeField]
    private CountUpValue m_LevelUi;
    [SerializeField]
    private UIProgressBar m_ExpBar;
    [SerializeField]
    private LevelUpDirect m_LevelUpUi;

    private UILabel NameUi
    {
        get { return m_NameUi; }
    }

    private CountUpValue LevelUi
    {
        get { return m_LevelUi; }
    }

    private UIProgressBar ExpBar
    {
        get { return m_ExpBar; }
    }

    private LevelUpDirect LevelUpUi
    {
        get { return m_LevelUpUi; }
    }

    #endregion

    #region Methods

    public void StartAnimation(int levelTo, float expTo, float duration)
    {
        LevelTo = levelTo;
        ExpTo = expTo;
        Duration = duration;
        // Pause before and after the animation; AnimationRoutine drops it to 0 when the duration
        // is 0 or less.
        AnimationDelay = 0.25f;

        IsAnimationEnd = false;

        StartCoroutine(AnimationRoutine());
    }

    #endregion

    #region Properties For Animation

    public bool IsAnimationEnd { get; private set; }
    private int LevelTo { get; set; }
    private float ExpTo { get; set; }
    private float Duration { get; set; }
    private float AnimationDelay { get; set; }

    #endregion

    #region Routine
    IEnumerator AnimationRoutine()
    {
        if (Duration <= 0) { AnimationDelay = 0f; }
        yield return new WaitForSeconds(AnimationDelay);


        IsExpAnimationEnd = false;

        float time = CalcExpBarTime(Duration);

        // The target spans whole levels: going from level 3 at 0.4 to level 5 at 0.2 gives to =
        // 2.2. The tweened value passes 1 twice, and UpdateHandler wraps it back into 0 to 1.
        float to = (LevelTo - Level) + ExpTo;

        // The callbacks are named as strings, so renaming UpdateHandler or CompleteHandler breaks
        // the tween callbacks.
        var args = iTween.Hash("from", ExpBar.value, "to", to, "time", time, "onupdate", "UpdateHandler", "oncomplete", "CompleteHandler");
        iTween.ValueTo(gameObject, args);
        LevelUi.StartAnimation(LevelTo, Duration, 0f);
        // Level is never changed by this routine, so IsLevelUp still compares against the level
        // from before the animation.
        if (IsLevelUp)
        {
            LevelUpUi.gameObject.SetActive(true);
            LevelUpUi.StartAnimation();
            SingletonMonoBehaviour<SoundManager>.Instance.Play(205, SoundManager.Port.Boss, 0, 100);
        }
		
		// スキップ演出でなければカウントアップアニメーション中のSE再生
		if( IsAllAnimationEnd()==false ){
			CountupSEPlayer();
			while( IsAllAnimationEnd()==false ){
				yield return null;
			}
		}



        yield return new WaitForSeconds(AnimationDelay);
        IsAnimationEnd = true;
    }

    //カウントアップアニメーションのSE再生
	float CountupSETime;
	float CountupSETimeMax = 0.13f;
	void CountupSEPlayer()
	{
		// Plays only while the bar still has to rise and the duration is positive. The countdown
		// starts at 0, so the first call plays sound 208.
		if( ( ExpTo-ExpBar.value )>0 && Duration>0 )
		{
			CountupSETime -= Time.deltaTime;
			if (CountupSETime <= 0)
			{
				CountupSETime = CountupSETimeMax;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayLoop(208, SoundManager.Port.Effect, 0, 100);
			}
		}
	}

    #endregion

    #region Implements

    private bool IsLevelUp
    {
        get { return LevelTo > Level; }
    }

    bool IsExpAnimationEnd { get; set; }
    #endregion

    #region Private Methodss

    /// <summary>
    /// Expバーのアニメーションにかかる時間を計算する
    /// Expバーのアニメーションはレベルアップしないならdurationと同じ時間
    /// レベルアップする場合はdurationの半分以下にはならない時間になる
    /// </summary>
    private float CalcExpBarTime(float maxSec)
    {
        if (maxSec <= 0) { return 0; }

        // The time scales with the bar's move within the current level, clamped between half and
        // all of maxSec. With maxSec 1, moving from 0.2 to 0.5 gives 0.3, clamped up to 0.5. A
        // level-up from 0.4 to 0.2 gives -0.2, which also becomes 0.5.
        float delta = ExpTo - ExpBar.value;
        var value = delta * maxSec;

        return Mathf.Clamp(value, maxSec * 0.5f, maxSec);
    }

    bool IsAllAnimationEnd()
    {
        // The bar and the level label must both finish. The level-up display is waited for only
        // when the level rose and the duration is positive.
        if (IsExpAnimationEnd == false) { return false; }
        if (LevelUi.IsAnimationEnd == false) { return false; }
        if (IsLevelUp == false) { return true; }
        if (Duration <= 0) { return true; }
        if (LevelUpUi.IsAnimationEnd == false) { return false; }

        return true;
    }
    #endregion

    void UpdateHandler(float t)
    {
        // Keeps only the fractional part, so the bar refills after each level: t = 2.3 shows 0.3.
        float n = t - Mathf.Floor(t);
        ExpBar.value = n;
    }

    void CompleteHandler()
    {
        IsExpAnimationEnd = true;
        // Stops the looping count-up sound started by CountupSEPlayer.
        SingletonMonoBehaviour<SoundManager>.Instance.Stop(208);
    }

    #region UI Setter

    void SetNameUI(string name)
    {
        NameUi.text = name;
    }

    void SetLevelUI(int level)
    {
        LevelUi.Value = level;
    }

    void SetExpUI(float exp)
    {
        ExpBar.value = exp;
    }

    #endregion

}
