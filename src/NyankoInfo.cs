/*
 * Shows one character's thumbnail, name label, element, level, experience bar and stats, then
 * animates them from a before state to an after state. The caller sets NyankoSeriesId and
 * BeforeNyanko, runs SetupAsync and waits for IsSetupEnd, then calls StartAnimation with the after
 * data and polls IsAnimationEnd. The experience bar is tweened through iTween, whose OnExpUpdate
 * and OnExpComplete callbacks feed IsAllAnimationEnd together with the count-up widgets.
 */
using UnityEngine;
using System.Collections;
using Network;

/// <summary>
/// ネコの情報を表示する
/// </summary>
public class NyankoInfo : MonoBehaviour
{
	/// <summary>
	/// せ～の演出処理時間
	/// </summary>
	float CountupSETime;
	/// <summary>
	/// せ～の演出処理時間最大値
	/// </summary>
	float CountupSETimeMax = 0.13f;

	/// <summary>
	/// ネキャラIDを指定
	/// </summary>
	public int NyankoSeriesId { get; set; }

	/// <summary>
	/// 変化前のネコの情報
	/// </summary>
	public Network.Api.DataModel.MainCharacter BeforeNyanko { get; set; }

	/// <summary>
	/// 演出に入る前のネコのセットアップを開始する
	/// </summary>
	public IEnumerator SetupAsync()
	{
		// IsSetupEnd is cleared before the routine starts, so a caller polling it waits for this
		// run instead of seeing an earlier result.
		IsSetupEnd = false;
		yield return StartCoroutine(SetupRoutine());
	}

	/// <summary>
	/// ネコのセットアップが完了しているか
	/// </summary>
	public bool IsSetupEnd { get; private set; }

	/// <summary>
	/// ネコの情報を更新する演出を開始する
	/// </summary>
	public void StartAnimation(Network.Api.DataModel.MainCharacter afterNyanko, float duration)
	{
		IsAnimationEnd = false;
		AfterNyanko = afterNyanko;
		Duration = duration;
		
		// A character already at maximum level only gets the fixed pauses of LevelMaxStageRoutine;
		// otherwise a higher after-level picks the level-up path, which runs NormalStageRoutine to
		// its end.
		if (DataUtil.IsLevelMax(BeforeNyanko))
		{
			StartCoroutine(LevelMaxStageRoutine());
		}
		else 
		{
			if (AfterNyanko.Lv > BeforeNyanko.Lv)
			{
				StartCoroutine (LevelUpStageRoutine ());
			}
			else 
			{		
				StartCoroutine (NormalStageRoutine ());
			}
		}
	}

	/// <summary>
	/// 演出が完了しているか
	/// </summary>
	public bool IsAnimationEnd { get; private set; }

	/// <summary>
	/// ネコのセットアップ
	/// </summary>
	IEnumerator SetupRoutine()
	{
		// Both icons need NyankoSeriesId and BeforeNyanko set beforehand; they load one after the
		// other, with Loading polled once per frame, and SetupUI runs only after both have
		// finished.
		NyankoThumb = transform.FindChild ("Icon").GetComponent<Icon.Icon>();
		NyankoThumb.Initialize(Icon.Category.Character, NyankoSeriesId, Icon.Size.L, 79, 0);
		while (NyankoThumb.Loading)
		{
			yield return null;
		}

		NyankoLabel = transform.FindChild ("NameBase/Name").GetComponent<Icon.Icon>();
		NyankoLabel.Initialize(Icon.Category.Character, NyankoSeriesId, Icon.Size.Label, 81, BeforeNyanko.main_character_id);
		while (NyankoLabel.Loading)
		{
			yield return null;
		}

		SetupUI(BeforeNyanko, NyankoThumb, NyankoLabel);

		IsSetupEnd = true;
	}

