using UnityEngine;

/// <summary>
/// HPゲージ
/// </summary>
public class HealthHeartController : MonoBehaviour {

    /// <summary>最大値</summary>
    const int maxValue = 10;

    UISlider heartGauge;
    int heartMax;

    float bodyScale;
    // 0:Normal / 1:Yellow / 2:Alert / 3:None
    int step;
    float iconTimer;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake () {

        heartGauge = GetComponent<UISlider>();

        Initialize (maxValue);
    }

    public void Initialize(int max)
    {
        heartMax = max;
        // Passes the maximum as the current health, so the gauge starts full.
        SetHealthRatio(heartMax);
    }

    /// <summary>
    /// ★UIに状態を反映させる
    /// </summary>
    /// <param name="healh">現在の体力</param>
    public int SetHealthRatio(float healh)
    {
        // Divides by the constant 10, not heartMax, so the max passed to Initialize does not
        // change the scale.
        heartGauge.value = healh / maxValue;
        return step;
    }
}
