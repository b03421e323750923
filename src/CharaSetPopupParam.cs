/*
 * Carries the data for the character-set popup: stage, grade, the player's main and support
 * characters, a helper character, the weak-point flag, stat adjustments filled in by the popup,
 * and the sortie callback. The read-only properties derive ids and elements from the character
 * objects and fall back to 0 or ElementType.None when the object they need is null.
 */
using UnityEngine;
using System;
using Network.Api.DataModel;

public class CharaSetPopupParam : PopupParamBase
{
	public CharaSetPopupParam()
	{
	}

	public int StageId
	{
		get;
		set;
	}

	public int GradeId
	{
		get;
		set;
	}

	public MainCharacter MyNyanko
	{
		get;
		set;
	}

	public SupportCharacter Tori
	{
		get;
		set;
	}

	public MainCharacter HelpNyanko
	{
		get;
		set;
	}

	public bool WeekDisp
	{
		get;
		set;
	}

	public int MyNekoLifeRev
	{
		get;
		set;
	}

	public int MyNekoAtkRev
	{
		get;
		set;
	}

	public int MyNekoDefRev
	{
		get;
		set;
	}

	//MyNyankoにあるコードを使用してもいい！
	public int MyMainCharacterId
	{
		get{ if( MyNyanko == null || MyNyanko.BaseData == null ){ return 0; } return MyNyanko.main_character_id; }
	}

	public int MyIconId
	{
		// series_id is a string parsed with int.Parse, so a non-numeric value throws
		// FormatException.
		get{ if( MyNyanko == null || MyNyanko.BaseData == null ){ return 0; } return int.Parse(MyNyanko.BaseData.series_id); }
	}
	
	public NKBDefine.ElementType Element
	{
		get{ if( MyNyanko != null && MyNyanko.BaseData != null ){ return (NKBDefine.ElementType)MyNyanko.BaseData.element; } return NKBDefine.ElementType.None; }
	}

	public int MySupportCharacterId
	{
		get{ if( Tori == null || Tori.BaseData == null ){ return 0; } return Tori.support_character_id; }
	}

	public int HelperMainCharacterId
	{
	   // Unlike MyMainCharacterId, this checks only HelpNyanko, so a helper without BaseData still
	   // yields its main_character_id.
	   get{ if( HelpNyanko == null ){ return 0; } return HelpNyanko.main_character_id; }
	}
	
	public int HelperIconId
	{
	   get{ if( HelpNyanko == null || HelpNyanko.BaseData == null ){ return 0; } return int.Parse(HelpNyanko.BaseData.series_id); }
	}
	
	public NKBDefine.ElementType HelpElement
	{
		get{ if( HelpNyanko != null && HelpNyanko.BaseData != null ){ return (NKBDefine.ElementType)HelpNyanko.BaseData.element; } return NKBDefine.ElementType.None; }
	}

	public Action CallbackSyutsuzinBtn
	{
		get;
		set;
	}

	public override void Clear()
	{
		base.Clear();
		StageId = 0;
		CallbackSyutsuzinBtn = null;
		MyNyanko = null;
		Tori = null;
		HelpNyanko = null;
		WeekDisp = false;
		MyNekoLifeRev = 0;
		MyNekoAtkRev = 0;
		MyNekoDefRev = 0;
	}
}
