/*
 * Animates a label's number from a start value to an end value, either linearly over a fixed time
 * or at an accelerating speed up to a maximum. Callers set the range with ResetParameter and then
 * call Activate; Update advances the count while Active and returns to Idle once the end value is
 * reached. A looping sound plays during the count, and ForceEnd moves straight to the end value.
 */
using UnityEngine;

public class UILabelCountController : MonoBehaviour {

  private enum Phase {
    Idle,
    Active,
  }

  [Tooltip("固定秒数カウント")]
  public bool isFixedSecondCount = true;

  [Tooltip("カウントアップ秒数(s)")]
  public float countUpSecond = 3f;

  [Tooltip("カウントアップ初速度(num/s)")]
  public float countUpInitSpeed = 100f;

  [Tooltip("カウントアップ最大速度(num/s)")]
  public float countUpMaxSpeed = 1000f;

  [Tooltip("カウントアップ加速度(num/ss)")]
  public float countUpAccel = 100f;

  [Tooltip("ラベル表示フォーマット(string.Format()参照)")]
  public string labelFormat = "{0:n0}";

  private UILabel       label;
  private AudioSource   audioSource;

  private float         countStart;
  private float         countEnd;
  private float         currentCount;
  private float         countUpSpeed;
  private float         currentSecond;
  private bool          isCountUp;
  private bool          isForceEnd = false;

  private Phase         phase = Phase.Idle;


  public bool IsIdle {
    get { return phase == Phase.Idle; }
  }


  private void Awake() {
    label      = this.GetComponent<UILabel>();
    audioSource = this.GetComponent<AudioSource>();
  }

  private void Update() {
    switch (phase) {
    case Phase.Idle:
      break;

    case Phase.Active:
      if (this.updateActive()) {
        phase = Phase.Idle;
      }
      break;
    }
  }


  /// <summary>
  /// Clears the forced-end flag, so a ForceEnd from an earlier run does not carry over. The
  /// direction is chosen here: an end below the start counts down.
  /// </summary>
  public void ResetParameter(float end, float start = 0) {
    this.countStart = start;
    this.countEnd = end;
    this.currentCount = start;
    this.isCountUp = (end >= start);
    this.isForceEnd = false;
  }

  public void Activate() {
			// After ForceEnd the time is set to full, so the next frame shows the end value and
			// the sound is never started.
			if (this.isForceEnd)
			{ // ラベルカウントを強制終了させられていたら
				currentSecond = this.countUpSecond;
			}
			else
			{
				countUpSpeed = countUpInitSpeed;
				currentSecond = 0;
				playSE();
			}
    phase = Phase.Active;
  }

	public void ForceEnd()
	{ // 途中でカウントアニメーションを中断する場合は、ここを利用する
		// The phase is left unchanged; if the count is running, the next Update sees the end
		// state, shows the final value and stops the sound.
		this.currentCount = this.countEnd;
		this.currentSecond = this.countUpSecond;
		this.isForceEnd = true;
	}

  private bool updateActive() {
    bool isEnd = false;

    // 状態更新
    if (isFixedSecondCount) {
      isEnd = this.updateActive4FixedSecond();
    }
    else {
      isEnd = this.updateActive4Acceleration();
    }

    label.text = string.Format(labelFormat, currentCount);

    if (isEnd) {
      this.stopSE();
    }

    return isEnd;
  }

  private bool updateActive4FixedSecond() {
    // Time is capped at countUpSecond, so progress never goes past 1.
    currentSecond = Mathf.Min(currentSecond + Time.deltaTime, countUpSecond);

    float progress = currentSecond / countUpSecond;

    // Linear blend, e.g. start 0, end 500, countUpSecond 3: after 1.5 s progress is 0.5 and the
    // label shows 250.
    currentCount = countStart * (1f - progress) + countEnd * progress;

    return (progress >= 1.0f);
  }

  private bool updateActive4Acceleration() {
    // With the defaults the speed starts at 100 and rises by 100 each second, reaching the 1000
    // cap after 9 s.
    countUpSpeed += countUpAccel * Time.deltaTime;

    if (countUpSpeed > countUpMaxSpeed) {
      countUpSpeed = countUpMaxSpeed;
    }

    float amount = countUpSpeed * Time.deltaTime;

    currentCount += (isCountUp)? amount : -amount;

    // An overshoot is snapped back to countEnd, so the last frame shows the exact end value.
    if ( (isCountUp && currentCount >= countEnd) ||
        (!isCountUp && currentCount <= countEnd) ) {
      currentCount = countEnd;
      return true;
    }
    
    return false;
  }

  private void playSE() {
    if (audioSource != null) {
      // Looped so the sound lasts for the whole count until stopSE.
      audioSource.loop = true;
      audioSource.Play();
    }
  }

  private void stopSE() {
    if (audioSource != null) {
      audioSource.Stop();
    }
  }
}
