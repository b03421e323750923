/*
 * Displays an integer in a UI label and can count it toward a target with iTween. Every write to
 * Value rewrites the label in the chosen format at once, so the animation works by feeding
 * rounded-up tween values into Value frame by frame. IsAnimationEnd is cleared when an animation
 * starts and set when iTween calls CompleteHandler.
 */
using UnityEngine;
using System;
using System.Collections;

public class LabelCounter : MonoBehaviour
{
    /// <summary>
    /// 表示フォーマット
    /// </summary>
    public enum Format
    {
        Normal,

        Distance,
        
        Score,
    }

    public Format DisplayFormat
    {
        get { return m_DisplayFormat; }
        set { m_DisplayFormat = value; }
    }


    [SerializeField]
    Format m_DisplayFormat = Format.Normal;

    [SerializeField]
    UILabel m_TargetLabel = null;

    private int m_Value;


    /// <summary>
    /// 表示ラベル
    /// </summary>
    UILabel TargetLabel { get { return m_TargetLabel; } }

    /// <summary>
    /// 値
    /// </summary>
    public int Value
    {
        get { return m_Value; }
        set
        {
            m_Value = value;

            SetValue(m_Value);
        }
    }

    /// <summary>
    /// 値を反映させる
    /// </summary>
    /// <param name="value"></param>
    void SetValue(int value)
    {
        switch (DisplayFormat)
        {
            case Format.Normal:
                TargetLabel.text = value.ToString();
                break;

            case Format.Distance:
                // The value is grouped by thousands in the current culture with at least one
                // digit; for example, 12345 becomes 12,345m where commas group digits, and 0
                // becomes 0m.
                TargetLabel.text = value.ToString("#,0") + "m";
                break;

            case Format.Score:
                TargetLabel.text = value.ToString();
                break;

            default:
                // An undefined Format value makes every write to Value throw.
                throw new ArgumentOutOfRangeException("DisplayFormat");
        }
    }

    /// <summary>
    /// 指定値までアニメーションする
    /// </summary>
    /// <param name="to"></param>
    public void StartAnimation(int to, float duration)
    {
        IsAnimationEnd = false;
        Hashtable hash = iTween.Hash();

        // The animation starts from the current Value, so a new count continues from whatever is
        // shown.
        hash.Add("from", Value);
        hash.Add("to", to);
        hash.Add("time", duration);
        // iTween finds these handlers by method name on this game object.
        hash.Add("onupdate", "UpdateHandler");
        hash.Add("oncomplete", "CompleteHandler");

        iTween.ValueTo(this.gameObject, hash);
    }
    /// <summary>
    /// アニメーションが終わったかどうか
    /// </summary>
    public bool IsAnimationEnd { get; private set; }

    void UpdateHandler(float value)
    {
        // Rounding up keeps a countdown at or above its target while it runs; for example, 69.2 on
        // the way from 100 to 69 displays 70.
        Value = Mathf.CeilToInt(value);
    }
    void CompleteHandler()
    {
        IsAnimationEnd = true;
    }
}