	/// <summary>
	/// UIの情報を更新する
	/// </summary>
	void SetupUI(Network.Api.DataModel.MainCharacter nyankoData, Icon.Icon thumb, Icon.Icon label)
	{
		UIUtil.SetElement(ref m_NyankoAttr, nyankoData.BaseData.element);

		LevelUI.Value = nyankoData.level;
		
		// At maximum level only the gauge text changes and ExpBar.value is left as it was, since
		// there is no next level to measure progress toward.
		if (DataUtil.IsLevelMax(nyankoData))
		{
			// レベルがMAXの場合はテキスト変更
			Transform gaugeNum = ExpBar.transform.FindChild("gauge_num");
			UILabel bobu = gaugeNum.GetComponent<UILabel>();
			bobu.text = "レベル最大";
		}
		else 
		{
			ExpBar.value = DataUtil.CalcNyankoExpProgress(nyankoData);
		}

		ScoreBonus.Formatter = value => string.Format("{0}%", value);
		ScoreBonus.Value = nyankoData.LvData.score_bonus;
		AttackUI.Value = nyankoData.LvData.attack;
		DefenceUI.Value = nyankoData.LvData.defence;
		LifeUI.Value = nyankoData.LvData.hp;
	}

	/// <summary>
	/// 演出の長さ
	/// </summary>
	float Duration { get; set; }

	/// <summary>
	/// 経験値バーの演出が終了しているか
	/// </summary>
	bool IsExpAnimationEnd { get; set; }

	/// <summary>
	/// レベル上限以外の演出
	/// </summary>
	IEnumerator NormalStageRoutine()
	{
		// 演出をかっこよく見せるためにポーズを入れる
		yield return new WaitForSeconds(Duration * 0.1f);

		// 演出を開始する
		float from = ExpBar.value;
		float afterExp = DataUtil.CalcNyankoExpProgress(AfterNyanko);
		// Progress is counted in levels: from is the bar's fill within the current level, and to
		// adds the levels gained. Example: before level 5 at 0.6 and after level 7 at 0.3 give
		// from 0.6 and to 2.3, a difference of 1.7, so the tween time is Duration * 0.33.
		float to = (AfterNyanko.level - BeforeNyanko.level) + afterExp;

		// from, toの値からdurationを計算する
		float time = CalcDuration(to - from, Duration);

		Hashtable args = iTween.Hash(
			"from", from,
			"to", to,
			"time", time,
			"onupdate", "OnExpUpdate",
			"oncomplete", "OnExpComplete");
		// The flag is cleared before the tween starts, so IsAllAnimationEnd cannot see a value
		// left from an earlier run; OnExpComplete sets it again.
		IsExpAnimationEnd = false;
		iTween.ValueTo(gameObject, args);
		LevelUI.StartAnimation(AfterNyanko.level, time, 0f);
		AttackUI.StartAnimation(AfterNyanko.LvData.attack, time, 0f);
		DefenceUI.StartAnimation(AfterNyanko.LvData.defence, time, 0f);
		LifeUI.StartAnimation(AfterNyanko.LvData.hp, time, 0f);

		if (IsLevelUp)
		{
			LevelUpUI.gameObject.SetActive(true);
			LevelUpUI.StartAnimation();

			SingletonMonoBehaviour<SoundManager>.Instance.Play(205, SoundManager.Port.Boss, 0, 100);
		}

		// CountupSEPlayer runs once here. Because CountupSETime starts at zero, that call drops it
		// below zero and starts the looping sound, which OnExpComplete stops.
		if (!IsAllAnimationEnd())
		{
			CountupSEPlayer();

			while (!IsAllAnimationEnd())
			{
				yield return null;
			}
		}

		// 演出をかっこよく見せるためにポーズを入れる
		yield return new WaitForSeconds(Duration * 0.1f);

		IsAnimationEnd = true;
	}

	/// <summary>
	/// せ～の演出のSE再生処理
	/// </summary>
	void CountupSEPlayer()
	{
		CountupSETime -= Time.deltaTime;

		if (CountupSETime <= 0)
		{
			CountupSETime = CountupSETimeMax;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayLoop(208, SoundManager.Port.Effect, 0, 100);
		}
	}

	/// <summary>
	/// レベルアップの演出
	/// </summary>
	IEnumerator LevelUpStageRoutine()
	{
		yield return StartCoroutine(NormalStageRoutine());
		IsAnimationEnd = true;
	}
	
