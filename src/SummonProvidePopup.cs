/*
 * Rate-table popup: Setup shows the title, activates the page for the given summon type and fills
 * that page's six rarity labels. Each label holds a percentage from master data encounter rates,
 * looked up by a key built from the recipe id and the rarity. The close button only runs the
 * param's callback, and this popup does not hide itself.
 */
using UnityEngine;
using System;

public class SummonProvidePopupParam : PopupParamBase
{
	public string Title { get; set; }
	public int RecipeId { get; set; }
	public SummonPopup.eSummonType SummonType { get; set; }

	public Action CallbackCloseButton { get; set; }
}

public class SummonProvidePopup : PopupBase
{
	[SerializeField] private UILabel title;

	[SerializeField] private GameObject normalObj;
	[SerializeField] private GameObject highObj;
	[SerializeField] private GameObject specialObj;

	[SerializeField] private UILabel normalRarity1;
	[SerializeField] private UILabel normalRarity2;
	[SerializeField] private UILabel normalRarity3;
	[SerializeField] private UILabel normalRarity4;
	[SerializeField] private UILabel normalRarity5;
	[SerializeField] private UILabel normalRarity6;

	[SerializeField] private UILabel highRarity1;
	[SerializeField] private UILabel highRarity2;
	[SerializeField] private UILabel highRarity3;
	[SerializeField] private UILabel highRarity4;
	[SerializeField] private UILabel highRarity5;
	[SerializeField] private UILabel highRarity6;

	[SerializeField] private UILabel specialRarity1;
	[SerializeField] private UILabel specialRarity2;
	[SerializeField] private UILabel specialRarity3;
	[SerializeField] private UILabel specialRarity4;
	[SerializeField] private UILabel specialRarity5;
	[SerializeField] private UILabel specialRarity6;
	
	private SummonProvidePopupParam Param;
	
	public override void Setup(PopupParamBase param)
	{
		// Param must be a SummonProvidePopupParam, because Title is read from it straight away.
		Param = param as SummonProvidePopupParam;

		title.text = Param.Title;
		
		ChangeBySummonType(Param.SummonType);
		SetRarityProvide(Param.SummonType, Param.RecipeId);
	}
	
	/// <summary>
	/// Only the page for the given type is left active.
	/// </summary>
	private void ChangeBySummonType(SummonPopup.eSummonType type)
	{
		switch(type) {
			case SummonPopup.eSummonType.Normal:
			normalObj.SetActive(true);
			highObj.SetActive(false);
			specialObj.SetActive(false);
			break;
			case SummonPopup.eSummonType.High:
			normalObj.SetActive(false);
			highObj.SetActive(true);
			specialObj.SetActive(false);
			break;
			case SummonPopup.eSummonType.Special:
			normalObj.SetActive(false);
			highObj.SetActive(false);
			specialObj.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Only the labels on the active page are filled. Special ignores recipeId and reads the rates
	/// of recipe 2, the id that SummonPopup uses for High.
	/// </summary>
	private void SetRarityProvide(SummonPopup.eSummonType type, int recipeId)
	{
		switch(type) {
			case SummonPopup.eSummonType.Normal:
			normalRarity1.text = string.Format("{0}%", GetRatePercentage(recipeId, 1));
			normalRarity2.text = string.Format("{0}%", GetRatePercentage(recipeId, 2));
			normalRarity3.text = string.Format("{0}%", GetRatePercentage(recipeId, 3));
			normalRarity4.text = string.Format("{0}%", GetRatePercentage(recipeId, 4));
			normalRarity5.text = string.Format("{0}%", GetRatePercentage(recipeId, 5));
			normalRarity6.text = string.Format("{0}%", GetRatePercentage(recipeId, 6));
			break;
			case SummonPopup.eSummonType.High:
			highRarity1.text = string.Format("{0}%", GetRatePercentage(recipeId, 1));
			highRarity2.text = string.Format("{0}%", GetRatePercentage(recipeId, 2));
			highRarity3.text = string.Format("{0}%", GetRatePercentage(recipeId, 3));
			highRarity4.text = string.Format("{0}%", GetRatePercentage(recipeId, 4));
			highRarity5.text = string.Format("{0}%", GetRatePercentage(recipeId, 5));
			highRarity6.text = string.Format("{0}%", GetRatePercentage(recipeId, 6));
			break;
			case SummonPopup.eSummonType.Special:
			specialRarity1.text = string.Format("{0}%", GetRatePercentage(2, 1));
			specialRarity2.text = string.Format("{0}%", GetRatePercentage(2, 2));
			specialRarity3.text = string.Format("{0}%", GetRatePercentage(2, 3));
			specialRarity4.text = string.Format("{0}%", GetRatePercentage(2, 4));
			specialRarity5.text = string.Format("{0}%", GetRatePercentage(2, 5));
			specialRarity6.text = string.Format("{0}%", GetRatePercentage(2, 6));
			break;
		}
	}
	
	private string GetRatePercentage(int recipeId, int rarity)
	{
		// The encounter id joins the recipe and rarity as decimal text: recipe 2 and rarity 3 give
		// 23, and recipe 1 and rarity 6 give 16.
		string encounter_id = recipeId.ToString() + rarity.ToString();
		// The stored rate is divided by 10000 and printed with two decimals, so 12345 becomes 1.23
		// and 500 becomes 0.05.
		return (Data.MasterData.Instance.GetEncounterRate(recipeId, int.Parse(encounter_id)) / 10000.0f).ToString("0.00");
	}
	
	/// <summary>
	/// Does nothing when no callback is set.
	/// </summary>
	public void OnTouchCloseBtn()
	{
		if(Param.CallbackCloseButton != null)
			Param.CallbackCloseButton();
	}
}
