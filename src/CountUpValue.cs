using UnityEngine;

using System;

/// <summary>
/// カウントアップを行う数値ラベル
/// </summary>
public class CountUpValue : MonoBehaviour
{
	/// <summary>
	/// 表示対象ラベルUI
	/// </summary>
	[SerializeField]
	UILabel m_TargetLabel;
	
	/// <summary>
	/// 表示値
	/// </summary>
	[SerializeField]
	int m_Value;

	/// <summary>
	/// 数値
	/// </summary>
	public int Value
	{
		get
		{
			return m_Value;
		}

		set
		{
			m_Value = value;
			TargetLabel.text = FormatValue(m_Value);
		}
	}

	/// <summary>
	/// カウントアップ開始
	/// </summary>
	/// <param name="valueTo">終点の値</param>
	/// <param name="duration">カウントアップ完了時間（秒）</param>
	public void StartAnimation(int valueTo, float duration, float delay = 0f)
	{
		// The target label must reach the end value through UpdateHandler and CompleteHandler,
		// which iTween calls by name on this GameObject.
		IsAnimationEnd = false;
		var settings = iTween.Hash(
			"from", Value,
			"to", valueTo,
			"time", duration,
			"delay", delay,
			"onupdate", "UpdateHandler",
			"oncomplete", "CompleteHandler");
		iTween.ValueTo(this.gameObject, settings);
	}

	/// <summary>
	/// アニメーションが終了したか
	/// </summary>
	public bool IsAnimationEnd { get; private set; }

	/// <summary>
	/// ターゲットラベル
	/// </summary>
	public UILabel TargetLabel
	{
		get
		{
			if (m_TargetLabel  != null)
			{
				return m_TargetLabel;
			}

			// If no label is set, one on this GameObject is used, and one is added when there is
			// none.
			m_TargetLabel = GetComponent<UILabel>();
			if (m_TargetLabel != null)
			{
				return m_TargetLabel;
			}

			m_TargetLabel = this.gameObject.AddComponent<UILabel>();
			return m_TargetLabel;
		}

		set
		{
			m_TargetLabel = value;
		}
	}

	/// 数値表示フォーマッタ
	/// <param name="value">数値</param>
	public Func<int, string> Formatter { get; set; }

	/// <summary>
	/// 値を表示文字列に変換する
	/// </summary>
	/// <param name="value">值</param>
	/// <returns>表示に用いる文字列</returns>
	string FormatValue(int value)
	{
		if (Formatter != null)
		{
			return Formatter(value);
		}

		return FormatValueImpl(value);
	}

	/// <summary>
	/// 数値を文字列化する
	/// </summary>
	/// <param name="value">数値</param>
	/// <returns>文字列化した値</returns>
	protected virtual string FormatValueImpl(int value)
	{
		return value.ToString();
	}

	/// <summary>
	/// アニメーションの更新処理
	/// </summary>
	/// <param name="t">更新時間</param>
	protected virtual void OnUpdateValue(float t)
	{
		// Rounds up, so the label reaches the end value and never shows a lower number, e.g. 99.2
		// shows 100.
		Value = Mathf.CeilToInt(t);
	}

	/// <summary>
	/// アニメーションの完了通知
	/// </summary>
	protected virtual void OnCompleteValue()
	{
		IsAnimationEnd = true;
	}

	/// <summary>
	/// プレビュー可能なように初期化する
	/// </summary>
	void Start()
	{
		// Shows the serialized value on start so the label is correct before any animation.
		Value = m_Value;
	}

	/// <summary>
	/// アニメーション更新コールバック
	/// </summary>
	void UpdateHandler(float t)
	{
		OnUpdateValue(t);
	}

	/// <summary>
	/// アニメーション完了コールバック
	/// </summary>
	void CompleteHandler()
	{
		OnCompleteValue();
		// Set again after the virtual call, so an override of OnCompleteValue cannot leave the
		// animation unfinished.
		IsAnimationEnd = true;
	}
}
