/*
 * Collects the child sprites whose names contain "gauge_" and uses them as stacked boss HP bars.
 * Initialize chooses how many bars to show from the stage grade. SetSetHealthRatio then shares one
 * health ratio across those bars through fillAmount, and it has no effect until Initialize has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボスのHPゲージを管理する
/// </summary>
public class BossHealthGaugeController : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
    {
        // fill属性のspriteを取ってきたい
        UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

        // sprites内にある、名前にgauge_を含む
        // sprite（fill属性）をgaugesに格納する
        foreach (UISprite sprite in sprites)
        {
            string spritename = sprite.name;
            // Sprites are kept in GetComponentsInChildren order, and that order decides which bar
            // fills and empties first.
            if (spritename.Contains("gauge_"))
            {
                gauges.Add(sprite);
            }
        }
	}

    // ステージ開始時に呼ばれる
    // gradeから表示するゲージ段数を取って、表示させる
    // これ以降はfillAmountを設定して、ゲージの増減をする
    public void Initialize(int grade)
    {
		// ceilは切り上げ
		int activeNum = Mathf.CeilToInt(grade / 2.0f);
		
		// Grade 5 gives ceil(2.5) = 3 bars, and grade 0 is raised to 1. The count never goes above
		// the number of gauge sprites found.
		activeNum = Mathf.Clamp(activeNum, 1, gauges.Count);
        this.activeNum = activeNum;

        for (int i = 0; i < gauges.Count; ++i)
        {
			bool dispFlag = i < activeNum;
            gauges[i].gameObject.SetActive(dispFlag);

            // fillAmountを1に初期化しておく
            gauges[i].fillAmount = 1;
        }
	}

    // 体力の割合を表示中のゲージ段数に振り分けてfillAmountを設定する
    public void SetSetHealthRatio(float ratio)
    {
        // activeNum stays 0 until Initialize has run, so calls made before that do nothing.
        if (activeNum == 0)
        {
            return;
        }

        ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
        float cell = 1.0f / activeNum;

        // Each bar holds one cell of the ratio, with the first bar taking the first cell. With 3
        // bars and ratio 0.5, cell is about 0.333, so bar 0 is 1, bar 1 is 0.1667 / 0.333 = 0.5,
        // and bar 2 is 0.
        for (int i = 0; i < activeNum; ++i)
        {
            float value = 1;
            if (ratio <= 0)
            {
                value = 0.0f;
            }
            else if (ratio < cell)
            {
                value = ratio / cell;
            }
            gauges[i].fillAmount = value;
            ratio -= cell;
        }
    }

	/// <summary>
	/// ゲージのスプライト
	/// </summary>
	List<UISprite> gauges = new List<UISprite>();
    int activeNum = 0;

}
