/*
 * Runs an enemy-line challenge as a per-frame state machine. SetStart arms Prepare, Update plays
 * the start animation and waits for it before showing the counter, and outside code reports kills
 * through AddBonusCount until SetEnd moves to Result. setResult scores the kills against the stage
 * data, and the next frame's End state fires the end callback and deactivates the object. SetStart
 * must run first, since every later step reads the data it stores.
 */
using UnityEngine;
using System;
using Data;

public class EnemyLine : SPEffectBase 
{
	/// <summary>
	/// Starts as an empty delegate, so the End state can invoke it with no subscriber; it receives
	/// this GameObject.
	/// </summary>
	public Action<GameObject> end = (GameObject a) => { };

	private enum State
	{
		None = 0,
		Prepare , 
		Start,
		Update ,// start end の中間を使う
		Result ,// 得点を設定する手はず
		End,	//終了
		Num,	// max

	}
	private State procState;//現在のステータス
	private StageEnemyLineData data;
	private int bonusCount;
	private bool result;
	public bool Result
	{
		get{ return result ; }
	}


	private GameObject enemyLinePanel;//パネル
	private GameObject startPanel;
	private GameObject endPanel;
	private UILabel countLabel;
	private Animation startAnimation;

	//Awake
	protected override void Awake()
	{
		base.Awake();

		this.procState = State.None;

		var center = GameObject.Find("Center");
		this.enemyLinePanel = center.transform.FindChild("EnemyLinePanel").gameObject;

		this.startPanel = this.enemyLinePanel.transform.FindChild("StartPanel").gameObject;
		this.startNumLabel = this.startPanel.transform.FindChild("CommandBase/Num").GetComponent< UILabel >();

		this.endPanel = this.enemyLinePanel.transform.FindChild("EndPanel").gameObject;
		this.countLabel =	this.enemyLinePanel.transform.FindChild ("CountBase/CountLabel").GetComponent<UILabel>();
		this.startAnimation = this.startPanel.gameObject.GetComponent<Animation>();
	}

	protected override void Start()
	{
		base.Start();
		// Keeps the object inactive, so Update does nothing, until SetStart reactivates it.
		this.gameObject.SetActive(false);
	}


	public void SetStart(StageEnemyLineData data)
	{
		this.gameObject.SetActive(true);
		this.procState = State.Prepare;
		this.data = data;
		this.bonusCount = 0;
		this.result = false;

		this.startPanel.SetActive(true);
		this.countLabel.text = this.bonusCount.ToString();
		this.IsPerfect = false;
	}

	public void SetEnd()
	{
		// This only logs when called outside the Update state; the switch to Result still happens.
		if (this.procState != State.Update) {
			Debug.LogError("EnemyLine State Error!! State = " + this.procState);
		}

		this.countLabel.parent.gameObject.SetActive(false);
		this.procState = State.Result;
	}

	//立ち幅跳び流用
	public void AddBonusCount(int add)
	{
		this.bonusCount += add;
		// Shows enemies left rather than kills: with EnemyNum 10 and bonusCount 3 the label reads
		// 7.
		this.countLabel.text = (this.data.EnemyNum- this.bonusCount).ToString();
	}

	//立ち幅跳び流用
	public int KillCount 
	{
		get { return this.bonusCount; }
	}


	//エネミーの数
	public int EnemyNum
	{
		get{ return this.data.EnemyNum; }
	}

	public bool IsPerfect{ get; private set; }

	protected override void Update()
	{
		base.Update();

		switch (this.procState) {
		case State.Prepare :
			this.setStartAnimation();
			this.procState = State.Start;
			break;
			
		case State.Start :
			if (this.startAnimation.isPlaying == false) {
				this.countLabel.parent.gameObject.SetActive (true);
				//今後Bonusの判定が増えるかもしれないのでAddBonusを通す
				this.AddBonusCount (0);
				this.procState = State.Update;
			}
			break;
			
		case State.Update :
			break;
			
		case State.Result :
			this.setResult();
			break;
			
		case State.End :
			this.procState = State.None;
			this.end(this.gameObject);
			this.gameObject.SetActive(false);
			break;
		}
	}

	private void setResult()
	{
		this.IsPerfect = false;
		this.endPanel.SetActive (true);
		this.resultScore = 0;
		// With ClearNum 5 and EnemyNum 10, 4 kills leave score 0 and result false, 7 kills give
		// BonusPoint, and 10 or more give perfect with IsPerfect true.
		if (this.bonusCount >= this.data.ClearNum) {
			this.resultScore = this.data.BonusPoint;
			if (this.bonusCount >= this.data.EnemyNum) {
				this.IsPerfect = true;
				this.resultScore = this.data.perfect;
			}
			this.result = true;
		}
		// Setting End here makes the callback and deactivation happen on the next frame, while the
		// end animation plays.
		this.procState = State.End;
		Animation end = this.endPanel.gameObject.GetComponent<Animation> ();
		end.Play ();
	}

	//=========================================================
	//立ち幅跳び流用
	//リザルトスコア
	private int resultScore;
	public int ResultScore
	{
		get { return this.resultScore; }
	}
	private UILabel startNumLabel;
	private void setStartAnimation()
	{
		this.startNumLabel.text = this.data.EnemyNum.ToString();
		// Gets the AnimationState of the default clip so its speed is reset to normal before
		// playing.
		var state = this.startAnimation[this.startAnimation.clip.name];
		state.speed = 1.0f;
		this.startAnimation.Play();
	}
	//==========================================================
}
