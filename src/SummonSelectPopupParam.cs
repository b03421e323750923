/*
 * Input for SummonSelectPopup, filled by SummonPopup with the summon type, recipe, balance,
 * per-summon cost, affordable count capped at 10, and callbacks.
 */
using System;
using UnityEngine;

public class SummonSelectPopupParam : PopupParamBase
{
	public SummonPopup.eSummonType SummonType { get; set; }
	public int RecipeId { get; set; }
	public int PossessionNum { get; set; }
	public int RequiredNum { get; set; }
	public int SummonCount { get; set; }

	public System.Action<SummonStartCheckPopupResult> CallbackOneSummonButton { get; set; }
	public Action CallbackCloseButton { get; set; }
}
