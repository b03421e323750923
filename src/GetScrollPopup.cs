/*
 * Fills a popup that describes a summons recipe. Setup looks up the recipe's master data by id and
 * uses it to drive the icon, type sprite, rarity frame, visible stars, texts, per-material
 * quantities and remaining time. The Icon component is found under the child named ScrollIcon in
 * OnStart, so Setup depends on OnStart having run. The OK tap only forwards to the callback taken
 * from the param.
 */
using UnityEngine;

/// <summary>
/// スクロールゲットポップアップ
/// </summary>
public class GetScrollPopupParam : PopupParamBase
{
	public Network.Api.DataModel.SummonsRecipe SummonsRecipeData { get; set; }

	public System.Action CallbackOKButton { get; set; }

	public void MakeParam(Network.Api.DataModel.SummonsRecipe summonsRecipe)
	{
		this.SummonsRecipeData = summonsRecipe;
		this.CallbackOKButton = null;
	}
}

public class GetScrollPopup : PopupBase
{
	[SerializeField]
	UISprite scrollTypeIcon;
	[SerializeField]
	UISprite rarityBG;
	[SerializeField]
	UISprite[] stars;
	[SerializeField]
	UISprite card;
	[SerializeField]
	UILabel title;
	[SerializeField]
	UILabel scrollName;
	[SerializeField]
	UILabel scrollText;
	[SerializeField]
	UILabel cardNum;
	[SerializeField]
	UILabel redPepperNum;
	[SerializeField]
	UILabel driedBonitoNum;
	[SerializeField]
	UILabel riceBallNum;
	[SerializeField]
	UILabel riceWineNum;
	[SerializeField]
	UILabel timeLimitNum;

	System.Action onTapOkButton;

	Icon.Icon icon;

	readonly string[] typeIconNames = new string[]
	{
		"i_neko",
		"i_tori",
		"i_soubi"
	};

	readonly string[] rarityBgNames = new string[]
	{
		"waku_bronze",
		"waku_silver",
		"waku_gold",
		"waku_rainbow"
	};

	protected override void OnStart()
	{
		this.soundId = 205;
		this.Initialize();
		this.icon = this.transform.FindChild("ScrollIcon").gameObject.GetComponent<Icon.Icon>();
	}

	public override void Setup(PopupParamBase param)
	{
		GetScrollPopupParam param1 = param as GetScrollPopupParam;
		title.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(129);

		Data.SummonsRecipeData summonsRecipeData
		  = SingletonBase<Data.MasterData>.Instance.SummonsRecipeDatas[param1.SummonsRecipeData.summons_recipe_id];

		this.icon.Initialize(Icon.Category.SummonsRecipe, param1.SummonsRecipeData.summons_recipe_id, Icon.Size.L, 15, 0);

		{
			// summons_type is 1-based: type 1 picks the first entry, and only values 1 to 3 fall
			// inside the array.
			scrollTypeIcon.spriteName = typeIconNames[summonsRecipeData.summons_type - 1];
		}

		{
			// Maps rarity to a frame index: rarity 1 gives 0, 2 gives 1/2 = 0, 3 gives 2/2 = 1, 5
			// gives 4/2 = 2 and 7 gives 6/2 = 3.
			var rarity = summonsRecipeData.rarity - 1;
			if (rarity > 0)
			{
				rarity /= 2;
			}
			rarityBG.spriteName = rarityBgNames[rarity];
		}

		{
			// Stars from index rarity onward are hidden, so rarity 3 keeps stars 0 to 2 visible.
			for (var i = summonsRecipeData.rarity; i < this.stars.Length; i++)
			{
				this.stars[i].gameObject.SetActive(false);
			}
		}

		scrollName.text = summonsRecipeData.name;
		scrollText.text = summonsRecipeData.description;

		// Counts start at zero so that materials without a condition for this recipe read 0.
		cardNum.text = "0";
		redPepperNum.text = "0";
		driedBonitoNum.text = "0";
		riceBallNum.text = "0";
		riceWineNum.text = "0";

		foreach (var mat in SingletonBase<Data.MasterData>.Instance.SummonsMaterialDatas.Values)
		{
			var e = SingletonBase<Data.MasterData>.Instance.GetSummonsConditionData(summonsRecipeData.id, mat.id);
			if (e != null)
			{
				switch (mat.id)
				{
					// Ids 12 and 13 share one card slot, and each sets both the sprite and the
					// count, so if both have conditions the one enumerated later wins.
					case 12:
						card.spriteName = "icon_012_huda1";
						cardNum.text = e.quantity.ToString();
						break;
					case 13:
						card.spriteName = "icon_013_huda2";
						cardNum.text = e.quantity.ToString();
						break;
					case 14:
						redPepperNum.text = e.quantity.ToString();
						break;
					case 15:
						driedBonitoNum.text = e.quantity.ToString();
						break;
					case 16:
						riceBallNum.text = e.quantity.ToString();
						break;
					case 17:
						riceWineNum.text = e.quantity.ToString();
						break;
				}
			}
		}

		string timeTmp = DataUtil.getDiffTimeText(param1.SummonsRecipeData.effective_limit, true);

		timeLimitNum.text = timeTmp;

		this.onTapOkButton = param1.CallbackOKButton;
	}

	public void OnTapOkButton()
	{
		if (this.onTapOkButton != null)
		{
			this.onTapOkButton();
		}
	}
}
