/*
 * Shared UI definitions. Enums cover attributes, sorting, tweet balloon conditions, banners, event
 * bosses, difficulty, rank and rarity. Constants cover resource paths, layer names, value limits
 * and invalid markers. Static helpers clamp values to those limits, build castle sprite names from
 * an id and a size type, and fetch fixed master-data messages. Some of the int constants mirror
 * enum values, for example AtrFire through AtrTree match Atr.Fire through Atr.Tree.
 */
using UnityEngine;

public class UIDef
{
	/// <summary>
	/// Values run from -1 to 3 and match the Illegal and AtrFire through AtrTree int constants
	/// below.
	/// </summary>
	public enum Atr : int
	{
		Illegal	= -1,
		Fire,
		Water,
		Thunder,
		Tree,
	}
	
	public enum SortKey
	{
		Get,
		ID,
		Rank,
		Level,
		Element,
		Attack,
		Defence,
		Health,
		Luck,
	}
	
	public enum SortOrder
	{
		Asc,
		Desc,
	}

	public enum GuidTweetConditionType : int
	{
		None = 0,
		IsMovieActive,
		ReportAchievementNumOver,
		SummonNumOver,
		IsNewNyankoNumOver,
		IsPlayRunGame,
		MoneyNumUnder,
		JewelNumUnder,
	}

	public enum GuidTweetBalloonType : int
	{
		PriorityNormal = 1,
		PriorityHigh = 2,
		Movie = 3,
	}

	public enum BannerDisplayPlace : int
	{
		InvalidPlace = 0,
		NyankoSummonPageUp = 1,
		ToriSummonPageUp = 2,
		EquipSummonPageUp = 3,
		ReadyPageDownRight = 4,
		DifficultyPopupDown = 5,
		InvitationPopup = 6,
	}
	/// <summary>
	/// The values have gaps (2, 11 to 13), so a cast from any other int gives an unnamed value.
	/// </summary>
	public enum BannerLinkTarget : int
	{
		None = 0,
		MissionEvent = 2,
		BossEventTerm = 11,
		BossEventWeekly = 12,
		BossEventGuerrilla = 13,
	}
	public enum EventBossType : int
	{
		None = 0,
		Term,
		Weekly,
		Guerrilla,
	}
	/// <summary>
	/// Numbering starts at 1, so default(Difficulty), which is 0, has no name.
	/// </summary>
	public enum Difficulty : int
	{
		Low = 1,
		Medium,
		High,
		Highest,
	}
	public enum RankGrade : int
	{
		Lowest = 0,
		Low,
		Medium,
		High,
		Highest,
	}

	#region common consts

	public const		float				HoldEventTime					= 0.3f;

	public const	string				CharacterIconPrefab				= "UIs/Common/Character/";
	public const	string				PetmIconPrefab					= "UIs/Common/Pet/";
	public const	string				AccessoryconPrefab				= "UIs/Common/Accessory/";
	public const	string				BossIconPrefab					= "UIs/Common/Boss/";
	public const	string				ItemIconPrefab					= "UIs/Common/Item/";
    public const    string              ShopIconPrefab					= "UIs/Common/Shop/";
	public const    string              UtilIconPrefab					= "UIs/Common/Util/";

	public const	string				PopupScene						= "Popup";
	public const	string				MenuLayer						= "UI";
	/// <summary>
	/// This is the same "Popup" layer name that PopupManager uses as its default and PopupStack
	/// always adds to its camera mask.
	/// </summary>
	public const	string				PopupLayer						= "Popup";

	public const	int					MaxMoney						= 999999999;
	public const	int					MaxJewel						= 999999;
	public const	int					MaxDefaulHeart					= 7;
	/// <summary>
	/// MaxHeart works out to 9999 + 7 = 10006.
	/// </summary>
	public const	int					MaxHeart						= 9999 + MaxDefaulHeart;
	public const	int					LimitRank						= 99;
	public const	int					LimitScore						= 999999999;
	public const	int					LimitPopularity					= 10;
	/// <summary>
	/// 30 * 60 = 1800 seconds, the same span as HeartRecoverMinute.
	/// </summary>
	public const	int					HeartRecoverSecond				= 30 * 60;
	public const	int					HeartRecoverMinute				= 30;
	public const	int					MaxEquipment					= 300;

    public const	int					Illegal							= -1;
	public const	int					AtrFire							= 0;
	public const	int					AtrWater						= 1;
	public const	int					AtrThunder						= 2;
	public const	int					AtrTree							= 3;

	public const int					MaxEquipNum						= 3;

