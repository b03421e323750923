/*
 * Moves a Vector3 from one point to another over timeTo seconds, using a sine ease-out with
 * spherical interpolation. Transit(ref position) is called once per frame until the time is used
 * up.
 */
using UnityEngine;

/// <summary>
/// 線形補間を使用して指定座標へ遷移する処理に使用するステータス //
/// </summary>
public class TransitStatus
{
    private bool flag;
    private Vector3 to, from;
    private float timeTo;
    private float time;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TransitStatus (ref Vector3 to, ref Vector3 from, float timeTo) {
        flag = true;
        this.to = to;
        this.from = from;
        time = 0.0f;
        this.timeTo = timeTo;
    }

    /// <summary>
    /// この遷移処理が立ち上がってから経過した時間
    /// </summary>
    public float Time{ get{ return time;} }

    /// <summary>
    /// 線形補間によって遷移する座標を算出する //
    /// </summary>
    private Vector3 Transit() {
        // Sine ease-out: at half the time the ratio is sin(45°) ≈ 0.707, so most of the movement
        // happens early.
        float ratio1 = Mathf.Sin(time / timeTo * Mathf.PI / 2);
        Vector3 ret = Vector3.Slerp(from, to, ratio1);
        // Time advances after sampling, so the first call returns from exactly.
        this.time += UnityEngine.Time.deltaTime;
        return ret;
    }

    /// <summary>
    /// 遷移  //
    /// </summary>
    public void Transit( ref Vector3 position ) {
        if ( flag == true ) {
            position = this.Transit();
            flag = this.JudgeTiming();
        }
    }

    /// <summary>
    /// タイミングを判断する //
    /// </summary>
    private bool JudgeTiming() {
        if (time >= timeTo) return false;
        return true;
    }


} // end class TransitStatus