	/// <summary>
	/// レベル上限時の演出
	/// </summary>
	IEnumerator LevelMaxStageRoutine()
	{
		// 演出をかっこよく見せるためにポーズを入れる
		yield return new WaitForSeconds(Duration * 0.1f);
		// 演出をかっこよく見せるためにポーズを入れる
		yield return new WaitForSeconds(Duration * 0.1f);

		IsAnimationEnd = true;
	}

	/// <summary>
	/// レベルアップしているか
	/// </summary>
	bool IsLevelUp { get { return AfterNyanko.level > BeforeNyanko.level; } }

	/// <summary>
	/// 経験値バーの演出が更新されたときに呼ばれる
	/// </summary>
	void OnExpUpdate(float t)
	{
		// The tween value counts levels, so only its fractional part fills the bar, and the bar
		// wraps back to empty at each level passed. A value of 2.3 shows 0.3, and a whole number
		// such as 2.0 shows an empty bar.
		float frac = t - Mathf.Floor(t); // 小数点
		ExpBar.value = frac;
	}
	
	/// <summary>
	/// 経験値バーの演出が終了したときに呼ばれる
	/// </summary>
	void OnExpComplete()
	{
		IsExpAnimationEnd = true;

		SingletonMonoBehaviour<SoundManager>.Instance.Stop(208);
	}

	/// <summary>
	///  全ての演出が終了しているか判定する
	/// </summary>
	bool IsAllAnimationEnd()
	{
		// Every tweened element must have finished. The level-up widget is waited for only when
		// the level rose, because it is only started in that case.
		if (!IsExpAnimationEnd)
		{
			return false;
		}
		if (!LevelUI.IsAnimationEnd)
		{
			return false;
		}
		if (!AttackUI.IsAnimationEnd)
		{
			return false;
		}
		if (!DefenceUI.IsAnimationEnd)
		{
			return false;
		}
		if (!LifeUI.IsAnimationEnd)
		{
			return false;
		}
		if (!IsLevelUp)
		{
			// レベルアップしてない場合はここまでの条件だけで全ての演出が終了したと判定する
			return true;
		}
		if (!LevelUpUI.IsAnimationEnd)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 演出の長さ
	/// </summary>
	static float CalcDuration(float diff, float baseDuration)
	{
		// 演出の時間は、baseDurationで指定された時間への倍率を指定する
		// 差分に比例してbaseDurationが伸びる最大時間も大きくなる
		if (diff > 0.75f)
		{
			// Larger gains get more time, in four tiers. Example: a difference of 0.4 lands in the
			// third tier, so with baseDuration 2 the result is 0.34 seconds. A difference of 0.25
			// or less, including a negative one, gets 8 percent.
			return baseDuration * 0.33f;
		}
		else if (diff > 0.5f)
		{
			return baseDuration * 0.25f;
		}
		else if (diff > 0.25f)
		{
			return baseDuration * 0.17f;
		}
		else
		{
			return baseDuration * 0.08f;
		}
	}

	/// <summary>
	/// 変化後のネコ
	/// </summary>
	Network.Api.DataModel.MainCharacter AfterNyanko { get; set; }
	Icon.Icon NyankoThumb { get; set; }
	Icon.Icon NyankoLabel { get; set; }
	UISprite ElementSprite { get { return m_NyankoAttr; } }
	[SerializeField]
	UISprite m_NyankoAttr;
	UIProgressBar ExpBar { get { return m_ExpBar; } }
	[SerializeField]
	UIProgressBar m_ExpBar;
	CountUpValue LevelUI { get { return m_LevelValue; } }
	[SerializeField]
	CountUpValue m_LevelValue;
	CountUpValue ScoreBonus { get { return m_ScoreValue; } }
	[SerializeField]
	CountUpValue m_ScoreValue;
	CountUpValue AttackUI { get { return m_AtkValue; } }
	[SerializeField]
	CountUpValue m_AtkValue;
	CountUpValue DefenceUI { get { return m_DefValue; } }
	[SerializeField]
	CountUpValue m_DefValue;
	CountUpValue LifeUI { get { return m_LifeValue; } }
	[SerializeField]
	CountUpValue m_LifeValue;
	LevelUpDirect LevelUpUI { get { return m_LevelUpAnime; } }
	[SerializeField]
	LevelUpDirect m_LevelUpAnime;
}