	/// <summary>
	/// Each invalid marker is the minimum value of its type; InvalidID and InvalidValueS32 are the
	/// same value.
	/// </summary>
	public const int                    InvalidID						= int.MinValue;
	public const	int					InvalidValueS32					= int.MinValue;
	public const	long				InvalidValueS64					= long.MinValue;
	public const	float				InvalidValueF32					= float.MinValue;
	public const	string				InvalidString					= "Invalid";
	public const	float				AnimTimeCount					= 0.0f;
	public const	string				CastleNameAtlas					= "ShiroAtlas";

	const int							TUTORIAL_OSAKA_CASTLE_ID		= 19;
	const int							OSAKA_CASTLE_ID					= 11;


	#endregion common consts

	#region rarity consts

	/// <summary>
	/// ネコやトリのレアリティの最大値.
	/// </summary>
	public const int ToriRarityMax = 6;

	/// <summary>
	/// 鎧等の装備品のレアリティの最大値.
	/// </summary>
	public const int EquipmentRarityMax = 6;

	public enum RarityStarColor : int
	{
		None		= 0,
		Red			= 1,
		Blue		= 2,
		Green		= 3,
		Yellow		= 4,
		Orange		= 5,
		Aqua		= 6,
	}

	public enum RarityStarImgSize : int
	{
		Small		= 0,
		Medium		= 1,
	}

	#endregion rarity consts

	#region shiro kouka consts

	/// <summary>
	/// 城の効果のレベルの最大値.
	/// </summary>
	public const int ShiroKoukaLevelMax = 7;

	#endregion shiro kouka consts
	
	#region static variables

	/// <summary>
	/// One static string is reassigned on every GetCastleSpriteName call. Strings returned earlier
	/// keep their contents because strings are immutable.
	/// </summary>
	private static string s_castleSpriteName = string.Empty;

	public const string BannerAtlas = "BannerAtlas";

	#endregion static variables
	
#region Method
	/// <summary>
	/// Only the upper limit applies: 1000000000 becomes 999999999, but -5 stays -5, unlike the
	/// other Clamp helpers, which also floor at 0.
	/// </summary>
	public static int ClampMoney( int value )
	{
		if( MaxMoney < value ){
			return MaxMoney;
		}
		return value;
	}
	public static int ClampJewel( int value )
	{
		return Mathf.Clamp( value, 0, MaxJewel );
	}
	public static int ClampHeart( int value )
	{
		return Mathf.Clamp( value, 0, MaxHeart );
	}
	public static int ClampRank( int value )
	{
		return Mathf.Clamp( value, 0, LimitRank );
	}
	public static int ClampScore( int value )
	{
		return Mathf.Clamp( value, 0, LimitScore );
	}
	public static int ClampPopularity( int value )
	{
		return Mathf.Clamp( value, 0, LimitPopularity );
	}

	public static string GetCastleSpriteName( int id )
    {
        return GetCastleSpriteName( id, CastleNameType.Medium);
    }

    public enum CastleNameType
    {
        Medium,     //"Shiro_"  
        Small,      // "s"
        ForMap,     //"m"		
        ForMapHud,  //"mhud"
        MF,         //"MF"
        MK,         //"MK"
    }
	/// <summary>
	/// "D2" pads to at least two digits: id 5 with Small gives "Shiro_05_s", and id 123 with Medium
	/// gives "Shiro_123". Each suffix is added after an underscore, and an unlisted type leaves the
	/// base name.
	/// </summary>
	public static string GetCastleSpriteName( int id, CastleNameType type )
	{
		s_castleSpriteName		= "Shiro_" + id.ToString("D2");

		switch( type ){
		case CastleNameType.Medium :
			break;
		case CastleNameType.Small :
			s_castleSpriteName	+= "_s";
			break;
		case CastleNameType.ForMap :
			s_castleSpriteName	+= "_m";
			break;
		case CastleNameType.ForMapHud :
			s_castleSpriteName	+= "_mhud";
			break;
		case CastleNameType.MF :
			s_castleSpriteName	+= "_MF";
			break;
		case CastleNameType.MK :
			s_castleSpriteName	+= "_MK";
			break;
		}
		
		return s_castleSpriteName;
	}

	/// <summary>
	/// GetAllowText.
	/// </summary>
	public static string GetAllowText()
	{
		return SingletonBase<Data.MasterData>.Instance.GetMessagText( 247 );
	}

	/// <summary>
	/// GetNumCrossText.
	/// </summary>
	public static string GetNumCrossText()
	{
		return SingletonBase<Data.MasterData>.Instance.GetMessagText( 248 );
	}
#endregion

}
