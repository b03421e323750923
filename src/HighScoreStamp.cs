/*
 * Plays a stamp animation and reports when every tween in it has finished. StartAnimation clears
 * five completion flags and starts the scale, rotation and alpha tweens together. When the scale
 * tween ends, the halo object is activated and the scale-up tween starts; when that ends, the
 * scale-down tween starts. Each tween's finish callback, registered in Start, sets its own flag,
 * and IsAnimationEnd is true only when all five are set.
 */
using UnityEngine;

public class HighScoreStamp : MonoBehaviour
{
    /// <summary>
    /// 拡大
    /// </summary>
    private TweenScale ScaleTween { get { return m_TweenScale; } }
    [SerializeField]
    TweenScale m_TweenScale = null;


    /// <summary>
    /// 回転
    /// </summary>
    private TweenRotation RotationTween { get { return m_TweenRotation; } }
    [SerializeField]
    TweenRotation m_TweenRotation = null;


    /// <summary>
    /// フェードイン
    /// </summary>
    private TweenAlpha AlphaTween { get { return m_TweenAlpha; } }
    [SerializeField]
    TweenAlpha m_TweenAlpha = null;

    /// <summary>
    /// halo
    /// </summary>
    private TweenRotation RotationHalo { get { return m_TweenHalo; } }
    [SerializeField]
    TweenRotation m_TweenHalo = null;
    
    /// <summary>
    /// ひと拡大
    /// </summary>
    private TweenScale ScaleUpTween { get { return m_ScaleUp; } }
    [SerializeField]
    TweenScale m_ScaleUp = null;
    
    /// <summary>
    /// ひと縮小
    /// </summary>
    private TweenScale ScaleDownTween { get { return m_ScaleDown; } }
    [SerializeField]
    TweenScale m_ScaleDown = null;
    
    
    /// <summary>
    /// スプライト
    /// </summary>
    UISprite Sprite { get; set; }

    /// <summary>
    /// アニメ開始
    /// </summary>
    public void StartAnimation()
    {
        IsAnimationEnd = false;

        ScaleTween.PlayForward();
        RotationTween.PlayForward();
        AlphaTween.PlayForward();
    }

    /// <summary>
    /// アニメ終了したかどうか
    /// </summary>
    public bool IsAnimationEnd
    {
        get
        {
            if( !IsRotationTweenEnd ) return false;
            if( !IsScaleTweenEnd ) return false;
            if( !IsAlphaTweenEnd ) return false;
            if( !IsScaleUpEnd ) return false;
            if( !IsScaleDownEnd ) return false;
            return true;
        }

        // Assigning here writes the same value to all five flags; StartAnimation uses it to reset
        // them to false.
        private set
        {
            IsRotationTweenEnd = value;
            IsScaleTweenEnd = value;
            IsAlphaTweenEnd = value;
            IsScaleDownEnd = value;
            IsScaleUpEnd = value;
        }
    }


    // Use this for initialization
    void Start()
    {
        Sprite = GetComponent<UISprite>();
        // The sprite starts fully transparent, so nothing shows before the alpha tween runs.
        Sprite.alpha = 0.0f;

        // The finish callbacks are registered only here, so a tween that finishes before Start has
        // run never sets its flag and IsAnimationEnd stays false.
        ScaleTween.AddOnFinished(new EventDelegate(OnScaleTweenEnd));
        RotationTween.AddOnFinished(new EventDelegate(OnRotationTweenEnd));
        AlphaTween.AddOnFinished(new EventDelegate(OnAlphaTweenEnd));
        ScaleUpTween.AddOnFinished(new EventDelegate(OnScaleUpEnd));
        ScaleDownTween.AddOnFinished(new EventDelegate(OnScaleDownEnd));

    }


    /// <summary>
    /// サイズ拡大トゥイーンが終わったかどうか
    /// </summary>
    private bool IsScaleTweenEnd { get; set; }

    void OnScaleTweenEnd()
    {
        IsScaleTweenEnd = true;

        // The halo only appears after the first scale tween, and its rotation is not one of the
        // awaited flags.
        RotationHalo.gameObject.SetActive(true);
        ScaleUpTween.PlayForward();
    }

    /// <summary>
    /// 回転トゥイーンが終わったかどうか
    /// </summary>
    private bool IsRotationTweenEnd { get; set; }

    void OnRotationTweenEnd()
    {
        IsRotationTweenEnd = true;
    }

    /// <summary>
    /// 徐々に表示トゥイーンが終わったかどうか
    /// </summary>
    private bool IsAlphaTweenEnd { get; set; }

    void OnAlphaTweenEnd()
    {
        IsAlphaTweenEnd = true;
    }

    /// <summary>
    /// アップ終わった
    /// </summary>
    private bool IsScaleUpEnd { get; set; }
    void OnScaleUpEnd()
    {
        IsScaleUpEnd = true;

        // Scale-down is chained from scale-up, so IsScaleDownEnd is always the last of the two to
        // be set.
        ScaleDownTween.PlayForward();
    }

    /// <summary>
    /// ダウン終わった
    /// </summary>
    private bool IsScaleDownEnd { get; set; }
    void OnScaleDownEnd()
    {
        IsScaleDownEnd = true;
    }
}
