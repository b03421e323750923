/// <summary>
/// 獲得報酬
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ShowContentImpl walks Step from Begin to End, doing one step's work per call. It starts the
/// count-up, waits for it and starts a short timer, then waits for the timer and reports the
/// content finished.
/// </summary>
public class RewardFrame : FrameBase
{
	/// <summary>
	/// せ～の演出処理時間
	/// </summary>
	float CountupSETime;
	/// <summary>
	/// せ～の演出処理時間最大値
	/// </summary>
	float CountupSETimeMax = 0.13f;

	public int ZeniGain { get; set; }

	public int ZeniBonus { get; set; }

	/// <summary>
	/// 報酬アイテムのセット
	/// </summary>
	public void SetStageRewards(Network.Api.DataModel.Reward[] Rewards)
	{
		// Entries whose reward_type is 9, the value of RewardItem.Category.SummonsRecipe, are left
		// out. Every other type is cast straight to a category, with reward_value_1 used as the
		// id.
		RewardItems = new List<RewardItemList.Item>();
		for (int i = 0; i < Rewards.Length; i++)
		{
			if (Rewards[i].reward_type == 9) continue;
			var item = new RewardItemList.Item((RewardItem.Category)Rewards[i].reward_type);
			item.Id = Rewards[i].reward_value_1;
			item.Quantity = Rewards[i].quantity;
			RewardItems.Add(item);
		}
		RewardItemListUI.ItemList = RewardItems;
	}

