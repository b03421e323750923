/*
 * Shows a tip and, when timed changes are on, rotates it in a loop: display for textChangeSecond,
 * play the out animation, wait inOutWaitSecond, pick a new random tip, play the in animation, then
 * display again. Update hands off to one handler per phase, and each handler moves through Start,
 * Wait and End steps. ChangePhase resets the step counter, so every phase begins at Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TipsController : MonoBehaviour {
	
	private enum AnimationStep {
		Start,
		Wait,
		End,
	};

	private enum Phase{
		/** 表示中 */
		Disp,
		/** 出現アニメーション中 */
		In,
		/** 消えるアニメーション中 */
		Out,
	}

	[SerializeField]
	private bool isTimeTextChange = false;
	[SerializeField]
	private float textChangeSecond = 1f;
	[SerializeField]
	private float inOutWaitSecond = 1f;

	private UILabel label;
	private float commonTimer = 0f;
	private Animation inOutAnimation;
	/// <summary>
	/// Starts as Disp, the first enum value, so the first tip chosen in Start is shown with no in
	/// animation.
	/// </summary>
	private Phase phase;
	/// <summary>
	/// Stored as an int and cast to AnimationStep; ++ moves along the enum order.
	/// </summary>
	private int step;
	
	void Start () {
		label = transform.FindChild("Label").GetComponent<UILabel>();
		this.resetTextChangeTimer();
		this.refreshDispText();

		inOutAnimation = GetComponent<Animation>();
	}

	void Update () {
		switch (phase) {
		case Phase.Disp:
			this.updateDisp();
			break;
		case Phase.Out:
			this.updateOut();
			break;
		case Phase.In:
			this.updateIn();
			break;
		}
	}

	private void updateDisp()
	{
		// With timed changes off the component stays in Disp and the first tip remains.
		if (isTimeTextChange)
		{
			commonTimer -= Time.deltaTime;
			if (commonTimer <= 0f)
			{ // 時間切れ
				this.ChangePhase(Phase.Out);
			}
		}
	}

	private void updateOut()
	{
		switch ((AnimationStep)step)
		{
		case AnimationStep.Start:
			// Reused as the pause timer, which counts down only after the out animation has
			// stopped.
			commonTimer = this.inOutWaitSecond;
			inOutAnimation.Play("Tips_Out");
			++step;
			break;
		case AnimationStep.Wait:
			if (inOutAnimation.isPlaying)
			{ // アニメーション中
				break;
			}
			commonTimer -= Time.deltaTime;
			if (commonTimer <= 0f)
			{
				++step;
			}
			break;
		case AnimationStep.End:
			// The new tip is set while hidden, before the in animation plays.
			this.refreshDispText();
			this.ChangePhase(Phase.In);
			break;
		}
	}

	private void updateIn()
	{
		switch ((AnimationStep)step)
		{
		case AnimationStep.Start:
			inOutAnimation.Play("Tips_In");
			++step;
			break;
		case AnimationStep.Wait:
			if (inOutAnimation.isPlaying)
			{ // アニメーション中
				break;
			}
			++step;
			break;
		case AnimationStep.End:
			this.resetTextChangeTimer();
			this.ChangePhase(Phase.Disp);
			break;
		}
	}

	private void refreshDispText()
	{
		var data = this.selectDispData();
		if (data != null)
		{
			this.setDispText(data);
		}
	}

	private Data.TipsData selectDispData()
	{ // とりあえずランダムにすっかねぇ
		// Walks the dictionary until the random index reaches zero, e.g. index 2 returns the third
		// entry; with no tips the loop never runs and null leaves the label unchanged.
		var index = UnityEngine.Random.Range(0, SingletonBase<Data.MasterData>.Instance.TipsDatas.Count);
		foreach (KeyValuePair<string, Data.TipsData> pair in SingletonBase<Data.MasterData>.Instance.TipsDatas)
		{
			if (index <= 0)
			{ // 当選
				return pair.Value;
			}
			--index;
		}
		return null;
	}

	private void setDispText(Data.TipsData data)
	{
		// Name and description are shown on two lines.
		label.text = data.name + Environment.NewLine + data.description;
	}

	private void resetTextChangeTimer()
	{
		this.commonTimer = this.textChangeSecond;
	}

	private void ChangePhase(Phase setPhase)
	{
		phase = setPhase;
		step = 0;
	}
}
