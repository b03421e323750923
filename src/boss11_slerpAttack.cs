using System;
using UnityEngine;

/// <summary>
/// Holds the parameters for moving a transform along a curved path from a start point to an end
/// point. The end lies endingDistance back on Z, and the path bends around a center pushed along +Z
/// by a random amount.
/// </summary>
public class boss11_slerpAttack {

    Vector3 startingPoint; // 開始点
    Vector3 endingPoint;   // 終了点

    Vector3 angleVector;
    float angle;

    float endingDistance; // 開始点から終了点までの距離

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public boss11_slerpAttack(float distacne) {

        endingDistance = distacne;

        // The offset is random between distance/1.6 and distance*1.4; for example, a distance of 8
        // gives 5 to 11.2.
        angle = UnityEngine.Random.Range(endingDistance/1.6f, endingDistance*1.4f);
    }

    /// <summary>
    /// 直線補間移動をするパラメータをセットする関数
    /// </summary>
    /// <param name="sx">開始位置x</param>
    /// <param name="ex">終了位置x</param>
    /// <param name="height">高さ</param>
    public void SetSlerpParameter(float sx, float ex, float height) {

        startingPoint = new Vector3(sx, height, 0f);
        endingPoint = new Vector3(ex, height, -endingDistance);

        angleVector = new Vector3(0f, 0f, angle);
    }

    public void SlerpAttack(Transform effect, float per) {

        // SetSlerpParameter must run first. Slerp blends the start and end vectors relative to the
        // center, so per 0 gives the start and per 1 the end. Example: sx -2, ex 2, height 1,
        // distance 8 and angle 6 place the center at (0, 1, 2).
        var center = (startingPoint+endingPoint) / 2f;
        center += angleVector;

        var relStPos = startingPoint - center;
        var relEdPos = endingPoint - center;

        effect.localPosition = Vector3.Slerp(relStPos, relEdPos, per);
        effect.localPosition += center;
    }
}