	/// <summary>
	/// 報酬アイテムのセット
	/// </summary>
	public void SetRewards(
		IEnumerable<Network.Api.DataModel.SummonsMaterial> summonMaterials,
		IEnumerable<Network.Api.DataModel.EvolutionMaterial> evolutionMaterials,
		IEnumerable<Network.Api.DataModel.SummonsRecipe> SummonRecipes)
	{
		// Items are listed in argument order: summon materials, then evolution materials, then
		// recipes. Each of the three sequences is enumerated, so none may be null.
		RewardItems = new List<RewardItemList.Item>();
		foreach (var summonMaterial in summonMaterials)
		{
			var item = new RewardItemList.Item(RewardItem.Category.SummonMaterial);
			item.Id = summonMaterial.summons_material_id;
			item.Quantity = summonMaterial.quantity;
			RewardItems.Add(item);
		}
		foreach (var evolutionMaterial in evolutionMaterials)
		{
			var item = new RewardItemList.Item(RewardItem.Category.EvolutionMaterial);
			item.Id = evolutionMaterial.evolution_material_id;
			item.Quantity = evolutionMaterial.quantity;
			RewardItems.Add(item);
		}
		foreach (var summonRecipe in SummonRecipes)
		{
			var item = new RewardItemList.Item(RewardItem.Category.SummonsRecipe);
			item.Id = summonRecipe.summons_recipe_id;
			item.Quantity = summonRecipe.quantity;
			RewardItems.Add(item);
		}
		RewardItemListUI.ItemList = RewardItems;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public override void Setup()
	{
		IsSetupEnd = false;
		RewardItemListUI.Setup();
		ZeniBonusUI.Value = ZeniBonus;
		StartCoroutine(SetupRoutine());
	}
	
	/// <summary>
	/// セットアップ
	/// </summary>
	IEnumerator SetupRoutine()
	{
		// The timer drops by each frame's deltaTime. Once it goes below zero, about three seconds
		// in, setup is reported finished even if the list has not finished.
		float timer = 3f;
		while (!RewardItemListUI.IsSetupEnd)
		{
			timer -= Time.deltaTime;
			if (0 > timer)
			{
				IsSetupEnd = true;
				yield break;
			}
			yield return null;
		}
		IsSetupEnd = true;
	}

	/// <summary>
	/// 演出の優先順位
	/// </summary>
	enum Step
	{
		/// <summary>
		/// 始め
		/// </summary>
		Begin,
		/// <summary>
		/// せ～の演出中
		/// </summary>
		CountUpZeni,
		/// <summary>
		/// リザルト画面の表示終了
		/// </summary>
		Finalize,
		/// <summary>
		/// 終了
		/// </summary>
		End,
	}

	/// <summary>
	/// コンテンツの表示
	/// </summary>
	protected override void ShowContentImpl(bool skip)
	{
		base.ShowContentImpl(skip);

		// The skip flag is stored on every call, so the step methods read the current value.
		CanSkip = skip;

		switch (CurStep)
		{
		case Step.Begin:
			UpdateBegin();
			break;
		case Step.CountUpZeni:
			UpdateCountUpZeni();
			break;
		case Step.Finalize:
			UpdateFinalize();
			break;
		case Step.End:
			break;
		}
	}

	/// <summary>
	/// 表示優先順位 Begin時処理
	/// </summary>
	void UpdateBegin()
	{
		float durationSec = CalcAnimationSec(CanSkip);
		// The count-up runs for 1 second, or 0 seconds when skipping.
		ZeniUI.StartAnimation(ZeniGain, durationSec, 0f);

		CountupSEPlayer();

		StepOne();
	}

	/// <summary>
	/// せ～の演出のSE再生処理
	/// </summary>
	void CountupSEPlayer()
	{
		// The looping sound starts only when not skipping and there is money to count. Since
		// CountupSETime starts at zero, this single call starts it, and UpdateCountUpZeni stops
		// it.
		if (!CanSkip && ZeniGain > 0)
		{
			CountupSETime -= Time.deltaTime;

			if (CountupSETime <= 0)
			{
				CountupSETime = CountupSETimeMax;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayLoop(208, SoundManager.Port.Effect, 0, 100);
			}
		}
	}

	/// <summary>
	/// 表示優先順位 CountUpZeniStep時処理
	/// </summary>
	void UpdateCountUpZeni()
	{
		// This step repeats on each call until the count-up finishes. It then starts a wait of 0.1
		// seconds, or none when skipping, before Finalize may end the content.
		if (!ZeniUI.IsAnimationEnd)
		{
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.Stop(208);

		WaitEndTimer = new WaitTimer(this);
		WaitEndTimer.Wait(CalcWaitSec(CanSkip));

		StepOne();
	}

	/// <summary>
	/// 表示優先順位 Finalize時処理
	/// </summary>
	void UpdateFinalize()
	{
		// 少し待っています
		if (!WaitEndTimer.IsWaitEnd)
		{
			return;
		}

		// After this the step is End, which does nothing on later calls.
		isShowContentEnd = true;
		StepOne();
	}

	/// <summary>
	/// スキップ見なのか？
	/// </summary>
	bool CanSkip { get; set; }

	/// <summary>
	/// 演出に要する秒数を計算する
	/// </summary>
	float CalcAnimationSec(bool skip)
	{
		if (skip)
		{
			return 0f;
		}
		return 1f;
	}

	/// <summary>
	/// 演出を待つ秒数を計算する
	/// </summary>
	float CalcWaitSec(bool skip)
	{
		if (skip)
		{
			return 0f;
		}
		return 0.1f;
	}

	/// <summary>
	/// 演出終了待ちタイマー
	/// </summary>
	WaitTimer WaitEndTimer { get; set; }

	/// <summary>
	/// 現在の優先順位
	/// </summary>
	Step CurStep { get; set; }

	/// <summary>
	/// 優先順位を一つ進める
	/// </summary>
	void StepOne()
	{
		// Steps advance by their numeric value, so the enum's order is the order in which the
		// steps run.
		int stepValue = (int)CurStep;
		stepValue++;
		CurStep = (Step)stepValue;
	}

	protected override void OnStart()
	{
		// The displayed gain is reset to zero on start, before any count-up toward ZeniGain.
		ZeniUI.Value = 0;
	}

	/// <summary>
	/// 報酬アイテムリスト
	/// </summary>
	List<RewardItemList.Item> RewardItems { get; set; }
	RewardItemList RewardItemListUI { get { return m_RewardItemList; } }
	[SerializeField]
	RewardItemList m_RewardItemList;
	CountUpValue ZeniUI
	{
		get
		{
			// The formatter is installed on first access, so 120 is shown as "+120". ZeniBonusUI
			// does the same with a percent sign, so 15 becomes "+15%".
			if (m_ZeniUI.Formatter == null)
			{
				m_ZeniUI.Formatter = value => "+" + value.ToString();
			}
			return m_ZeniUI;
		}
	}
	[SerializeField]
	CountUpValue m_ZeniUI;
	CountUpValue ZeniBonusUI
	{
		get
		{
			if (m_ZeniBonusUI.Formatter == null)
			{
				m_ZeniBonusUI.Formatter = value => "+" + value.ToString() + "%";
			}
			return m_ZeniBonusUI;
		}
	}
	[SerializeField]
	CountUpValue m_ZeniBonusUI;
}
