/*
 * Names the recipe and summon IDs as integer constants, grouped by summon kind, with 11-count
 * variants.
 */
using UnityEngine;

public class summon_recipeID
{
	public const int NyankoNormal = 1;
	public const int NyankoHeigh = 2;
	public const int NyankoSpecial = 3;
	public const int NyankoSpecialHigh = 4;
	/// <summary>
	/// The Tori values repeat NyankoSpecial and NyankoSpecialHigh, so a value alone does not tell
	/// which constant it came from.
	/// </summary>
	public const int ToriNormal = 3;
	public const int ToriHeigh = 4;
	public const int SoubiNormal = 5;
	public const int SoubiHeigh = 6;
	public const int NyankoNormal11Cnt = 7;
	public const int NyankoHeigh11Cnt = 8;
	public const int ToriNormal11Cnt = 9;
	public const int ToriHeigh11Cnt = 10;
	public const int SoubiNormal11Cnt = 11;
	public const int SoubiHeigh11Cnt = 12;
	/// <summary>
	/// These bounds bracket summon IDs coming from banners and sit apart from the recipe values
	/// above and 999.
	/// </summary>
	public const int MinSummonIdFromBanner = 100;
	public const int MaxSummonIdFromBanner = 699;
	public const int TutorialHeigh = 999;
}
