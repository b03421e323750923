/*
 * Exposes values from a MainCharacter for an icon display, each falling back to 0, None or false
 * when the data is missing. ApplyParts broadcasts MSG_ChildApply so child parts read them.
 */
using UnityEngine;

public class PartsRootNyankoIcon0 : MonoBehaviour
{
	public enum eMode
	{
		Normal = 0,	//通常表示
        IconOnly,
	}

    public Network.Api.DataModel.MainCharacter NyankoData
    {
        get;
        set;
    }

    public eMode Mode
    {
        get;
        set;
    }

    /// <summary>
    /// アイコンID
    /// </summary>
    public int IconId
    {
        get
        {
            // int.Parse throws a FormatException when series_id is not a plain integer, so a
            // non-numeric id fails here rather than returning 0.
            return ( NyankoData != null && NyankoData.BaseData != null ) ? int.Parse(NyankoData.BaseData.series_id) : 0;
        }
    }

    // メインキャラクタId
    public int MainCharacterId {
        get {
            // The id is read from NyankoData but still needs BaseData to be present; otherwise it
            // reads as 0.
            return (NyankoData != null && NyankoData.BaseData != null) ? NyankoData.main_character_id : 0;
        }
    }

	/// <summary>
	/// レアリティ
	/// </summary>
	public int NyankoRarity
	{
		get
		{
			return ( NyankoData != null && NyankoData.BaseData != null ) ? NyankoData.BaseData.initial_evolve : 0;
		}
	}

	public int NyankoMaxRarity
	{
		get
		{
			return ( NyankoData != null && NyankoData.BaseData != null ) ? NyankoData.BaseData.max_evolve : 0;
		}
	}

	/// <summary>
	/// 属性
	/// </summary>
	public int NyankoElement
	{
		get
		{
			return ( NyankoData != null && NyankoData.BaseData != null ) ? NyankoData.BaseData.element : 0;
		}
	}

	/// <summary>
	/// レベル
	/// </summary>
	public int NyankoLevel
	{
		get
		{
			return ( NyankoData != null ) ? NyankoData.level : 0;
		}
	}

    /// <summary>
    /// 出撃状況取得
    /// </summary>
    public Data.SetUpType NyankoSetup
    {
        get {
            if (NyankoData != null) {
                return NyankoData.SetUp;
            }
            return Data.SetUpType.None;
        }
    }

    /// <summary>
    /// 限定ステータスをもっているかどうか
    /// </summary>
    public bool NyankoIsLimitedSkill {
        get {
            // True when the character has any limited skill; LimitedSkill must be non-null
            // whenever NyankoData is set.
            return NyankoData != null ? NyankoData.LimitedSkill.Count > 0 : false;
        }
    }

    /// <summary>
    /// Partsの適用を行います
    /// </summary>
    public void ApplyParts()
    {
        base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver );
    }

}
