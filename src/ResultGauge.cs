/*
 * Wraps a progress bar so a result gauge can be tweened with iTween. StartAnimation tweens from
 * the bar's current value to the target, UpdateHandler writes each step back into the bar, and
 * CompleteHandler raises isAnimationEnd for callers that poll it.
 */
using UnityEngine;

/// <summary>
/// リザルトのゲージ表示
/// </summary>
public class ResultGauge : MonoBehaviour
{
	/// <summary>
	/// 現在の値
	/// </summary>
	public float Value { get { return ProgressBar.value; } set { ProgressBar.value = value; } }

	/// <summary>
	/// ゲージ演出を開始する
	/// </summary>
	public void StartAnimation(float to, float duration)
	{
		isAnimationEnd = false;
		var args = iTween.Hash(
			"from", ProgressBar.value,
			"to", to,
			"time", duration,
			"onupdate", "UpdateHandler",
			"oncomplete", "CompleteHandler");
		iTween.ValueTo(gameObject, args);
	}

	/// <summary>
	/// ゲージの演出が終了しているか
	/// </summary>
	public bool isAnimationEnd { get; private set; }

	void Awake()
	{
		isAnimationEnd = false;
	}

	void UpdateHandler(float value)
	{
		ProgressBar.value = value;
	}

	void CompleteHandler()
	{
		isAnimationEnd = true;
	}

	UIProgressBar ProgressBar { get { return m_ProgressBar; } }
	[SerializeField]
	UIProgressBar m_ProgressBar;
}
